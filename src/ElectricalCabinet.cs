/*
 * Watches two valves and, once both report IsActived, plays a scripted short-circuit sequence a
 * single time. Update starts the LaunchAnim coroutine on the first frame both valves are on. On
 * later frames it swings the two fences while the coroutine holds m_openFence true. The coroutine
 * disables player control, fades to a camera animation, shows the water and sparkle effects, opens
 * the fences, fades back, toggles the m_toActive and m_toDesactive lists and returns control,
 * about 6.5 seconds in total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElectricalCabinet : MonoBehaviour
{
    public Valve m_valve1;
    public Valve m_valve2;
    
    public GameObject m_cameraAnim;
    public GameObject m_waterFX;
    public GameObject m_sparklesFX;
    public GameObject[] m_toActive;
    public GameObject[] m_toDesactive;
    public Transform m_rightFence;
    public Transform m_leftFence;

    private Quaternion m_startRot;
    private Quaternion m_endRightRot;
    private Quaternion m_endLeftRot;
    private float m_lerpTime;
    private bool m_animLaunched;
    private bool m_openFence;

    /// <summary>
    /// The fence rotations are built once: closed at zero, and open at -120 degrees on Z for the
    /// right fence and +120 for the left.
    /// </summary>
    private void Start() {
        m_startRot = new Quaternion();
        m_startRot.eulerAngles = new Vector3(0, 0, 0);
        m_endRightRot = new Quaternion();
        m_endRightRot.eulerAngles = new Vector3(0, 0, -120);
        m_endLeftRot = new Quaternion();
        m_endLeftRot.eulerAngles = new Vector3(0, 0, 120);
    }

    private void Update()
    {
        if (m_valve1.IsActived() && m_valve2.IsActived()) {
            if (!m_animLaunched)
            {
                m_animLaunched = true;
                StartCoroutine("LaunchAnim");
            }
            else {
                if (m_openFence) {
                    // The time grows at twice the frame time, so over the 0.5 second window
                    // m_lerpTime reaches about 1 and the fences end at their open angles. They
                    // then stay there, since nothing writes them afterwards.
                    m_lerpTime += Time.deltaTime * 2;
                    m_rightFence.localRotation = Quaternion.Lerp(m_startRot, m_endRightRot, m_lerpTime);
                    m_leftFence.localRotation = Quaternion.Lerp(m_startRot, m_endLeftRot, m_lerpTime);
                }
            }
        }
    }

    private IEnumerator LaunchAnim() {
        ChapterManager.s_instance.ActiveControl(false);
        yield return (new WaitForSeconds(1));
        UIManager.s_instance.PlayFade();
        yield return (new WaitForSeconds(1));
        m_cameraAnim.SetActive(true);
        SoundsManager.s_instance.PlayInteractionSound("ShortCircuit");
        UIManager.s_instance.ReverseFade();
        yield return (new WaitForSeconds(0.75f));
        m_waterFX.SetActive(true);
        yield return (new WaitForSeconds(1));
        m_sparklesFX.SetActive(true);
        yield return (new WaitForSeconds(0.5f));
        m_openFence = true;
        yield return (new WaitForSeconds(0.5f));
        m_openFence = false;
        UIManager.s_instance.PlayFade();
        yield return (new WaitForSeconds(1));
        m_cameraAnim.SetActive(false);
        UIManager.s_instance.ReverseFade();
        yield return (new WaitForSeconds(0.75f));

        foreach (GameObject go in m_toActive)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in m_toDesactive)
        {
            go.SetActive(false);
        }

        ChapterManager.s_instance.ActiveControl(true);
    }
}
