/*
 * Coordinates the pipes puzzle through a static instance set in Awake. Enabling it blocks player
 * control and fades the panel in. Each finished pipe rotation calls CheckResult, which ends the
 * game once every pipe reports a good rotation. The end sequence plays the tile tweens and the
 * animation, then fades, restores control, enables the next game and disables this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PipesGame : MonoBehaviour
{
    public static PipesGame s_instance;

    public Pipe[] m_pipes;
    public bool m_isStarted = true;
    public GameObject m_animation;
    public GameObject m_nextGame;

    private void Awake() {
        s_instance = this;
    }

    private void OnEnable() {
        StartCoroutine(ActiveGame());
    }

    public void Reinit() {
        for (int i = 0; i < m_pipes.Length; i++) {
            m_pipes[i].Reset();
        }
    }

    public void CheckResult() {
        if (m_isStarted) {
            bool result = true;
            for (int i = 0; i < m_pipes.Length; i++) {
                if (!m_pipes[i].GoodRotation()) {
                    result = false;
                    break;
                }
            }
            if (result) {
                // Clearing m_isStarted stops further checks and makes Pipe.PipeRotation ignore
                // later calls.
                m_isStarted = false;
                EndGame();
            }
        }
    }

    public void EndGame() {
        for (int i = 0; i < m_pipes.Length; i++) {
            m_pipes[i].EndAnimation();
        }
        StartCoroutine(LaunchAnimation());
    }

    private IEnumerator ActiveGame() {
        // Control is given back only at the end of LaunchAnimation.
        ChapterManager.s_instance.ActiveControl(false);
        UIManager.s_instance.PlayFade();
        yield return (new WaitForSeconds(1));
        // The panel becomes visible under the fade, one second after the fade starts.
        GetComponent<UIPanel>().alpha = 1;
        UIManager.s_instance.ReverseFade();
    }

    private IEnumerator LaunchAnimation() {
        m_animation.SetActive(true);
        yield return (new WaitForSeconds(0.2f));
        SoundsManager.s_instance.PlayInteractionSound("AllPipes");
        yield return (new WaitForSeconds(0.8f));
        UIManager.s_instance.PlayFade();
        yield return (new WaitForSeconds(1));
        UIManager.s_instance.ReverseFade();
        ChapterManager.s_instance.ActiveControl(true);
        m_nextGame.SetActive(true);
        gameObject.SetActive(false);
    }
}
