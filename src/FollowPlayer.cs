using UnityEngine;
using System.Collections;

/// <summary>
/// Main camera. While following, its x eases toward the hero and its height comes from the camera
/// path (the children of m_cameraPoints) at that x, or from the hero. Its z never changes.
/// </summary>
public class FollowPlayer : MonoBehaviour
{
	public Transform m_cameraPoints;
	public float m_speed = 5f;

	private Transform m_player;
	private Vector3[] m_points = new Vector3[0];

	private bool m_isFollowing;
	private bool m_referToPlayerHeight;

	/////////////////////////////////////////////////////////////////////////

	void LateUpdate()
	{
		if ( m_isFollowing )
		{
			float x = Mathf.Lerp(transform.position.x, m_player.position.x, m_speed * Time.deltaTime);

			transform.position = new Vector3(x, GetHeight(x), transform.position.z);
		}
	}

	/////////////////////////////////////////////////////////////////////////
	////////////////////// PUBLIC METHODS ///////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Finds the hero and reads the waypoints of the current path.
	/// </summary>
	public void Init()
	{
		m_player = FindObjectOfType<Player>().transform;

		// No path leaves the camera at its own height.
		if ( m_cameraPoints == null )
		{
			m_points = new Vector3[0];
			return;
		}

		m_points = new Vector3[m_cameraPoints.childCount];

		for (int i = 0; i < m_points.Length; i++)
		{
			m_points[i] = m_cameraPoints.GetChild(i).position;
		}
	}

	/////////////////////////////////////////////////////////////////////////

	public void StartFollow()
	{
		m_isFollowing = true;
	}

	/////////////////////////////////////////////////////////////////////////

	public void Stop()
	{
		m_isFollowing = false;
	}

	/////////////////////////////////////////////////////////////////////////

	public void SetCameraToPlayer()
	{
		float x = m_player.position.x;

		transform.position = new Vector3(x, GetHeight(x), transform.position.z);
	}

	/////////////////////////////////////////////////////////////////////////

	public void ReferToPlayerHeight(bool state)
	{
		m_referToPlayerHeight = state;
	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// The hero's height, or the path's height at x: linear between the two waypoints whose x
	/// surround it, and the end waypoint's height beyond the ends.
	/// </summary>
	private float GetHeight(float x)
	{
		if ( m_referToPlayerHeight )
			return m_player.position.y;

		if ( m_points.Length == 0 )
			return transform.position.y;

		int below = -1;
		int above = -1;

		for (int i = 0; i < m_points.Length; i++)
		{
			if ( m_points[i].x <= x && (below < 0 || m_points[i].x > m_points[below].x) )
				below = i;

			if ( m_points[i].x >= x && (above < 0 || m_points[i].x < m_points[above].x) )
				above = i;
		}

		if ( below < 0 )
			return m_points[above].y;

		if ( above < 0 || m_points[above].x == m_points[below].x )
			return m_points[below].y;

		float t = (x - m_points[below].x) / (m_points[above].x - m_points[below].x);

		return Mathf.Lerp(m_points[below].y, m_points[above].y, t);
	}
}
