/*
 * On the player's trigger entry, gives this zone's waypoints to the scene's FollowPlayer camera,
 * re-initialises it, and snaps it to the player when farther than 10 units.
 */
using UnityEngine;

public class CameraZone : MonoBehaviour 
{
	public Transform m_waypoints;
	FollowPlayer m_followPlayer;
	Player m_player;
	
	void Start ()
	{
		m_followPlayer = GameObject.FindObjectOfType <FollowPlayer>();
		m_player = GameObject.FindObjectOfType <Player>();
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (col.tag == "Player")
		{
			Debug.Log ("Init new pos");
			m_followPlayer.m_cameraPoints = m_waypoints;
			m_followPlayer.Init ();
			
			if (Vector3.Distance(m_followPlayer.transform.position, m_player.transform.position) > 10f)
			{
				m_followPlayer.SetCameraToPlayer();
			}
		}
	}
}
