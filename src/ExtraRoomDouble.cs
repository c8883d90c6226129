using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adds a second door to the same room, with its own entry and exit points. It shares m_isInTheCave
/// and m_inProcess with the first door. So a player who entered through door one and uses
/// InteractionTwo exits at m_topPointTwo. The second-door transitions follow the same timing as the
/// first. However, they skip Controls.Reinit, and InteractionTwo does not reset the field of view.
/// </summary>
public class ExtraRoomDouble : ExtraRoom {
    public Transform m_topPointTwo;
    public Transform m_bottomPointTwo;
    protected IEnumerator EnterTwo()
    {
        m_inProcess = true;

        ChapterManager.s_instance.ActiveControl(false);

        m_player.ResetAnimator();

        UIManager.s_instance.PlayFade();

        yield return new WaitForSeconds(1f);

        m_mainCamera.enabled = false;
        m_cameraRoom.SetActive(true);

        ChapterManager.s_instance.ChangeCameraControl(m_cameraRoom.GetComponent<Camera>());

        m_player.SetPosition(m_bottomPointTwo.position);

        UIManager.s_instance.ReverseFade();

        yield return new WaitForSeconds(1f);

        ChapterManager.s_instance.ActiveControl(true);

        m_inProcess = false;
    }
    
    protected IEnumerator ExitTwo()
    {
        m_inProcess = true;

        ChapterManager.s_instance.ActiveControl(false);

        m_player.ResetAnimator();

        UIManager.s_instance.PlayFade();

        yield return new WaitForSeconds(1f);

        m_cameraRoom.SetActive(false);
        // Here the main camera is enabled before ChangeCameraControl is called.
        m_mainCamera.enabled = true;

        ChapterManager.s_instance.ChangeCameraControl(m_mainCamera);

        m_player.SetPosition(m_topPointTwo.position);

        ChapterManager.s_instance.SetCameraToPlayer();

        UIManager.s_instance.ReverseFade();

        yield return new WaitForSeconds(1f);

        ChapterManager.s_instance.ActiveControl(true);

        m_inProcess = false;
    }
    
    public void InteractionTwo()
    {
        if (!m_inProcess)
        {
            if (m_isInTheCave)
            {
                m_isInTheCave = false;
                StartCoroutine(ExitTwo());
            }
            else
            {
                m_isInTheCave = true;
                StartCoroutine(EnterTwo());
            }
        }
    }
}
