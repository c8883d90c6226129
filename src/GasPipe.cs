/*
 * Holds one leaking pipe's fixed state; Fix closes it once, playing the close sound and Fix
 * animation and stopping the leak effects.
 */
using UnityEngine;

public class GasPipe : MonoBehaviour 
{
	public ParticleSystem m_gasLeak;
	public GameObject m_leakSound;
	private AudioSource m_closeSound;
	private Animator m_animator;
	private bool m_isFixed;

	void Start ()
	{
		m_animator = GetComponent<Animator>();
		m_closeSound = GetComponent<AudioSource>();
	}

	public void Fix()
	{
		// The guard makes repeated fixes do nothing.
		if (!m_isFixed)
		{
			m_isFixed = true;
			m_closeSound.PlayOneShot(m_closeSound.clip);
			m_animator.SetTrigger("Fix");
			m_leakSound.SetActive(false);
			m_gasLeak.Stop();
		}
	}

	public bool IsFixed()
	{
		return m_isFixed;
	}
}
