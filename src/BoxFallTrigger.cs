/*
 * When BoxFall is called while the player holds a Movable, it takes that object from the player's
 * children, releases it and marks it as falling. The object is then lowered each frame until it
 * reaches the first child's height, and the trigger deactivates itself.
 */
using UnityEngine;

public class BoxFallTrigger : MonoBehaviour
{
	private Movable m_movable;

	private Transform m_ground;

	public string m_soundName = string.Empty;

	private PlayerPuzzle m_player;

	private bool m_isFalling;

	private void Start()
	{
		m_player = Object.FindObjectOfType<PlayerPuzzle>();
		m_ground = base.transform.GetChild(0);
	}

	private void Update()
	{
		if (m_isFalling)
		{
			if (m_movable.transform.position.y > m_ground.position.y)
			{
				// The step is a fixed 0.1 units per frame, so fall speed depends on frame rate,
				// and the box can end up to 0.1 below the ground marker.
				m_movable.transform.position += Vector3.down * 0.1f;
				return;
			}
			m_movable.m_isFalling = false;
			m_isFalling = false;
			base.gameObject.SetActive(value: false);
		}
	}

	public void BoxFall()
	{
		if (m_player.IsMovingSomething())
		{
			m_movable = m_player.transform.GetComponentInChildren<Movable>();
			m_player.ReleaseObject();
			m_movable.m_isFalling = true;
			m_isFalling = true;
			if (m_soundName != string.Empty)
			{
				SoundsManager.s_instance.PlayInteractionSound(m_soundName);
			}
		}
	}
}
