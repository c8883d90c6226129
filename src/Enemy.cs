/*
 * Base enemy that other enemies override. Detection plays an optional sound and kills the player
 * through whichever mode manager exists, with ChapterManager checked first. Die spawns an effect
 * once. m_speed, m_animator and the flags are shared with subclasses.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float m_speed = 2f;

    public GameObject m_effectPrefab;

    public string m_sound;

    protected bool m_playerDetected;

    protected Animator m_animator;

    protected bool m_dead;

    void Start()
    {
        // The animator is looked up on children, so it may sit on a child model object. Subclasses
        // check or use it after Start.
        m_animator = GetComponentInChildren<Animator>();
    }

    public virtual void Die()
    {
        if (!m_dead)
        {
            Debug.Log("Die");

            // m_dead makes Die run only once, and it also stops DetectPlayer from firing
            // afterwards.
            m_dead = true;

            if (m_effectPrefab != null)
            {
                GameObject g = Instantiate(m_effectPrefab);

                g.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
            }
        }
    }

    public virtual void DetectPlayer()
    {
        Debug.Log("Player detected");
        // Unlike Cobra, this does not check m_playerDetected, so every detection while alive kills
        // the player again.
        if (!m_dead)
        {
            m_playerDetected = true;

            if (m_sound != string.Empty)
            {
                SoundsManager.s_instance.PlayInteractionSound(m_sound);
            }

            if (ChapterManager.s_instance != null)
            {
                ChapterManager.s_instance.PlayerDie();
            }
            else if (RunnerManager.s_instance != null)
            {
                // In runner mode the death cause reported is "Barrel".
                RunnerManager.s_instance.PlayerDie("Barrel");
            }
        }
    }

    public virtual void Reinit()
    {
        // Only the detection flag is cleared: a dead base enemy stays dead.
        m_playerDetected = false;
    }
}
