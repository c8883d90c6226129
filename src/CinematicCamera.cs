/*
 * Drives one cinematic shot: after Play, Update lerps the camera from m_startPos to m_endPos and,
 * in orthographic mode, from m_startZoom to m_endZoom over m_duration, calls NextLine at each time
 * in m_timeTexts, and calls EndScreen at the end.
 */
using UnityEngine;

public class CinematicCamera : MonoBehaviour {

	Camera m_camera;

	public Transform m_startPos;
	public Transform m_endPos;
	public float m_startZoom;
	public float m_endZoom;
	public float m_duration;

	public float[] m_timeTexts;
	private int m_indText;
	private float m_nextTimeText = -1f;

	private float m_timer;
	private bool m_isPlaying;

	void Start () {
		m_camera = GetComponent<Camera>();

		if (m_timeTexts.Length > 0)
			m_nextTimeText = m_timeTexts[m_indText];
	}

	void Update () {
		if (m_isPlaying) {
			m_timer += Time.deltaTime;

			if (Cinematic.s_instance.m_ortho && m_startZoom != m_endZoom) {
				float zoom = Mathf.Lerp(m_startZoom, m_endZoom, m_timer/m_duration);
				m_camera.orthographicSize = zoom;
			}

			if (m_startPos.position != m_endPos.position) {
				Vector3 pos = Vector3.Lerp(m_startPos.position, m_endPos.position, m_timer/m_duration);
				transform.position = pos;
			}

			// The end check comes first, so a text time at or past m_duration never shows; with
			// {1, 3} and duration 5, lines show at 1 s and 3 s and the shot ends at 5 s.
			if (m_timer >= m_duration) {
				m_isPlaying = false;
				Cinematic.s_instance.EndScreen();
			}
			else if (m_nextTimeText != -1 && m_timer >= m_nextTimeText) {
				Cinematic.s_instance.NextLine();
				if (m_indText < m_timeTexts.Length-1) {
					m_indText++;
					m_nextTimeText = m_timeTexts[m_indText];
				}
				else
					m_nextTimeText = -1f;
			}
		}
	}

	public void Play() {
		Debug.Log(name + " : play");
		m_isPlaying = true;
		m_timer = 0f;
	}

	public void Stop() {
		m_isPlaying = false;
	}
}
