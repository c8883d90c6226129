using UnityEngine;

/// <summary>
/// Moves local z to m_finalHeight in 0.25 s. Local x and y are forced to 0 every frame.
/// </summary>
public class Plateform : MonoBehaviour {

	public float m_finalHeight;
	private bool m_inTranslation;
	private float m_time;
	private float m_initialPos;
    private AudioSource m_audio;

	// Use this for initialization
	void Start () 
	{
        m_audio = GetComponent<AudioSource>();
        m_initialPos = transform.localPosition.z;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_inTranslation)
		{
			m_time += Time.deltaTime*4;

			float posZ = Mathf.Lerp(m_initialPos, m_finalHeight, m_time);

            Debug.Log("Passerelle newPos = "+posZ);

			transform.localPosition=new Vector3(0, 0, posZ);

			// Lerp clamps t at 1, so the translation ends on the frame where m_time reaches 1.
			if(m_time >= 1)
			{
				m_inTranslation = false;
			}
		}
	}

    //--------------------------------
    // PUBLIC METHODS
    //--------------------------------

    public void Active()
	{
		m_time = 0;
		m_inTranslation = true;
        m_audio.clip = SoundsManager.s_instance.m_enviroSounds.m_plateform;
        m_audio.PlayOneShot(m_audio.clip);
	}
}
