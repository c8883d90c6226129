using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger at the hero's feet. It keeps the Grounds it touches; the last one entered gives the
/// ground type.
/// </summary>
public class GroundChecker : MonoBehaviour
{
	private List<Ground> m_grounds = new List<Ground>();

	void OnTriggerEnter(Collider col)
	{
		Ground ground = col.GetComponent<Ground>();

		if ( ground != null )
		{
			m_grounds.Add(ground);
		}
	}

	void OnTriggerExit(Collider col)
	{
		Ground ground = col.GetComponent<Ground>();

		if ( ground != null )
		{
			m_grounds.Remove(ground);
		}
	}

	/////////////////////////////////////////////////////////////////////////

	public bool IsGrounded()
	{
		return m_grounds.Count > 0;
	}

	/////////////////////////////////////////////////////////////////////////

	public eGroundType GetGroundType()
	{
		if ( m_grounds.Count == 0 )
		{
			return eGroundType.None;
		}

		return m_grounds[m_grounds.Count - 1].m_type;
	}
}
