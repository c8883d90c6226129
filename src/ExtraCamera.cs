/*
 * Side-scrolling camera that eases its x position toward the character, leaving y and z unchanged.
 */
using UnityEngine;

public class ExtraCamera : MonoBehaviour
{
    public Transform m_rightPoint;
    public Transform m_leftPoint;
    public Transform m_characterTrs;

    public float m_smooth = 2f;
    public float m_deltaY = 2.8f;
    public float m_speed = 1.5f;
    public float m_distanceFollow = 2f;

    void Start()
    {

    }

    void Update()
    {
        // The lerp factor is Time.deltaTime * m_smooth. With smooth 2 and a 0.02 s frame it is
        // 0.04, so a camera at 0 chasing x = 10 moves to 0.4.
        float newX = Mathf.Lerp(transform.position.x, m_characterTrs.position.x, Time.deltaTime * m_smooth);
        float newY = transform.position.y;
        float newZ = transform.position.z;
        // The move applies only when the new x lies strictly between the two bounds. Otherwise the
        // camera keeps its last x for that frame.
        if (newX > m_leftPoint.position.x)
        {
            if (newX < m_rightPoint.position.x)
            {
                transform.position = new Vector3(newX, newY, newZ);
            }
        }
    }
}
