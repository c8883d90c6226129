/*
 * While the chariot's Movable reports movement, sets the box height to its start height plus the
 * chariot's distance from its start point. For example, moving the chariot 2 units lifts the box 2
 * units.
 */
using UnityEngine;

public class ChariotMecanism : MonoBehaviour
{
	public Transform m_chariot;

	public Transform m_boxToRaise;

	public Transform m_startCharriotPos;

	public Transform m_startBoxPos;

	private Movable m_movableChariot;

	private bool m_isMoving;

	private void Start()
	{
		m_movableChariot = m_chariot.GetComponent<Movable>();
	}

	private void Update()
	{
		if (m_movableChariot.IsMoving())
		{
			// The distance is unsigned, so moving the chariot away from its start in any direction
			// raises the box.
			float distance = Vector3.Distance(m_chariot.position, m_startCharriotPos.position);
			Debug.Log("Distance chariot = " + distance);
			m_boxToRaise.position = new Vector3(m_boxToRaise.position.x, m_startBoxPos.position.y + distance, m_boxToRaise.position.z);
		}
	}
}
