using UnityEngine;
using System.Collections;

/// <summary>
/// The menu scene: loads the saved progress, and starts a new game or continues the saved one.
/// </summary>
public class UIMenu : MonoBehaviour {

    public GameObject m_continueButton;

	IEnumerator Start ()
    {
        yield return GameState.LoadGameDatas();
        m_continueButton.SetActive(StorageManager.FileExist());
	}

    public void NewGame()
    {
        GameState.Reset();
        GameManager.s_instance.LoadNextLevel();
    }

    public void Continue()
    {
        LevelLoader.s_instance.LoadTransition();
    }
}
