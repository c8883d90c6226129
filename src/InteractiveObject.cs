/*
 * Base class for objects the player can use. It finds the PlayerPuzzle in Awake and the child
 * icons in Start, and each frame picks which icon to show from the player's distance. Subclasses
 * supply Reinit and Desactive. Clearing m_isActive hides the icons until Active sets the flag
 * again.
 */
using UnityEngine;

public abstract class InteractiveObject : MonoBehaviour
{
    protected PlayerPuzzle m_player;
    public string m_soundName;
    public GameObject[] m_toActive;
    public GameObject[] m_toDesactive;
    public float m_minimalDistance = 2.0f;
    public float m_maximalDistance = 5.0f;

    protected bool m_isActive = true;
    protected GameObject m_iconNear;
    protected GameObject m_iconFar;
    protected bool m_isClose;

    protected void Awake() {
        m_player = FindObjectOfType<PlayerPuzzle>();
    }

    protected void Start() {
        // Each prefab needs children named IconNear and IconFar, or the .gameObject access throws.
        m_iconNear = transform.FindChild("IconNear").gameObject;
        m_iconFar = transform.FindChild("IconFar").gameObject;
    }

    protected virtual void Update() {
        if (m_isActive)
        {
            if (m_player != null)
            {
                // Distances are measured in the XY plane because the positions convert to Vector2,
                // so depth is ignored. With the defaults 2 and 5, a ready player 1.5 away sees the
                // near icon, a player 3 away sees the far icon, and a player 6 away sees none.
                if (Vector2.Distance(m_player.transform.position, transform.position) < m_minimalDistance)
                {
                    m_isClose = true;
                }
                else
                {
                    m_isClose = false;
                }

                if (Vector2.Distance(m_player.transform.position, transform.position) < m_maximalDistance)
                {
                    if (m_isClose && m_player.IsReady())
                    {
                        ShowIcon(true);
                    }
                    else
                    {
                        ShowIcon(false);
                    }
                }
                else
                {
                    HideIcon();
                }
            }
            else
            { 
                Debug.LogError("Main character is missing !"); 
            }
        }
        else
        {
            HideIcon();
            m_isClose = false;
        }
    }
    
    protected void ShowIcon(bool close) {
        if (close)
        {
            m_iconFar.SetActive(false);
            m_iconNear.SetActive(true);
        }
        else {
            m_iconNear.SetActive(false);
            m_iconFar.SetActive(true);
        }
    }

    protected void HideIcon() {
        m_iconFar.SetActive(false);
        m_iconNear.SetActive(false);
    }

    public void Active() {
        m_isActive = true;
    }

    public bool IsActive() {
        return m_isActive;
    }

    public abstract void Reinit();
    public abstract void Desactive();
}
