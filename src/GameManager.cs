/*
 * Keeps one persistent manager that tracks the current index into m_scenes and drives saving and
 * level changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Gère les scènes 
/// </summary>
public class GameManager : MonoBehaviour {

    public static GameManager s_instance;

    public string[] m_scenes;
    public int m_currentScene = -1;
    public int m_bookPage = 1; //Numéro de la page courante

	// Use this for initialization
	void Awake ()
    {
        // A second copy destroys only this component, not its GameObject, and the first copy keeps
        // serving.
        if (s_instance != null && s_instance != this)
        {
            Destroy(this);
            return;
        }
        else
        {
            s_instance = this;
            DontDestroyOnLoad(this);
        }
	}

    public void Reset()
    {
        m_currentScene = -1;
        m_bookPage = 1;
    }

    public void SaveGame()
    {
        GameState.s_currentScene = m_currentScene;
        GameState.s_recovery = true;
        GameState.SaveDatas();
    }

    public void LoadCurrentScene()
    {
        Debug.Log("current scene = " + m_currentScene);
        LevelLoader.s_instance.LoadLevelAsync(m_scenes[m_currentScene]);
    }

    public void LoadNextLevel()
    {
        // The new-chapter flag is always set, but saving happens only once the index is above 0,
        // so the step from -1 to 0 does not save. Loading then goes through the transition scene
        // rather than straight to m_scenes.
        m_currentScene++;
        Debug.Log("Increment current scene = " + m_currentScene);
        GameState.s_newChapter = true;
        if (m_currentScene > 0)
        {
            SaveGame();
        }
        LevelLoader.s_instance.LoadTransition();
    }

}
