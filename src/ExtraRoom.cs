/*
 * Moves the player between the main level and a room with its own camera, a child named
 * "ExtraCamera". Interaction flips m_isInTheCave immediately and starts Enter or Exit. m_inProcess
 * ignores further calls during the roughly two-second transition. Each transition first disables
 * control and starts a fade. After one second it swaps the active camera, repositions the player
 * and resets the controls. Then it reverses the fade and restores control one second later.
 * ForceExit swaps back to the main camera instantly, with no fade or repositioning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtraRoom : MonoBehaviour {
    public Transform m_topPoint;
    public Transform m_bottomPoint;

    protected GameObject m_cameraRoom;
    protected Camera m_mainCamera;
    protected PlayerPuzzle m_player;
    protected bool m_isInTheCave;
    protected bool m_inProcess;

    void Start()
    {
        m_player = FindObjectOfType<PlayerPuzzle>();

        m_cameraRoom = transform.FindChild("ExtraCamera").gameObject;
        // The main camera is found through the FollowPlayer component, so one must exist when
        // Start runs.
        m_mainCamera = FindObjectOfType<FollowPlayer>().GetComponent<Camera>();
    }

    protected IEnumerator Enter()
    {
        m_inProcess = true;

        ChapterManager.s_instance.ActiveControl(false);

        m_player.ResetAnimator();

        UIManager.s_instance.PlayFade();

        yield return new WaitForSeconds(1f);

        m_mainCamera.enabled = false;
        m_cameraRoom.SetActive(true);

        // ChapterManager is told which camera now drives control, matching the camera that was
        // just enabled.
        ChapterManager.s_instance.ChangeCameraControl(m_cameraRoom.GetComponent<Camera>());

        m_player.SetPosition(m_bottomPoint.position);

        FindObjectOfType<Controls>().Reinit();

        UIManager.s_instance.ReverseFade();

        yield return new WaitForSeconds(1f);

        ChapterManager.s_instance.ActiveControl(true);

        m_inProcess = false;
    }

    protected IEnumerator Exit()
    {
        m_inProcess = true;

        ChapterManager.s_instance.ActiveControl(false);

        m_player.ResetAnimator();

        UIManager.s_instance.PlayFade();

        yield return new WaitForSeconds(1f);

        m_cameraRoom.SetActive(false);

        ChapterManager.s_instance.ChangeCameraControl(m_mainCamera);
        m_mainCamera.enabled = true;

        FindObjectOfType<Controls>().Reinit();

        m_player.SetPosition(m_topPoint.position);

        // After leaving, the main camera is snapped to the player's new top position.
        ChapterManager.s_instance.SetCameraToPlayer();

        UIManager.s_instance.ReverseFade();

        yield return new WaitForSeconds(1f);

        ChapterManager.s_instance.ActiveControl(true);

        m_inProcess = false;
    }

    public void Interaction()
    {
        if (!m_inProcess)
        {
            m_player.ResetFieldOfView();

            if (m_isInTheCave)
            {
                m_isInTheCave = false;
                StartCoroutine(Exit());
            }
            else
            {
                m_isInTheCave = true;
                StartCoroutine(Enter());
            }
        }
    }

    /// <summary>
    /// Does not touch m_inProcess or ActiveControl, so it is independent of any running fade.
    /// </summary>
    public void ForceExit()
    {
        m_isInTheCave = false;

        m_cameraRoom.SetActive(false);

        ChapterManager.s_instance.ChangeCameraControl(m_mainCamera);
        m_mainCamera.enabled = true;

        FindObjectOfType<Controls>().Reinit();
    }
}
