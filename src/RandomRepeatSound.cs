/*
 * Plays a random clip from a numbered set of sound effects at random intervals between two bounds.
 */
using UnityEngine;

public class RandomRepeatSound : MonoBehaviour
{
    public string m_soundName;
    public int m_soundsNumber;

    public float m_minTime;

    public float m_maxTime;

    private AudioClip[] m_audioClips;
    private AudioSource m_audioSource;

    private float m_nextTime;
    private float m_currentTime;


    // Use this for initialization
    void Start()
    {
        m_audioSource = GetComponent<AudioSource>();

        m_audioSource.volume = 0.5f;

        m_audioClips = new AudioClip[m_soundsNumber];

        for (int i = 0; i < m_soundsNumber; i++)
        {
            // Loads clips named with index suffixes 0 to m_soundsNumber-1; for example, name Wind
            // with 3 sounds loads Wind0, Wind1 and Wind2 from Sounds/Bruitages.
            m_audioClips[i] = (AudioClip)Resources.Load("Sounds/Bruitages/" + m_soundName + i, typeof(AudioClip));
        }

        // The float overload of Random.Range includes both bounds, so each delay lies within
        // m_minTime and m_maxTime.
        m_nextTime = Random.Range(m_minTime, m_maxTime);
        m_currentTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_currentTime < m_nextTime)
        {
            m_currentTime += Time.deltaTime;
        }
        else
        {
            
            m_nextTime = Random.Range(m_minTime, m_maxTime);

            m_currentTime = 0;

            // The integer overload excludes the upper bound, so every index it returns is valid.
            m_audioSource.clip = m_audioClips[Random.Range(0, m_audioClips.Length)];
            m_audioSource.PlayOneShot(m_audioSource.clip);
			
        }
    }
}
