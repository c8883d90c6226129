/*
 * Runs one chapter. It holds the ordered puzzle list and starts either a fresh run or a run
 * resumed from GameState. It routes player control, camera and death handling to the player,
 * camera follower and input components it finds at Start. Progress moves one puzzle at a time
 * through NextPuzzle. Save copies the character position, puzzle index and child Movable positions
 * into GameState before the game manager persists them. Ending and death each start a coroutine
 * that fades the screen, then loads the next level or reloads the scene; flags keep each from
 * starting twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic ;

public class ChapterManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the most recently awakened instance.
	/// </summary>
	public static ChapterManager s_instance;

    public GameObject m_intro;
	public    string m_tracerName = string.Empty ; // le nom utilisé pr les analytics
	public    string m_introId= string.Empty ;     // le code du monolog d'introduction
    public Puzzle[] m_puzzles;

    /// <summary>
    /// Collected from children at Start; this order is what matches each one with its saved
    /// position in GameState.
    /// </summary>
    private Movable[] m_movables;

    public Dialog m_dialog;

    public GameObject m_ending;
    public Transform m_startPoint;

    private PlayerPuzzle m_player;
    private FollowPlayer m_followPlayer;
    private UserControl m_userControl;

    /// <summary>
    /// Index of the active puzzle in m_puzzles; it reaches m_puzzles.Length once the last puzzle is
    /// solved.
    /// </summary>
    private int m_currentPuzzle;
    private float m_damageTime = 2f;

    private bool m_isRestarting = false;
    private bool m_isEnded = false;

    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
        m_intro.SetActive(true);
       

        m_followPlayer = FindObjectOfType<FollowPlayer>();
        m_player = FindObjectOfType<PlayerPuzzle>();
        m_userControl = FindObjectOfType<UserControl>();
        m_player.MediumSpeed();

        m_movables = GetComponentsInChildren<Movable>();

        AnalyticsEvents.OnScreenHit( m_tracerName );

        SoundsManager.s_instance.PlayMusic("Puzzle");

        // A save exists and was not made at a chapter change, so the chapter resumes instead of
        // starting fresh.
        if (GameState.s_recovery && !GameState.s_newChapter)
        {
            Debug.Log("Chapter : reprise");
            Reload();
        }
        else
        {
            Debug.Log("Chapter : New game");
            // Seeds the saved position with the start point, because Reinit and Reload read it
            // back.
            GameState.s_characterPosition = m_startPoint.position;
            m_puzzles[m_currentPuzzle].Active();
            // The objective monolog waits for the intro fade to finish; DisplayObjectif then
            // removes this callback.
            m_intro.GetComponent<TweenAlpha>().AddOnFinished(DisplayObjectif);
            UIInvestigationBook.s_instance.AddLieuxContent();
        }

        // On the resume path Reload has already moved m_startPoint to the saved position, so both
        // paths place the player correctly here.
        m_player.SetPosition(m_startPoint.position);

        Debug.Log("ChaptertManager init follow");

        m_followPlayer.Init();
        m_followPlayer.SetCameraToPlayer();
        m_followPlayer.StartFollow();
    }

    private void Reload()
    {
        m_currentPuzzle = GameState.s_currentPuzzle;

        // Every puzzle before the saved index is deactivated, then the saved one is initialised.
        for (int i = 0; i < m_currentPuzzle; i++)
        {
            m_puzzles[i].Desactive();
        }

        // Positions are restored by index, so movables past the saved count keep their scene
        // positions; for example, four movables and three saved positions leave the fourth
        // untouched.
        for (int i = 0; i < m_movables.Length; i++)
        {
            if (i < GameState.s_movablesPos.Count)
            { 
                m_movables[i].transform.position = GameState.s_movablesPos[i];
            }
        }
        m_puzzles[m_currentPuzzle].Init();

        m_startPoint.position = GameState.s_characterPosition;
    }

    public void Play()
    {
        ActiveControl(true);
    }

    public void SetIntroToRunner()
    {
        RunnerManager.s_playIntro = true;
    }

    public void PlayEnding()
    {
        if (!m_isEnded)
        {
            m_isEnded = true;
            ActiveControl(false);
            StartCoroutine("End");
        }
    }

    public void DisplayObjectif()
    {
		UIManager.s_instance.LaunchMonolog (m_introId,0f,false) ;
        // Drops the first registered finish callback so the handler added in Start does not fire
        // on later finishes.
        if (m_intro.GetComponentInChildren<TweenAlpha>().onFinished.Count > 0)
        {
            m_intro.GetComponent<TweenAlpha>().RemoveOnFinished(m_intro.GetComponentInChildren<TweenAlpha>().onFinished[0]);
        }
    }

    public void NextPuzzle()
    {
        // Marks the current puzzle solved, then activates the next one if there is one; after the
        // last puzzle nothing more is activated.
        m_puzzles[m_currentPuzzle].Solved();
        m_currentPuzzle++;
        if (m_currentPuzzle < m_puzzles.Length)
        {
            m_puzzles[m_currentPuzzle].Active();
        }
    }

    public bool AllPuzzlesSolved()
    {
        for (int i = 0; i < m_puzzles.Length; i++)
        {
            // Returns false at the first unsolved puzzle; an empty array counts as all solved.
            if (!m_puzzles[i].m_isSolved) { return false; }
        }
        return true;
    }

    public void PlayerDie()
    {
		m_player.Die(false);
        m_followPlayer.Stop();
        // The player dies on every call, but only the first call starts a restart, because Restart
        // sets m_isRestarting and the scene reload follows.
        if (!m_isRestarting)
        {
            StartCoroutine(Restart(1.5f));
        }
    }

	public void PlayerAsphyxia()
	{
		m_player.Die(true);
		m_followPlayer.Stop();
		if (!m_isRestarting)
		{
			// Asphyxia waits 5 seconds rather than 1.5 before the fade and reload.
			StartCoroutine(Restart(5f));
		}
	}

	/// <summary>
	/// Desactive ou active le controls du player
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
    public void ActiveControl(bool active)
    {
        m_player.ActiveControl(active);
        m_userControl.ChangeControl(active);
        m_userControl.Reinit();
    }

    public void ChangeCameraControl(Camera cam)
    {
        m_userControl.ChangeCamReference(cam);
    }

    public void SetCameraToPlayer()
    {
        m_followPlayer.SetCameraToPlayer();
    }

    public void CamReferToPlayerHeight(bool active)
    {
        m_followPlayer.ReferToPlayerHeight(active);
    }

    public void ChangePlayerPosition(Vector3 pos)
    {
        m_player.SetPosition(pos);
        SetCameraToPlayer();
    }

    public void Reinit()
    {
        // Puts the player back at the last saved position without reloading the scene, then
        // restarts camera following.
        m_startPoint.position = GameState.s_characterPosition;
        m_player.SetPosition(m_startPoint.position);
        m_player.Reinit();
        m_followPlayer.Init();
        m_followPlayer.StartFollow();
    }

    public void Save(Vector3 pos)
    {
        GameState.s_characterPosition = pos;
			UIInvestigationBook.s_instance.SaveContent();
        GameState.s_currentPuzzle = m_currentPuzzle;

        // Positions are stored in m_movables order, which Reload relies on.
        GameState.s_movablesPos.Clear();
        foreach (Movable m in m_movables)
        {
            GameState.s_movablesPos.Add(m.transform.position);
        }
        // Clearing the new-chapter flag makes the next Start resume this chapter from the saved
        // state.
        GameState.s_newChapter = false;
        
        GameManager.s_instance.SaveGame();
    }

    IEnumerator End()
    {
        UIManager.s_instance.PlayFade();
        GameState.s_runnerRecovery = false;
        Save(m_player.transform.position);
        // The one-second wait lets the fade play before the next level loads.
        yield return new WaitForSeconds(1f);
        GameManager.s_instance.LoadNextLevel();
    }

    IEnumerator Restart(float delay)
    {
        m_isRestarting = true;
        Debug.Log("Restart");
        yield return new WaitForSeconds(delay);
        UIManager.s_instance.PlayFade();
        // The same one-second wait lets the fade finish before the scene reloads.
        yield return new WaitForSeconds(1f);
        LevelLoader.s_instance.ReloadScene();
    }
}
