/*
 * Plays an intro cinematic of three camera shots with dialog lines and voice clips, then loads the
 * next level. Start loads the lines and clips and calls NextScreen, which steps a shot counter.
 * Each CinematicCamera calls NextLine at its timed marks and EndScreen when it ends, and
 * EndScreen's Transition calls NextScreen again. A tween's onFinished callback starts the first
 * two cameras after their fade-in. Stop skips to the level after two taps within three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Cinematic : MonoBehaviour {
	public static Cinematic s_instance;

	private string m_dialogId = "Cinematic";
	private List<DialogLine> m_dialogLines;
	public bool m_ortho;

	// audio
	public AudioSource m_audioSource;
	private AudioClip[] m_audioClips;

	// camera
	private bool m_isPlaying;
	public CinematicCamera m_camera1;
	public CinematicCamera m_camera2;
	public CinematicCamera m_camera3;

	public GameObject m_loadingScreen;

	public GameObject m_quitBt;
	public GameObject m_quitLabel;

	public UILabel m_text;
	public TweenAlpha m_tweenAlpha;

	private bool m_touched;
	private float m_timerTouch = 3f;

	// textes
	private int m_currentScreen;
	private int m_currentLine;

	void Awake() {
		s_instance = this;
	}

	IEnumerator LaunchChapter() {
		m_quitBt.SetActive(false);
		
		// audio
		if (m_audioSource.isPlaying)
			m_audioSource.Stop();

		yield return new WaitForSeconds(0.75f);
		GameManager.s_instance.LoadNextLevel();
	}

	public void EndScreen() {
		StartCoroutine("Transition");
	}

	void Start() {
		m_dialogLines = TextManager.s_instance.GetDialogByID(m_dialogId).DialogLines;

		if (m_dialogLines.Count < 5)
			Debug.LogError("Cinematic : missing lines");

		if (!GameState.s_globalSound)
			m_audioSource.volume = 0f;

		// sounds
		m_audioClips = new AudioClip[m_dialogLines.Count];
		// Clip i is loaded as Cinematic_i, so line i and clip i share an index in NextLine.
		for (int i=0; i<m_dialogLines.Count; i++) {
			m_audioClips[i] = (AudioClip)Resources.Load("Sounds/Cinematic/Cinematic_" + i, typeof(AudioClip));
		}

		NextScreen();
	}

	void Update() {
		if (m_touched) {
			if (m_timerTouch <= 0) {
				m_touched = false;
				m_quitLabel.SetActive(false);
			}
			else
				m_timerTouch -= Time.deltaTime;
		}
	}

	public void NextScreen() {
		// m_currentScreen counts shots already started: 0 starts shot 1, 1 starts shot 2, 2 starts
		// shot 3, and 3 ends the cinematic.
		if (m_currentScreen == 0) {
			m_tweenAlpha.ResetToBeginning();
			m_quitBt.SetActive(true);
			m_camera1.gameObject.SetActive(true);
			m_tweenAlpha.delay = 1.5f;
			m_tweenAlpha.AddOnFinished(new EventDelegate.Callback(m_camera1.Play));
			m_tweenAlpha.PlayForward();
			m_currentScreen++;

		} else if (m_currentScreen == 1) {
			m_tweenAlpha.ResetToBeginning();
			m_camera1.gameObject.SetActive(false);
			m_camera2.gameObject.SetActive(true);
			m_tweenAlpha.delay = 0f;
			// onFinished[0] is camera 1's Play callback; removing it keeps the next fade-in from
			// restarting camera 1.
			m_tweenAlpha.RemoveOnFinished(m_tweenAlpha.onFinished[0]);
			m_tweenAlpha.AddOnFinished(new EventDelegate.Callback(m_camera2.Play));
			m_tweenAlpha.PlayForward();
			m_currentScreen++;

		} else if (m_currentScreen == 2) {
			m_camera3.gameObject.SetActive(true);
			m_camera2.gameObject.SetActive(false);
			m_tweenAlpha.delay = 0f;
			m_tweenAlpha.RemoveOnFinished(m_tweenAlpha.onFinished[0]);
			m_camera3.Play();
			m_currentScreen++;

		} else if (m_currentScreen == 3) {
			m_camera3.gameObject.SetActive(false);
			m_tweenAlpha.PlayReverse();
			StartCoroutine("LaunchChapter");
		}
	}

	public void NextLine() {
		if (m_currentLine < m_dialogLines.Count) {
			m_text.text = CleanString(m_dialogLines[m_currentLine].Text);
			m_audioSource.clip = m_audioClips[m_currentLine];
			m_audioSource.PlayOneShot(m_audioClips[m_currentLine]);
			m_currentLine++;
		}
	}

	IEnumerator Transition() {
		ResetText();

		// The counter was already advanced, so 2 means shot 2 just ended (wait 1 s, cut without a
		// fade), 3 means shot 3 ended (wait 2 s), and 1 fades out over 0.75 s.
		if (m_currentScreen == 2)
			yield return new WaitForSeconds(1f);
		else if (m_currentScreen == 3)
			yield return new WaitForSeconds(2f);
		else {
			m_tweenAlpha.delay = 0f;
			m_tweenAlpha.PlayReverse();
			yield return new WaitForSeconds(0.75f);
		}

		NextScreen();
	}

	public void ResetText() {
		m_text.text = string.Empty;
	}

	public void Stop() {
		if (!m_touched) {
			m_touched = true;
			m_timerTouch = 3f;
			m_quitLabel.SetActive(true);
		} else {
			m_quitLabel.SetActive(false);
			// The counter marks the shot now playing; its fade callback is dropped so a pending
			// fade-in cannot start that camera, and shot 3's was already removed in NextScreen.
			if (m_currentScreen == 1) {
				m_tweenAlpha.RemoveOnFinished(m_tweenAlpha.onFinished[0]);
				m_camera1.Stop();
			}
			else if (m_currentScreen == 2) {
				m_tweenAlpha.RemoveOnFinished(m_tweenAlpha.onFinished[0]);
				m_camera2.Stop();
			}
			else if (m_currentScreen == 3) {
				m_camera3.Stop();
			}

			m_tweenAlpha.delay = 0f;
			m_tweenAlpha.PlayReverse();
			StartCoroutine("LaunchChapter");
		}
	}

	string CleanString(string text) {
		// Turns a literal backslash-n into a newline and deletes runs of seven spaces and a
		// literal space-backslash-t.
		return text.Replace("\\n", "\n").Replace("       ", string.Empty).Replace(" \\t", string.Empty);
	}
}
