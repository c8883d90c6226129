/*
 * Runs a needle puzzle: each frame, and on CheckResult, it tests whether every Needle sits on its
 * good value. A full match clears m_isStarted and plays a fade-driven transition that swaps the
 * board for an animated machine, then shows the clue and turns this object off. A wrong
 * CheckResult shows m_button, waits half a second, sends the needles back to their start values
 * and reopens play. Needle reads m_isStarted to refuse moves, so clearing it freezes the board.
 */
using UnityEngine;
using System.Collections;

public class BoardGame : MonoBehaviour
{
	public static BoardGame s_instance;

	public GameObject m_animMachine;
	public GameObject m_button;

	public Needle[] m_needles;

	public TweenPosition m_tweenRun;
	public bool m_isStarted = true;

	public Animator m_machineAnimator;

	public GameObject m_soundMachine;
	public GameObject m_clue;

	private void Awake() 
	{
		s_instance = this;
	}

	private void OnEnable () 
	{
		// Player control stays off from here until the end of LaunchTransition, and the panel is
		// made visible while the screen is faded.
		StartCoroutine(ActiveGame());
	}
		
	private void Update ()
	{
		if (m_isStarted)
		{
			bool gain = true;
			for (int i = 0; i < m_needles.Length; i++)
			{
				if (!m_needles[i].GoodPosition())
				{
					gain = false;
					break;
				}
			}

			if (gain)
			{
				// Cleared before EndGame so that the next frame does not start the transition a
				// second time.
				m_isStarted = false;
				EndGame();
			}
		}
	}

	private void EndGame()
	{
		StartCoroutine(LaunchTransition());
	}

	private IEnumerator ActiveGame()
	{
		ChapterManager.s_instance.ActiveControl(false);
		UIManager.s_instance.PlayFade();

		yield return (new WaitForSeconds(1.0f));
		GetComponent<UIPanel>().alpha = 1.0f;
		UIManager.s_instance.ReverseFade();
	}

	private IEnumerator LaunchTransition()
	{	
		m_machineAnimator.SetBool("IsRunning", true);
		m_soundMachine.SetActive(true);
		m_tweenRun.Play();

		yield return (new WaitForSeconds(0.5f));
		UIManager.s_instance.PlayFade();

		yield return (new WaitForSeconds(1.0f));
		UIManager.s_instance.ReverseFade();

		GetComponent<UIPanel>().alpha = 0.0f;
		m_animMachine.SetActive(true);
		yield return (new WaitForSeconds(3.0f));

		UIManager.s_instance.PlayFade();

		yield return (new WaitForSeconds(1.0f));
		UIManager.s_instance.ReverseFade();

		ChapterManager.s_instance.ActiveControl(true);
		m_animMachine.SetActive(false);
		m_clue.SetActive(true);

		// Runs last, because turning the object off stops coroutines running on it.
		gameObject.SetActive(false);
	}

	public void Reinit()
	{
		m_button.SetActive(false);

		for (int i = 0; i < m_needles.Length; i++)
		{
			m_needles[i].Reset();
		}
	}

	public void CheckResult()
	{		
		if (m_isStarted)
		{
			m_isStarted = false;
			m_button.SetActive(true);

			bool gain = true;
			for (int i = 0; i < m_needles.Length; i++)
			{
				if (!m_needles[i].GoodPosition())
				{
					gain = false;
					break;
				}
			}

			if (gain)
			{
				EndGame();
			}

			else
			{
				StartCoroutine(WrongFeedback());
			}
		}
	}

	private IEnumerator WrongFeedback()
	{
		yield return (new WaitForSeconds(0.5f));
		Reinit();
		m_isStarted = true;
	}
}
