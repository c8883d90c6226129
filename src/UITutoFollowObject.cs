/*
 * Keeps this UI element over a world object each frame by projecting the target to screen pixels
 * and shifting by half the screen size. On a 1920 by 1080 screen the centre pixel (960, 540)
 * becomes local (0, 0).
 */
using UnityEngine;

public class UITutoFollowObject : MonoBehaviour {

	public Transform m_toFollow;

	private Camera m_mainCamera;

	private Vector3 m_posScreen;

	// Use this for initialization
	void Start () {
		m_mainCamera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();
	
	}
	
	// Update is called once per frame
	void Update () {

		if (m_toFollow != null) {
			Vector3 pos = m_toFollow.position;
			m_posScreen= m_mainCamera.WorldToScreenPoint(pos);
			m_posScreen.x -= Screen.width/2;
			m_posScreen.y -= Screen.height/2;
			m_posScreen.z = 0;
			transform.localPosition = m_posScreen;
		}
	
	}
}
