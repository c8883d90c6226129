/*
 * Plays a random idle trigger from m_idleAnim at random intervals of 15 to 25 seconds, but only
 * while the character is not speaking. Speak toggles the Animator's IsSpeaking bool and restarts
 * the idle timer. LaunchAnim fires any trigger by name.
 */
using UnityEngine;

public class PNJ : MonoBehaviour {

	private Animator m_animator;
	public string[] m_idleAnim;
	private bool m_isSpeaking;

	private float m_currentTime;
	private float m_animTime;
	private float m_maxTime = 25;
	private float m_minTime = 15;

	//--------------------------------
	// START AWAKE UPDATE ONTRIGGER
	//--------------------------------

	private void Start () 
	{
		m_animator = GetComponent<Animator>();
		// With float arguments Random.Range includes both ends, so the first wait is any value
		// from 15 to 25 seconds.
		m_animTime = Random.Range(m_minTime, m_maxTime);
	}

	private void Update () 
	{
		if(!m_isSpeaking)
		{
			m_currentTime += Time.deltaTime;
			if(m_currentTime >= m_animTime)
			{
				m_animTime = Random.Range(m_minTime, m_maxTime);
				m_currentTime = 0;

				if(m_idleAnim.Length > 0)
				{
					// The int overload excludes its upper bound, so with three names the index is
					// 0, 1 or 2.
					string animName = m_idleAnim[Random.Range(0,m_idleAnim.Length)];
					m_animator.SetTrigger(animName);
				}
			}
		}
	}

	//--------------------------------
	// PUBLIC METHODS
	//--------------------------------

	public void LaunchAnim(string animName)
	{
		Debug.Log("PNJ Dialog Launch "+animName);
		m_animator.SetTrigger(animName);
	}

	public void Speak(bool value)
	{
		m_isSpeaking = value;
		// The idle countdown starts over, so an idle trigger comes a full interval after speech
		// ends.
		m_currentTime = 0;
		m_animator.SetBool("IsSpeaking",m_isSpeaking);
	}
}
