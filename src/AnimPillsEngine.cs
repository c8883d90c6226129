/*
 * Waits until the animator's RatKiller, Talc and Paint flags are all set, then plays a timed
 * cutscene. Controls are disabled and a fade hides the switch to the first child's camera object.
 * After five seconds a second fade swaps back and reveals the clue.
 */
using System.Collections;
using UnityEngine;

public class AnimPillsEngine : MonoBehaviour
{
	public Animator m_animator;

	public GameObject m_clue;

	private GameObject m_cameraAnim;

	private bool m_animLaunched;

	private void Start()
	{
		// The cutscene camera must be the first child of this object.
		m_cameraAnim = base.transform.GetChild(0).gameObject;
	}

	private void Update()
	{
		// m_animLaunched latches so the sequence starts once, even though the three flags stay true.
		if (!m_animLaunched && m_animator.GetBool("RatKiller") && m_animator.GetBool("Talc") && m_animator.GetBool("Paint"))
		{
			m_animLaunched = true;
			StartCoroutine("LaunchAnim");
		}
	}

	private IEnumerator LaunchAnim()
	{
		yield return new WaitForSeconds(1.5f);
		ChapterManager.s_instance.ActiveControl(active: false);
		UIManager.s_instance.PlayFade();
		yield return new WaitForSeconds(0.75f);
		m_cameraAnim.SetActive(value: true);
		UIManager.s_instance.ReverseFade();
		yield return new WaitForSeconds(5f);
		UIManager.s_instance.PlayFade();
		yield return new WaitForSeconds(0.75f);
		m_cameraAnim.SetActive(value: false);
		m_clue.SetActive(value: true);
		UIManager.s_instance.ReverseFade();
		yield return new WaitForSeconds(0.5f);
		ChapterManager.s_instance.ActiveControl(active: true);
		yield return new WaitForSeconds(0.25f);
		// Deactivating this object runs only after control is restored, and it stops the Update
		// polling.
		base.gameObject.SetActive(value: false);
	}
}
