using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ending : MonoBehaviour
{
    public Transform m_startPos;
    public Transform m_endPos;

    public TweenAlpha m_blackFading;
    public TweenAlpha m_whiteFading;

    public GameObject m_firstScreen;
    public GameObject m_camera;
    public GameObject m_endMsg;

    public AudioSource m_audioSource;

    public UILabel m_text;

    List<DialogLine> m_dialogLines;

    string m_dialogId = "Ending";

    AudioClip[] m_audioClips;

    /// <summary>
    /// Silent pause in seconds after the last line. It is also counted into the camera travel
    /// duration.
    /// </summary>
    float m_padding = 6f;

    int m_currentLine;
    float m_timer;
    bool m_travelingCam;

    void Start()
    {
        AnalyticsEvents.OnScreenHit("Blake-Cinematique-Fin");

        m_dialogLines = TextManager.s_instance.GetDialogByID(m_dialogId).DialogLines;

        m_audioClips = new AudioClip[m_dialogLines.Count];

        for (int i = 0; i < m_dialogLines.Count; i++)
        {
            m_audioClips[i] = (AudioClip)Resources.Load("Sounds/Cinematic/Ending_" + i, typeof(AudioClip));
        }
        
        if (!GameState.s_globalSound)
        {
            m_audioSource.volume = 0f;
        }

        StartCoroutine("FirstPart");
    }

    void Update()
    {
        if (m_travelingCam)
        {
            // m_timer is a 0-to-1 fraction spread over clip 2's length plus the padding plus 2
            // seconds. With a 4 s clip this gives 4 + 6 + 2 = 12 s, so each second adds about
            // 0.083. Lerp clamps the fraction at 1, which holds the camera at m_endPos.
            m_timer += Time.deltaTime / (m_audioClips[2].length + m_padding + 2f);

            m_camera.transform.position = Vector3.Lerp(m_startPos.position, m_endPos.position, m_timer);
        }
    }

    IEnumerator FirstPart()
    {
        m_blackFading.PlayForward();

        m_text.text = string.Empty;

        yield return new WaitForSeconds(0.75f);

        m_text.text = m_dialogLines[0].Text;

        m_audioSource.clip = m_audioClips[0];
        m_audioSource.PlayOneShot(m_audioClips[0]);

        // Each line waits for its clip's length plus a short gap before the next text replaces it.
        yield return new WaitForSeconds(m_audioClips[0].length + 0.5f);

        m_text.text = m_dialogLines[1].Text;

        m_audioSource.clip = m_audioClips[1];
        m_audioSource.PlayOneShot(m_audioClips[1]);

        yield return new WaitForSeconds(m_audioClips[1].length + 1f);

        m_text.text = string.Empty;

        m_whiteFading.PlayForward();

        m_camera.transform.position = m_startPos.position;
        
        yield return new WaitForSeconds(0.75f);

        m_firstScreen.SetActive(false);
        m_camera.SetActive(true);

        // The camera is placed back at m_startPos just before m_travelingCam is set, so the Update
        // lerp starts from there.
        m_camera.transform.position = m_startPos.position;

        m_whiteFading.PlayReverse();

        m_travelingCam = true;

        yield return new WaitForSeconds(0.75f);

        m_text.text = m_dialogLines[2].Text;

        m_audioSource.clip = m_audioClips[2];
        m_audioSource.PlayOneShot(m_audioClips[2]);

        yield return new WaitForSeconds(m_audioClips[2].length);

        m_text.text = string.Empty;

        yield return new WaitForSeconds(m_padding);

        m_blackFading.PlayReverse();

        yield return new WaitForSeconds(0.75f);

        m_endMsg.SetActive(true);

        yield return new WaitForSeconds(2.5f);

        // GameState is reset before the menu scene loads, so the menu starts from a fresh state.
        GameState.Reset();

        yield return new WaitForSeconds(0.5f);
        
        UnityEngine.SceneManagement.SceneManager.LoadScene("01-Menu");
    }
}
