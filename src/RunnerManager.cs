/*
 * Runs one runner level session: at scene start it places the player at the start or checkpoint
 * position, then either holds the player behind the start panel (when an intro is requested) or
 * shows the recovery panel and starts running at once. StartRunner and EndRunner switch input,
 * camera follow and player movement together, with m_isStarted marking a run in progress. Replay,
 * fall, death and kill all go through Restart, which stops input and follow, fades and reloads the
 * scene, so only static state such as GameState.s_runnerRecovery carries over.
 */
using UnityEngine;
using System.Collections;

public class RunnerManager : MonoBehaviour
{
    public static RunnerManager s_instance = null;

    private void Awake()
    {
        // Set in Awake so other objects can reach the instance from their own Start.
        s_instance = this;
    }
    /// <summary>
    /// Static so it survives the scene reload in Restart; Start clears it, so the intro shows only
    /// on the first load after it is set.
    /// </summary>
    public static bool s_playIntro;
    public GameObject m_panelStart;
    public GameObject m_panelRecovery;
    public GameObject m_panelEnd;
    public Transform m_startPosition;
    public Transform m_checkPointPosition;
    public string m_tracerName;

    public bool m_isStarted;

    PlayerRunner m_player;
    Controls m_runnerControl;
    FollowPlayer m_followPlayer;
    void Start()
    {
        m_runnerControl = FindObjectOfType<RunnerControl>();
        m_followPlayer = FindObjectOfType<FollowPlayer>();
        m_player = FindObjectOfType<PlayerRunner>();

        AnalyticsEvents.OnScreenHit(m_tracerName);

        SoundsManager.s_instance.PlayMusic("Runner");

        // Runs before the branch so the player is placed before it is either held or started.
        Reinit();

        if (s_playIntro)
        {
            s_playIntro = false;
            m_player.StopRunning();
            m_panelStart.SetActive(true);
        }
        else
        {
            m_panelRecovery.SetActive(true);
            StartRunner();
        }

    }
    
    void Reinit()
    {
        // Once SaveProgression has set the flag, every reload respawns at the checkpoint.
        if (!GameState.s_runnerRecovery)
            m_player.SetPosition(m_startPosition.position);
        else
            m_player.SetPosition(m_checkPointPosition.position);

        m_followPlayer.Init();
    }

    public void StartRunner()
    {
        m_runnerControl.StartRun();
        m_followPlayer.StartFollow();
        m_player.StartRunning();
        m_isStarted = true;
    }
    public void EndRunner()
    {
        // Stops a second call from stopping components again or starting another End coroutine.
        if (m_isStarted)
        {
            m_isStarted = false;
            m_runnerControl.StopRun();
            m_followPlayer.Stop();
            m_player.Stop();

            StartCoroutine("End");
        }
    }

    public void Rejouer()
    {
        StartCoroutine(Restart());
    }

    public void PlayerFall()
    {
        m_player.Fall();
        StartCoroutine(Restart());
    }

    public void PlayerDie(string sound)
    {
        m_player.Die();
        SoundsManager.s_instance.PlayPlayerSound(sound, eGroundType.None);
         StartCoroutine(Restart());
    }
    
    public void PlayerKilled()
    {
        m_player.Killed();
        SoundsManager.s_instance.PlayPlayerSound("Damage", eGroundType.None);
        StartCoroutine(Restart());
    }

    public void SaveProgression()
    {
        // Only the first checkpoint saves the game; later calls do nothing.
        if (!GameState.s_runnerRecovery)
        {
            GameState.s_runnerRecovery = true;
            GameManager.s_instance.SaveGame();
        }
    }

    IEnumerator Restart()
    {
        m_isStarted = false;
        m_runnerControl.StopRun();
        m_followPlayer.Stop();
        // About 1.6 seconds in total pass before the reload: 0.5 before the fade, then 1.1.
        yield return new WaitForSeconds(0.5f);
        UIManager.s_instance.PlayFade();
        yield return new WaitForSeconds(1.1f);
        LevelLoader.s_instance.ReloadScene();
    }

    IEnumerator End()
    {
        yield return new WaitForSeconds(1.5f);
        m_panelEnd.SetActive(true);
    }
}
