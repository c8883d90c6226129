/*
 * Handles picking up a clue. PickUp runs only when the player has control: it resets the player's
 * animation, toggles the m_toActive and m_toDesactive lists, and plays the sound and an optional
 * monolog. It then advances the chapter's puzzle, adds investigation-book entries and plays the
 * pickup animation. Last, it goes inactive so its icons stay hidden. Reinit restores both lists
 * and the active flag, and Desactive hides the m_toDesactive objects and clears the flag without
 * touching m_toActive.
 */
using UnityEngine;

public class Clue : InteractiveObject
{
    public GameObject m_pickAnimation;
    public bool m_addInfo;
    public string m_commentary = string.Empty;
    
    protected void Awake() {
        base.Awake();
    }

    protected void Start() {
        base.Start();
    }

    protected void Update() {
        base.Update();
    }

    public virtual void PickUp() {
        if (m_player.CanControl()) {
            // An object named BusinessPlan ends the sneak animation instead of the full animator
            // reset.
            if(gameObject.name == "BusinessPlan") {
                m_player.gameObject.GetComponent<EthanAnimator>().SneakAnim(false);
            }
            else {
                m_player.ResetAnimator();
            }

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
                UIManager.s_instance.LaunchMonolog(m_commentary, 4, false);
            }
            ChapterManager.s_instance.NextPuzzle();
            UIInvestigationBook.s_instance.AddIndicesContent();
            // m_addInfo adds three info entries, one per call, on top of the single clue entry
            // added above.
            if (m_addInfo) {
                UIInvestigationBook.s_instance.AddInfosContent();
                UIInvestigationBook.s_instance.AddInfosContent();
                UIInvestigationBook.s_instance.AddInfosContent();
            }

            UIManager.s_instance.LaunchClueAnimation(m_pickAnimation);

            m_isActive = false;
        }
    }

    public override void Reinit() {
        foreach (GameObject go in m_toActive)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in m_toDesactive)
        {
            go.SetActive(true);
        }

        m_isActive = true;
    }

    public override void Desactive() {
        foreach (GameObject go in m_toDesactive)
        {
            go.SetActive(false);
        }
        m_isActive = false;
    }

}
