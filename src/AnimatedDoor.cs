/*
 * Opens and closes a door that starts blocked, either by firing an Animator trigger or, when no
 * Animator is attached, by interpolating its local Z rotation each frame in Update. Deblock and
 * Block act only when the blocked state actually changes. They switch the collider off or on so
 * physics passes through the open door, and they update the blocked flag from the base class.
 * Reinit snaps back to the closed pose without touching that flag.
 */
using UnityEngine;

public class AnimatedDoor : Blocking
{
    private Animator m_animator;

    private bool m_inRotation = false;
    private float m_from;
    private float m_to;
    private float m_time;

    /// <summary>
    /// Z angles in degrees for the open and closed poses.
    /// </summary>
    private float m_open = 77;
    private float m_close = 180;
    private float m_delta = -1.5f;

    void Start()
    {
        m_animator = GetComponent<Animator>();
        m_from = m_close;
        m_to = m_open;
        m_time = 0;
    }

    void Update()
    {

        if (m_inRotation == true)
        {            
            // Lerp clamps its factor to 1, so at this rate a swing takes about two thirds of a
            // second; with these whole-number angles the result then equals m_to exactly, which
            // ends the rotation.
            m_time += Time.deltaTime * 1.5f;

            var currentRotation = Mathf.Lerp(m_from, m_to, m_time);

            transform.localRotation = Quaternion.Euler(-90, 0, currentRotation);

            if (currentRotation == m_to)
            {
                m_inRotation = false;
            }
        }
    }

    public override void Deblock()
    {
        if (m_blocked)
        {
            if (m_animator != null)
            {
                m_animator.SetTrigger("DoAnim");
            }
            else
            {
                m_from = m_close;
                m_to = m_open;
                m_time = 0;
                m_inRotation = true;
            }
            
            if(GetComponent<Collider>() != null)
            {
                GetComponent<Collider>().enabled = false;
            }

            m_blocked = false;
        }
    }

    public override void Block()
    {
        if (!m_blocked)
        {
            if (m_animator != null)
            {
                // Rebind returns the Animator to its default state instead of playing a closing
                // animation.
                m_animator.Rebind();
            }
            else
            {
                m_from = m_open;
                m_to = m_close;
                m_time = 0;
                m_inRotation = true;
            }
            
            if(GetComponent<Collider>() != null)
            {
                GetComponent<Collider>().enabled = true;
            }

            m_blocked = true;
        }
    }

    public override void Reinit()
    {
        if (m_animator != null)
        {
            m_animator.Rebind();
        }
        else
        {
            m_inRotation = false;
            transform.localRotation = Quaternion.Euler(-90, 0, m_close);
        }
    }

}
