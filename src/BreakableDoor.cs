/*
 * Opens the door through the "Open" animator trigger and plays its sound, without changing
 * Destroyable's broken flag.
 */
using UnityEngine;

public class BreakableDoor : Destroyable
{
    public void Active() {
        m_animator.SetTrigger("Open");
        SoundsManager.s_instance.PlayInteractionSound("RunnerDoorOpen");
    }

}
