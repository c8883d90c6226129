/*
 * Sets a named animator boolean to true once at start, leaving it alone if it is already set.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerAnim : MonoBehaviour
{

    public Animator m_animator;

    public string m_animName = "DoAnim";

    // Use this for initialization
    void Start()
    {
        if (!m_animator.GetBool(m_animName))
        {
            m_animator.SetBool(m_animName, true);
        }
    }
}
