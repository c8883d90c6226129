/*
 * Enemy that patrols its m_path waypoints in a loop at m_speed, facing each target as it moves.
 */
using UnityEngine;

public class Snake : Enemy
{
    public Transform[] m_path;
    protected int m_currentInd;

    void Update()
    {
        if (m_path.Length > 0)
        {
            // m_animator is assigned in Enemy.Start and may still be unset, hence the null check.
            if (m_animator != null)
            {
                m_animator.SetBool("IsMoving", true);
            }

            transform.LookAt(m_path[m_currentInd].position);

            transform.position += transform.forward * m_speed * Time.deltaTime;

            // A waypoint counts as reached within 0.1 units. With three points the index goes 0,
            // 1, 2, 0.
            if (Vector3.Distance(transform.position, m_path[m_currentInd].position) < 0.1f)
            {
                m_currentInd++;

                if (m_currentInd >= m_path.Length)
                {
                    m_currentInd = 0;
                }
            }
        }
    }
}
