/*
 * Moves this enemy left along its local axis by m_speed units per second until it has lived
 * m_lifeTime seconds, then destroys its GameObject. Movement pauses while m_playerDetected or
 * m_dead is set. Touching a Player-tagged collider calls DetectPlayer and silences the attached
 * AudioSource.
 */
using UnityEngine;

public class Barrel : Enemy {

	private float m_lifeTime = 7.0f;
	private float m_timer;
	private AudioSource m_audio;

	// Use this for initialization
	void Start () 
	{
		m_timer = 0.0f;
		m_audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_timer < m_lifeTime)
		{
			m_timer += Time.deltaTime;

            if (!m_playerDetected && !m_dead)
            {
                transform.localPosition += Vector3.left * m_speed * Time.deltaTime;                
            }
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

    private void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "Player")
        {
            DetectPlayer();
            if(m_audio.isPlaying)
            {
                m_audio.Stop();
            }
        }
    }
}
