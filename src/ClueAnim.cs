/*
 * Plays the clue pickup sequence. LaunchAnim sets the picture's TweenPosition target and starts
 * Anim. Anim calls ChapterManager.ActiveControl(false), plays a click, shows the flash after 0.2 s
 * and the picture 0.1 s later. Four seconds after that it highlights the inventory, plays the
 * reverse of the alpha tween and calls ActiveControl(true) again.
 */
using UnityEngine;
using System.Collections;

public class ClueAnim : MonoBehaviour {

	public GameObject m_flash;

	public GameObject m_picture;

	public TweenAlpha m_tweenAlpha;

	// Use this for initialization
	void Start () {

	}
	
	public void LaunchAnim (Vector3 finalPosition) {
		m_picture.GetComponent<TweenPosition> ().to = finalPosition;
		StartCoroutine (Anim());
	}

	private IEnumerator Anim() {
		ChapterManager.s_instance.ActiveControl (false);
		SoundsManager.s_instance.PlayInteractionSound("Declic");
		yield return new WaitForSeconds (0.2f);
		m_flash.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		m_picture.SetActive(true);
		yield return new WaitForSeconds(4f);
		UIManager.s_instance.HaloInventory();
		yield return new WaitForSeconds(0.2f);
		SoundsManager.s_instance.PlayInteractionSound("Inventory");
		m_tweenAlpha.PlayReverse();
		ChapterManager.s_instance.ActiveControl (true);
		yield return new WaitForSeconds(1f);
		Clean ();
	}

	private void Clean() {
		
	}
}
