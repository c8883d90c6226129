/*
 * Rotates one pipe tile of the pipes puzzle by m_deltaRotation degrees on Z per call. The turn
 * animates over half a second, then asks PipesGame to check the board. GoodRotation rounds the
 * current angle, wraps it into 0 to 359 and compares it with the accepted angles in
 * m_goodrotation. EndAnimation enables the alpha tween for 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pipe : MonoBehaviour
{
    public float[] m_goodrotation;
    public float m_startRotation;
    public TweenAlpha m_tween;
    public float m_deltaRotation = 90;

    protected float m_newRotation;
    protected float m_currentRotation;
    protected float m_time;
    protected bool m_inProcess;

    private void Start() {
        m_currentRotation = m_startRotation;
        Debug.Log(name + " current = " + m_currentRotation);
    }

    private void Update() {
        if (m_inProcess) {
            m_time += Time.deltaTime * 2;
            // m_currentRotation is never wrapped, so it can grow past 360; Quaternion.Euler
            // accepts any angle.
            float newRot = Mathf.Lerp(m_currentRotation, m_newRotation, m_time);
            transform.localRotation = Quaternion.Euler(0, 0, newRot);
            if (m_time >= 1) {
                m_inProcess = false;
                transform.localRotation = Quaternion.Euler(0, 0, m_newRotation);
                m_currentRotation = m_newRotation;
                PipesGame.s_instance.CheckResult();
            }
        }
    }

    public void PipeRotation() {
        if (PipesGame.s_instance.m_isStarted) {
            // Rounding keeps the target on whole degrees; for example, 89.6 + 90 becomes 180.
            m_newRotation = RoundFloatToInt(m_currentRotation + m_deltaRotation);
            m_time = 0;
            m_inProcess = true;
        }
    }

    public void Reset() {
        transform.localRotation = Quaternion.Euler(0, 0, m_startRotation);
        m_currentRotation = m_startRotation;
    }

    public bool GoodRotation() {
        for (int i = 0; i < m_goodrotation.Length; i++) {
            int rot = RoundFloatToInt(transform.localRotation.eulerAngles.z);
            Debug.Log(name + " : local rot = " + rot);
            // eulerAngles.z lies in 0 to 360, but rounding can give 360; for example, 359.7 rounds
            // to 360 and wraps to 0. An empty m_goodrotation always returns false.
            if (rot >= 360) {
                rot = rot % 360;
            }
            Debug.Log(name + " : current = " + rot);
            if (rot == m_goodrotation[i]) {
                return true;
            }
        }
        return false;
    }

    public void EndAnimation() {
        m_tween.enabled = true;
        StartCoroutine(DesactiveTween());
    }

    private int RoundFloatToInt(float value) {
        int floor = (int)Mathf.Floor(value);
        float fraction = value - floor;
        // Halves round up: 2.5 gives 3 and -2.5 gives -2.
        if (fraction >= 0.5f) {
            return (int)Mathf.Ceil(value);
        }
        else {
            return (int)Mathf.Floor(value);
        }
    }

    private IEnumerator DesactiveTween() {
        yield return (new WaitForSeconds(2));
        m_tween.enabled = false;
    }
}
