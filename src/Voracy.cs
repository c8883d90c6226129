/*
 * Enemy that destroys its own object after about 5 seconds.
 */
using UnityEngine;

public class Voracy : Enemy
{
    float m_timer;
    float m_lifeTime = 5f;

    void Start()
    {
        m_timer = 0f;
    }

    void Update()
    {
        if (m_timer < m_lifeTime)
        {
            m_timer += Time.deltaTime;
        }
        else
        {
            // Destroy runs on the first frame that m_timer is at or above m_lifeTime.
            Destroy(gameObject);
        }
    }
}
