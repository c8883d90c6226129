/*
 * Starts loading the game manager's current scene and mirrors the async progress into a sprite's
 * fill.
 */
using UnityEngine;

public class LoadingBar : MonoBehaviour {

    public UISprite m_loadingSprite;
	
	void Start () {
        GameManager.s_instance.LoadCurrentScene();
	}
	
	void Update () {
        m_loadingSprite.fillAmount = LevelLoader.s_instance.GetLoadingProgress();
	}
}
