/*
 * Runs an elevator ride down and back up, with a fade and its own camera around each leg. Down and
 * Up start coroutines that lock player control, fade, enable m_camera and set m_inProcess. Update
 * then moves the elevator at 1.2 units per second to the target height, and StopDown or StopUp
 * fade back, disable the camera and return control. Reinit puts everything back to the start.
 */
using UnityEngine;
using System.Collections;

/* Elevator : - script for the animations of the elevator
 * 
 */

public class Elevator : MonoBehaviour {
	public Transform m_startPos;
	public Transform m_endPos;
	public Transform m_middlePos;
	public Transform m_woodPos;

	PlayerPuzzle m_player;
	AudioSource m_audio;

	bool m_isDown;
	bool m_isUp;
	bool m_woodBroken;

	public GameObject m_camera;

	public ExtraRoom m_extraRoom;

	public Animator m_animatorBoard;
	public GameObject m_collider;

	public bool m_inProcess;

	void Start() {
		m_player = FindObjectOfType<PlayerPuzzle>();
		m_audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_inProcess) {

			// going down
			if (!m_isDown) {
				// The direction comes from m_isDown alone, so the elevator moves down until a
				// descent has finished, then up toward m_middlePos, not m_startPos.
				if (transform.localPosition.y > m_endPos.localPosition.y) {
					// At 1.2 units per second, a drop of 3 units takes 2.5 s.
					transform.localPosition += Vector3.down * Time.deltaTime * 1.2f;

					// breaks the obstacle in the middle
					if (!m_woodBroken) {
						// Crossing the board's height breaks it once: its collider is disabled,
						// its animation triggered and a sound played, and m_woodBroken keeps this
						// from repeating.
						if (transform.localPosition.y < m_woodPos.localPosition.y) {
							m_woodBroken = true;
							m_collider.SetActive(false);
							m_animatorBoard.GetComponent<Animator>().SetTrigger("DoAnim");
							SoundsManager.s_instance.PlayInteractionSound("DestroyBox");
						}
					}
				}
				else {
					m_inProcess = false;
					m_isDown = true;
					StartCoroutine("StopDown");
				}
			}
			// going up
			else {
				if (transform.localPosition.y < m_middlePos.localPosition.y) {
					transform.localPosition += Vector3.up * Time.deltaTime * 1.2f;
				}
				else {
					m_inProcess = false;
					m_isUp = true;
					StartCoroutine("StopUp");
				}
			}
		}
	}

	public void Down() {
		StartCoroutine("PlayDown");
	}

	public void Up() {
		Debug.Log("In Process = " + m_inProcess + " Is Up = " + m_isUp);
		// Up is ignored while moving or once the elevator has already come up.
		if (!m_inProcess && !m_isUp)
			StartCoroutine("PlayUp");
	}

	public void Reinit() {
		m_inProcess = false;
		m_isDown = false;
		m_isUp = false;
		m_woodBroken = false;
		// Only y goes back to the start; x and z are kept.
		transform.localPosition = new Vector3(transform.localPosition.x, m_startPos.localPosition.y, transform.localPosition.z);
		// Rebind returns the board's animator to its default state, undoing the break animation.
		m_animatorBoard.GetComponent<Animator>().Rebind();
		m_collider.SetActive(true);
	}

	IEnumerator StopDown() {
		UIManager.s_instance.PlayFade();

		yield return new WaitForSeconds(1);

		m_camera.SetActive(false);

		UIManager.s_instance.ReverseFade();
		yield return new WaitForSeconds(0.5f);
		m_player.ActiveControl(true);
	}

	IEnumerator PlayDown() {
		m_player.ActiveControl(false);
		yield return new WaitForSeconds(0.5f);

		UIManager.s_instance.PlayFade();

		yield return new WaitForSeconds(1);

		m_camera.SetActive(true);
		m_inProcess = true;

		m_audio.clip = SoundsManager.s_instance.m_enviroSounds.m_elevatorDown;
		m_audio.PlayOneShot(m_audio.clip);

		UIManager.s_instance.ReverseFade();
	}

	IEnumerator PlayUp() {
		m_player.ActiveControl(false);
		UIManager.s_instance.PlayFade();

		yield return new WaitForSeconds(1);

		m_camera.SetActive(true);
		// Parenting the player to the elevator makes it ride along; StopUp clears the parent.
		m_player.transform.parent = transform;
		m_inProcess = true;

		m_audio.clip = SoundsManager.s_instance.m_enviroSounds.m_elevatorUp;
		m_audio.PlayOneShot(m_audio.clip);

		UIManager.s_instance.ReverseFade();
	}

	IEnumerator StopUp() {
		m_player.transform.parent = null;

		m_extraRoom.ForceExit();

		UIManager.s_instance.PlayFade();

		yield return new WaitForSeconds(1);

		m_camera.SetActive(false);

		UIManager.s_instance.ReverseFade();
		yield return new WaitForSeconds(0.5f);
		m_player.ActiveControl(true);
	}
}
