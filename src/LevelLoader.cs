/*
 * Persistent singleton that loads scenes by name, either at once or asynchronously, and remembers
 * the last requested name so ReloadScene can load it again. It also reports async progress for a
 * loading bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour {


    public static LevelLoader s_instance = null;

    /// <summary>
    /// Start seeds it with the active scene; each load method overwrites it before loading.
    /// </summary>
    public static string m_currentLevel = string.Empty;

    private string m_transitionScene = "08-Transition";
    AsyncOperation async;

	// Use this for initialization
	void Awake ()
    {
        // A duplicate removes only this component; the first instance persists across scene loads.
        if (s_instance != null)
            Destroy(this);
        else
        {
            s_instance = this;
            DontDestroyOnLoad(s_instance);
        }
	}


    void Start()
    {
        m_currentLevel = SceneManager.GetActiveScene().name;
    }

    IEnumerator AsyncLoading(string levelName)
    {
        // Un temps d'attente pour laisser l'animation de l'héliogyre faire son taff
        yield return new WaitForSeconds(0.1f);
        // The operation is kept so GetLoadingProgress can report it; Unity's progress stops at 0.9
        // until the scene activates.
        async = SceneManager.LoadSceneAsync(levelName);
        yield return async;
    }

    public void LoadTransition()
    {
        LoadLevel(m_transitionScene);
    }

    public void LoadLevel(string levelName)
    {
        m_currentLevel = levelName;
        SceneManager.LoadScene(levelName);
    }

    public void LoadLevelAsync(string levelName)
    {
        m_currentLevel = levelName;
        StartCoroutine(AsyncLoading(levelName));
    }

    public void ReloadScene()
    {
        SceneManager.LoadScene(m_currentLevel);
    }

    public float GetLoadingProgress()
    {
        if (async != null)
        {
            Debug.Log("Async in progress");
            return async.progress;
        }
        Debug.Log("Async is null");
        return 0;
    }

}
