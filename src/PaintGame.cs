/*
 * Runs a paint mini-game behind a 0.75-second fade: Launch shows the panel and sets m_isStarted,
 * Success reveals the end objects and exits after four seconds, and OnDisable resets every
 * PaintPot for the next run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PaintGame : MonoBehaviour 
{
	public static PaintGame s_instance;
	public GameObject m_triggerGame;
	public GameObject[] m_ativeAtEnd;
	public GameObject m_panelGame;
	public PaintPot[] m_paintPots;
	public TweenAlpha m_fading;
	public bool m_isStarted;

	void Awake()
	{
		s_instance = this;
	}

	void OnEnable()
	{
		StartCoroutine("Launch");
	}

	void OnDisable()
	{
		foreach (PaintPot paint in m_paintPots)
		{
			paint.Reset();
		}
	}

	private IEnumerator Launch()
	{
		ChapterManager.s_instance.ActiveControl(false);
		m_fading.PlayForward();
		yield return new WaitForSeconds(0.75f);
		m_panelGame.SetActive(true);
		m_isStarted = true;
		m_fading.PlayReverse();
	}

	private IEnumerator Exit()
	{
		m_fading.PlayForward();
		yield return new WaitForSeconds(0.75f);
		m_panelGame.SetActive(false);
		m_fading.PlayReverse();
		yield return new WaitForSeconds(0.75f);
		ChapterManager.s_instance.ActiveControl(true);
		gameObject.SetActive(false);
	}

	public bool CanInteract()
	{
		// True only when every pot reports ready; an empty array yields true.
		for (int i = 0; i < m_paintPots.Length; i++)
		{
			if (!m_paintPots[i].IsReady())
			{
				return false;
			}
		}

		return true;
	}

	public IEnumerator Success()
	{
		// Clearing m_isStarted first stops Quit from starting a second Exit during the four-second
		// wait.
		m_isStarted = false;
		m_triggerGame.SetActive(false);
		foreach(GameObject go in m_ativeAtEnd)
		{
			go.SetActive(true);
		}
		yield return new WaitForSeconds(4f);
		StartCoroutine("Exit");
	}

	public void Quit()
	{
		// The guard keeps a repeated Quit from starting Exit twice.
		if (m_isStarted)
		{
			m_isStarted = false;
			StartCoroutine("Exit");
		}
	}
}
