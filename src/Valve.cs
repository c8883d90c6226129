/*
 * A valve action that, once used, turns its 3D model from 0 to 180 degrees on X over one second
 * and then flips the diode 180 degrees on Y a single time; ElectricalCabinet reads IsActived to
 * detect both valves.
 */
using UnityEngine;

public class Valve : ActionObject
{
    public Transform m_3DObject;
    public Transform m_diode;
    private bool m_actived = false;
    private Vector3 m_startRot;
    private Vector3 m_endRot;
    private float m_lerpTime = 0;
    private bool m_stopAnim = false;

    private void Start() {
        base.Start();
        m_startRot = new Vector3(0, 90, 0);
        m_endRot = new Vector3(180, 90, 0);       
    }

    private void Update() {
        base.Update();
        if (m_actived && !m_stopAnim) {
            m_lerpTime += Time.deltaTime;
            m_3DObject.eulerAngles = Vector3.Lerp(m_startRot, m_endRot, m_lerpTime);
            if (m_lerpTime >= 1) {
                m_diode.Rotate(0, 180, 0);
                m_stopAnim = true;
            }
        }
    }

    public override void DoAction()
    {
        m_actived = true;
        base.DoAction();
    }

    public bool IsActived() {
        return m_actived;
    }
}
