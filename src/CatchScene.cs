/*
 * On enable, loads the first voice clip for m_idText and runs a scripted capture. After four
 * seconds it switches to the scene camera, triggers the door and character animations, and shows
 * the first dialog line with its voice. It then starts the chapter ending.
 */
using System.Collections;
using UnityEngine;

public class CatchScene : MonoBehaviour
{
	public GameObject m_camera;

	public Animator m_juanAnimator;

	public Animator m_doorAnimator;

	public AudioSource m_audioSource;

	public UILabel m_label;

	public string m_idText;

	private AudioClip m_audioClip;

	private void OnEnable()
	{
		m_audioClip = (AudioClip)Resources.Load("Sounds/Dialogs/" + m_idText + "_0", typeof(AudioClip));
		if (!GameState.s_voiceSound)
		{
			// Muting sets the volume to zero rather than skipping playback, so the scene's timing
			// stays the same.
			m_audioSource.volume = 0f;
		}
		StartCoroutine("LaunchScene");
	}

	private IEnumerator LaunchScene()
	{
		yield return new WaitForSeconds(4f);
		m_camera.SetActive(value: true);
		ChapterManager.s_instance.ActiveControl(active: false);
		UIManager.s_instance.HideInventory();
		yield return new WaitForSeconds(0.5f);
		// Control is disabled again at each step, so it stays off across the whole sequence.
		ChapterManager.s_instance.ActiveControl(active: false);
		m_doorAnimator.SetTrigger("DoAnim");
		yield return new WaitForSeconds(1.25f);
		m_juanAnimator.SetTrigger("Catch");
		ChapterManager.s_instance.ActiveControl(active: false);
		m_label.text = TextManager.s_instance.GetDialogByID(m_idText).DialogLines[0].Text;
		m_label.gameObject.SetActive(value: true);
		m_audioSource.clip = m_audioClip;
		m_audioSource.PlayOneShot(m_audioClip);
		yield return new WaitForSeconds(1.5f);
		m_juanAnimator.SetTrigger("Threat");
		yield return new WaitForSeconds(2f);
		ChapterManager.s_instance.PlayEnding();
	}
}
