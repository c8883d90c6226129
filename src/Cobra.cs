/*
 * Cobra is an enemy that plays a warning animation while the player is within 3 units. On contact,
 * it reacts according to whichever game-mode manager is present. In chapter mode it always bites
 * and kills the player. In runner mode a kicking player kills the cobra, and otherwise the cobra
 * bites and kills the player with the cause "Snake". The m_dead and m_playerDetected flags stop
 * the death and the bite from repeating until Reinit clears them.
 */
using UnityEngine;

public class Cobra : Enemy
{
    /// <summary>
    /// Cached once in Awake, so a Player must exist in the scene when this object wakes.
    /// </summary>
    Transform m_player;
    float m_distanceWarning = 3f;

    void Awake()
    {
        m_player = FindObjectOfType<Player>().transform;
    }

    void Update()
    {
        // The animator bool is written only when its value changes: true while closer than
        // m_distanceWarning, false otherwise.
        if (Vector3.Distance(m_player.position, transform.position) < m_distanceWarning)
        {
            if (!m_animator.GetBool("Warning"))
            {
                m_animator.SetBool("Warning", true);
            }
        }
        else
        {
            if (m_animator.GetBool("Warning"))
            {
                m_animator.SetBool("Warning", false);
            }
        }
    }

    /// <summary>
    /// Replaces the base death rather than extending it: the Death trigger and sounds are added,
    /// and the effect is spawned 0.5 units above the cobra as in Enemy.
    /// </summary>
    public override void Die()
    {
        if (!m_dead)
        {
            m_dead = true;

            m_animator.SetTrigger("Death");

            // Mutes this object's own AudioSource so any sound it is playing stops being heard
            // once the cobra is dead.
            GetComponent<AudioSource>().volume = 0f;

            SoundsManager.s_instance.PlayInteractionSound("CobraDie");

            if (m_effectPrefab != null)
            {
                GameObject g = Instantiate(m_effectPrefab);
                g.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
            }
        }
    }

    public override void DetectPlayer()
    {
        Debug.Log("Player detected");

        // ChapterManager is checked first, so if both managers exist the chapter behaviour wins.
        if (!m_dead && !m_playerDetected)
        {
            if (ChapterManager.s_instance != null)
            {
                m_playerDetected = true;

                m_animator.SetTrigger("Bite");

                SoundsManager.s_instance.PlayInteractionSound("CobraAttack");

                // The per-instance extra sound plays only when m_sound is not empty.
                if (m_sound != string.Empty)
                {
                    SoundsManager.s_instance.PlayInteractionSound(m_sound);
                }

                ChapterManager.s_instance.PlayerDie();
            }
            else if (RunnerManager.s_instance != null)
            {
                // A kick turns the hit around: Die sets m_dead, which blocks every later
                // detection. m_playerDetected stays false on this path.
                if (!m_player.GetComponent<PlayerRunner>().IsKicking())
                {
                    m_playerDetected = true;

                    m_animator.SetTrigger("Bite");

                    SoundsManager.s_instance.PlayInteractionSound("CobraAttack");

                    if (m_sound != string.Empty)
                    {
                        SoundsManager.s_instance.PlayInteractionSound(m_sound);
                    }

                    RunnerManager.s_instance.PlayerDie("Snake");
                }
                else
                {
                    Die();
                }
            }
        }
    }

    public override void Reinit()
    {
        m_playerDetected = false;
        m_dead = false;
        // Rebind returns the animator to its default state, so a cobra that played Death or Bite
        // looks alive again.
        m_animator.Rebind();
    }
}
