/*
 * Breaks an object at most once, with m_isBroken guarding repeat calls. BrokeIt plays the sound,
 * disables the collider, fires the "DoAnim" trigger, resets the player's field of view and spawns
 * the effect prefab. Reinit returns the object to its unbroken state. Desactive jumps straight to
 * the broken state without the sound, the view reset or a new effect.
 */
using UnityEngine;

public class Destroyable : MonoBehaviour
{
    protected Player m_player;
    protected Animator m_animator;
    protected Collider m_collider;
    
    public GameObject m_effect;
    protected GameObject m_spawnedEffect;
    protected bool m_isBroken = false;
    public string m_soundName;

    protected void Awake() {
        // Looks up Player, not the PlayerPuzzle used by InteractiveObject; the animator and
        // collider are optional and are null-checked before each use.
        m_player = FindObjectOfType<Player>();
        m_animator = GetComponent<Animator>();
        m_collider = GetComponent<Collider>();
    }

    public void BrokeIt() {
        if (!m_isBroken) {
            m_isBroken = true;
            if (m_soundName != string.Empty)
            {
                SoundsManager.s_instance.PlayInteractionSound(m_soundName);
            }
            if (m_collider != null) {
                m_collider.enabled = false;
            }
            if (m_animator != null) {
                m_animator.SetTrigger("DoAnim");
            }
            m_player.ResetFieldOfView();
            if (m_effect != null) {
                m_spawnedEffect = Instantiate(m_effect);
                // The effect spawns half a unit above the object's position, in world space and
                // with no parent.
                m_spawnedEffect.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
            }
        }
    }

    public bool IsBroken() {
        return m_isBroken;
    }

    public void Reinit() {
        m_isBroken = false;
        if (m_collider != null) {
            m_collider.enabled = true;
        }
        if (m_animator != null) {
            m_animator.Rebind();
        }
        gameObject.SetActive(true);
        if (m_spawnedEffect != null) {
            m_spawnedEffect.SetActive(false);
        }
    }

    public void Desactive() {
        m_isBroken = true;
        if (m_collider != null) {
            m_collider.enabled = false;
        }
        if (m_animator != null) {
            m_animator.SetTrigger("DoAnim");
        }
        if (m_spawnedEffect != null) {
            m_spawnedEffect.SetActive(false);
        }
    }
}
