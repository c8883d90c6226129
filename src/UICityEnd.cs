/*
 * On start, fades the screen and loads the next level 0.75 seconds later.
 */
using UnityEngine;
using System.Collections;

public class UICityEnd : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine("StartEnd");
	}
	
	private IEnumerator StartEnd() {
		UIManager.s_instance.PlayFade();
		yield return new WaitForSeconds(0.75f);
		GameManager.s_instance.LoadNextLevel();
	}
}
