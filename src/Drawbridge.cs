using UnityEngine;

/// <summary>
/// Rotates z from its start angle to m_finalAngle in 0.25 s, then shows m_effect.
/// </summary>
public class Drawbridge : MonoBehaviour {

	public float m_finalAngle;
	private bool m_inRotation;
	private float m_time;
	public GameObject m_effect;
	private float m_initialAngle;
    private AudioSource m_audio;

	// Use this for initialization
	void Start () 
	{
        m_audio = GetComponent<AudioSource>();
        m_initialAngle = transform.localEulerAngles.z;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_inRotation)
		{
			m_time += Time.deltaTime*4;

			float zRot = Mathf.Lerp(m_initialAngle, m_finalAngle, m_time);

			transform.localRotation = Quaternion.Euler(0,0,zRot);

			// Lerp clamps t at 1, so the rotation ends on the frame where m_time reaches 1.
			if(m_time >= 1)
			{
				m_inRotation = false;
				m_effect.SetActive(true);
			}
		}
	}

	//--------------------------------
	// PUBLIC METHODS
	//--------------------------------

	public void Active()
	{
		m_time = 0;
		m_inRotation = true;
        m_audio.clip = SoundsManager.s_instance.m_enviroSounds.m_drawbridge;
        m_audio.volume = 0.5f;
        m_audio.PlayOneShot(m_audio.clip);
	}
}
