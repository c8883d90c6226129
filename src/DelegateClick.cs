/*
 * Invokes an inspector-assigned event when this object's collider is clicked, optionally only
 * while the Player is close enough.
 */
using UnityEngine;
using UnityEngine.Events;

public class DelegateClick : MonoBehaviour
{
    public UnityEvent onClick;

	public bool m_checkDistance = false;
    private Transform m_player;
    public float m_minimalDistance = 2;
    // Use this for initialization
    void Start()
    {
        m_player = FindObjectOfType<Player>().transform;
    }

    void OnMouseDown()
    {
		if (m_checkDistance)
		{
			// Vector2.Distance ignores Z; for example, 1.5 units away passes the default 2.
			float dist = Vector2.Distance (m_player.position, transform.position);
			Debug.Log ("Distance Player-" + name + " = " + dist);
			if (dist < m_minimalDistance)
			{
				onClick.Invoke ();
			}
		}
		else
		{
			onClick.Invoke ();
		}
    }
}
