/*
 * Runs a repeatable or one-shot interaction. When DoAction is called and the player has control,
 * it clears the player's held object and animator state and, if m_oneTime is set, marks itself
 * inactive. It then plays its sound, fires the "DoAnim" trigger and the onClick event, shows
 * m_toActive and hides m_toDesactive. Reinit undoes these toggles and rebinds the animator, and
 * Desactive only clears the active flag.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActionObject : InteractiveObject
{
    public Animator m_animator;
    public UnityEvent onClick;
    public bool m_oneTime;

    private void Awake() {
        base.Awake();
    }

    private void Update() {
        base.Update();
    }

    public virtual void DoAction() {
        if (m_player.CanControl()) {
            m_player.ReleaseObject();
            m_player.ResetAnimator();
            // With m_oneTime set, the cleared flag makes the base Update hide the icons until
            // Active is called again.
            if (m_oneTime) {
                m_isActive = false;
            }            
            m_player.ReleaseObject();

            if (m_soundName != string.Empty)
            {
                SoundsManager.s_instance.PlayInteractionSound(m_soundName);
            }
            
            if (m_animator != null) {
                m_animator.SetTrigger("DoAnim");
            }

            if (onClick != null)
            {
                onClick.Invoke();
            }

            foreach (GameObject go in m_toActive)
            {
                go.SetActive(true);
            }

            foreach (GameObject go in m_toDesactive)
            {
                go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rebind returns the animator to its default state, so "DoAnim" can play again after a reset.
    /// </summary>
    public override void Reinit() {
        if (m_animator != null)
        {
            m_animator.Rebind();
        }
        foreach (GameObject go in m_toActive)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in m_toDesactive)
        {
            go.SetActive(true);
        }
    }

    public override void Desactive() {
        m_isActive = false;
    }
}
