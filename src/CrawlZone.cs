/*
 * Marks a crawl passage with left and right end points and a free flag that starts true; DetectBox
 * clears the flag and DetectNoBox sets it again.
 */
using UnityEngine;

public class CrawlZone : MonoBehaviour
{
    public Transform m_rightPoint;
    public Transform m_leftPoint;

    private bool m_free = true;

    public Vector3 GetRightPosition() {
        return m_rightPoint.position;
    }

    public Vector3 GetLeftPosition() {
        return m_leftPoint.position;
    }

    public bool IsFree() {
        return m_free;
    }

    public void DetectBox() {
        m_free = false;
    }

    public void DetectNoBox() {
        m_free = true;
    }

}
