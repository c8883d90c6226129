/*
 * Overrides the clue pickup and skips the animator reset, the book entries and the pickup
 * animation. It toggles the object lists, plays the sound and a monolog, advances the puzzle,
 * turns on the inventory UI and then deactivates the whole object.
 */
using UnityEngine;

public class InvestigationBookObject : Clue
{
    public ExtraRoom m_tent;

	private void Start () {
        base.Start();
	}
	
	private void Update () {
        base.Update();
	}

    /// <summary>
    /// Does not call base.PickUp, so none of Clue's own steps run here.
    /// </summary>
    public override void PickUp() {
        if (m_player.CanControl()) {
            foreach (GameObject go in m_toActive)
            {
                go.SetActive(true);
            }

            foreach (GameObject go in m_toDesactive)
            {
                go.SetActive(false);
            }

            if (m_soundName != string.Empty)
            {
                SoundsManager.s_instance.PlayInteractionSound(m_soundName);
            }
            if (m_commentary != string.Empty) {
                UIManager.s_instance.LaunchMonolog(m_commentary, 0, false);
            }
            ChapterManager.s_instance.NextPuzzle();
            UIManager.s_instance.ActiveInventory();
            m_isActive = false;
            gameObject.SetActive(false);
        }
    }
}
