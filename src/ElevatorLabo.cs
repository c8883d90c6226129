/*
 * Raises the lab elevator to two floors in turn. Enabling the object starts the first ride, with a
 * fade, the ride camera and player control locked. UpToSecondFloor starts the second ride with no
 * fade or camera. Update moves m_elevator up at 1.2 units per second until its local y reaches the
 * current floor's, then hands over to the matching arrival step.
 */
using UnityEngine;
using System.Collections;

/* Elevator : - script for the labo's elevator
 * 
 */

public class ElevatorLabo : MonoBehaviour {
	public Transform m_elevator;
	public Transform m_underground;
	public Transform m_firstFloor;
	public Transform m_secondFloor;

	AudioSource m_audio;
	PlayerPuzzle m_player;

	bool m_inProcess;

	bool m_firstFloorReached;
	bool m_secondFloorReached;

	float m_speed = 0.02f;

	public GameObject m_camera;

	void Awake() {
		m_player = FindObjectOfType<PlayerPuzzle>();
		m_audio = m_elevator.GetComponent<AudioSource>();
	}

	void OnEnable() {
		// The first-floor flag keeps a later re-enable from repeating the first ride.
		if (!m_firstFloorReached)
			StartCoroutine("UpToFirstFloor");
	}

	// Update is called once per frame
	void Update () {
		if (m_inProcess) {
			if (!m_firstFloorReached) {
				if (m_elevator.localPosition.y < m_firstFloor.localPosition.y) {
					m_elevator.localPosition += Vector3.up * Time.deltaTime * 1.2f;
				}
				else {
					m_inProcess = false;
					m_firstFloorReached = true;
					StartCoroutine("FirstFloorReached");
				}
			}
			else if (!m_secondFloorReached) {
				if (m_elevator.localPosition.y < m_secondFloor.localPosition.y) {
					m_elevator.localPosition += Vector3.up * Time.deltaTime * 1.2f;
				}
				else {
					m_inProcess = false;
					m_secondFloorReached = true;
					SecondFloorReached();
				}
			}
		}
	}

	IEnumerator UpToFirstFloor() {
		m_player.ActiveControl(false);
		UIManager.s_instance.PlayFade();
		yield return new WaitForSeconds(1);

		m_camera.SetActive(true);
		m_inProcess = true;

		m_audio.clip = SoundsManager.s_instance.m_enviroSounds.m_bigElevator;
		m_audio.PlayOneShot(m_audio.clip);

		UIManager.s_instance.ReverseFade();
	}

	public void UpToSecondFloor() {
		m_player.ActiveControl(false);
		// The player stays under m_secondFloor until SecondFloorReached clears the parent.
		m_player.transform.parent = m_secondFloor;
		ChapterManager.s_instance.CamReferToPlayerHeight(true);
		m_inProcess = true;

		m_audio.clip = SoundsManager.s_instance.m_enviroSounds.m_bigElevator;
		m_audio.PlayOneShot(m_audio.clip);
	}

	IEnumerator FirstFloorReached() {
		UIManager.s_instance.PlayFade();

		yield return new WaitForSeconds(1);

		m_camera.SetActive(false);

		UIManager.s_instance.ReverseFade();
		yield return new WaitForSeconds(0.5f);

		m_player.ActiveControl(true);
	}

	/// <summary>
	/// Unparents the player and returns control at once, without the fade used after the first
	/// ride.
	/// </summary>
	void SecondFloorReached() {
		m_player.transform.parent = null;
		m_player.ActiveControl(true);
	}
}
