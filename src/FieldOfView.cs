/*
 * Keeps the objects whose colliders entered this trigger and have not left; the trigger callbacks
 * fill the list and the queries read it by tag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger that keeps the objects inside it, looked up by tag. Destroyed objects no longer count.
/// </summary>
public class FieldOfView : MonoBehaviour
{
	private List<GameObject> m_collided = new List<GameObject>();

	void OnTriggerEnter(Collider col)
	{
		// An object entering through two colliders is listed twice, and each exit removes only one
		// entry.
		m_collided.Add(col.gameObject);
	}

	void OnTriggerExit(Collider col)
	{
		m_collided.Remove(col.gameObject);
	}

	/////////////////////////////////////////////////////////////////////////

	public bool Contains(string tag)
	{
		return GetCollided(tag) != null;
	}

	/////////////////////////////////////////////////////////////////////////

	public bool ContainsOnly(string tag)
	{
		// Destroyed objects compare equal to null, so dropping them first keeps them from failing
		// the tag test.
		m_collided.RemoveAll(obj => obj == null);

		if ( m_collided.Count == 0 )
		{
			return false;
		}

		foreach (GameObject obj in m_collided)
		{
			if ( obj.tag != tag )
			{
				return false;
			}
		}

		return true;
	}

	/////////////////////////////////////////////////////////////////////////

	public GameObject GetCollided(string tag)
	{
		// Returns the earliest entered match.
		foreach (GameObject obj in m_collided)
		{
			if ( obj != null && obj.tag == tag )
			{
				return obj;
			}
		}

		return null;
	}

	/////////////////////////////////////////////////////////////////////////

	public void Reset()
	{
		m_collided.Clear();
	}
}
