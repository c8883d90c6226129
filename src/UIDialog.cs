/*
 * Runs a two-speaker dialog scene. LaunchDialog loads the lines for an ID from TextManager, and
 * ActiveDialog fades in and shows the first line. Each NextLine call shows the next line in the
 * player's or the other speaker's bubble and plays its voice clip. When the lines run out,
 * DesactiveDialog fades out, re-enables control and calls EndDialog on the DialogLauncher.
 * SetCurrentDialogLauncher must be called before LaunchDialog, because NextLine and
 * DesactiveDialog call Speak on the PNJ it looks up. A launch while m_isLaunched is true only
 * overwrites m_dialogID and hides the monolog.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIDialog : UISpeak {

	public GameObject m_player;

	public GameObject m_other;

	private List<DialogLine> m_dialogLines;

	private int m_currentLine;

	private bool m_isLaunched;

	private DialogLauncher m_dialogLauncher;

	private PNJ m_pnj;

	/// <summary>
	/// Seconds between an other-speaker line starting and its animation playing, copied from that
	/// line's Timer.
	/// </summary>
	private float m_delay = 0;

	private bool m_isActive =false;

	private string m_dialogID;

	private float m_nextLine = 10;

	private string m_anim = string.Empty;

	private void ActivePlayer(string text) {
		DesactiveOther();
		m_player.SetActive(true);
		m_player.transform.FindChild ("Bubble").gameObject.SetActive (true);
		m_player.transform.FindChild ("Bubble").GetComponentInChildren<UILabel> ().text = CleanString(text);
		if (m_audio.isPlaying) {
			m_audio.Stop();
		}
		AudioClip clip = (AudioClip)Resources.Load ("Sounds/Dialogs/" + m_dialogID + "_" + m_currentLine, typeof(AudioClip));
		m_audio.clip = clip;
		m_audio.PlayOneShot(clip);
		// Clip length plus half a second, e.g. a 3 s clip stores 3.5.
		m_nextLine = clip.length + 0.5f;
	}

	private void ActiveOther(string text) {
		DesactivePlayer();
		m_other.SetActive(true);
		m_other.transform.FindChild ("Bubble").gameObject.SetActive (true);
		m_other.transform.FindChild ("Bubble").GetComponentInChildren<UILabel> ().text = CleanString(text);
		if (m_audio.isPlaying) {
			m_audio.Stop();
		}
		AudioClip clip = (AudioClip)Resources.Load ("Sounds/Dialogs/" + m_dialogID + "_" + m_currentLine, typeof(AudioClip));
		m_audio.clip = clip;
		m_audio.PlayOneShot(clip);
		m_nextLine = clip.length + 0.5f;
	}

	private void DesactivePlayer() {
		m_player.SetActive(false);
		m_player.transform.FindChild ("Bubble").gameObject.SetActive (false);
		m_player.transform.FindChild ("Bubble").GetComponentInChildren<UILabel> ().text = string.Empty;
	}


	private void DesactiveOther(){
		m_other.SetActive(false);
		m_other.transform.FindChild ("Bubble").gameObject.SetActive (false);
		m_other.transform.FindChild ("Bubble").GetComponentInChildren<UILabel> ().text = string.Empty;
	}

	private IEnumerator ActiveDialog() {
		UIManager.s_instance.PlayFade();
		ChapterManager.s_instance.ActiveControl (false);
		m_isLaunched = true;
		// The panel and first line appear one second after the fade starts, and only then is the
		// fade reversed.
		yield return new WaitForSeconds(1f);
		m_isActive = true;
		transform.GetChild (0).gameObject.SetActive (true);
		NextLine ();
		UIManager.s_instance.ReverseFade();
	}

	private IEnumerator DesactiveDialog() {
		UIManager.s_instance.PlayFade();
		m_pnj.Speak (false);
		m_isActive = false;
		yield return new WaitForSeconds(1f);
		transform.GetChild (0).gameObject.SetActive (false);

		if (m_dialogLauncher != null) {
			m_dialogLauncher.EndDialog();
		}
		UIManager.s_instance.ReverseFade();
		ChapterManager.s_instance.ActiveControl (true);
		m_isLaunched = false;
	}

	public void SetCurrentDialogLauncher(DialogLauncher dialog) {
		m_dialogLauncher = dialog;
		m_pnj = m_dialogLauncher.transform.GetComponent<PNJ> ();
	}

	public void LaunchDialog(string dialogID) {
		m_dialogID = dialogID;
		
		UIManager.s_instance.HideMonolog();
		
		if(!m_isLaunched){
			m_dialogLines =TextManager.s_instance.GetDialogByID(m_dialogID).DialogLines;
			// An empty dialog goes straight to the closing sequence.
			if(m_dialogLines.Count>0) {
				m_currentLine = 0;
				StartCoroutine(ActiveDialog());
			}else{
				StartCoroutine(DesactiveDialog());
			}
		}

	}


	public void NextLine () {	
		m_nextLine = 10; 	
		if (m_audio.isPlaying) {
			m_audio.Stop();
		}
		// Cancels an animation still pending from the previous line; stopping by name works
		// because DelayedAnim is started by name.
		StopCoroutine("DelayedAnim");

		// m_currentLine indexes the line to show, so with 3 lines the fourth call falls through to
		// closing the dialog.
		if (m_currentLine < m_dialogLines.Count) {
			// Lines typed player show the player bubble and set the PNJ silent; any other type is
			// spoken by the PNJ and may schedule an animation.
			if (m_dialogLines[m_currentLine].Type == "player") {
				m_pnj.Speak(false);
				ActivePlayer(m_dialogLines[m_currentLine].Text);
			} else {
				m_pnj.Speak(true);
				ActiveOther(m_dialogLines[m_currentLine].Text);
				m_delay = m_dialogLines[m_currentLine].Timer;
				m_anim = m_dialogLines[m_currentLine].Anim;
				Debug.Log("Line anim = " + m_anim + " delay = " + m_delay);
				if(m_anim != string.Empty) {
					StartCoroutine("DelayedAnim");
				}
			}		
		}else {	
			DesactivePlayer();
			DesactiveOther();
			StartCoroutine(DesactiveDialog());
		}		
		// Incremented after the line is shown, so clip names count from 0.
		m_currentLine ++;
	}

	private IEnumerator DelayedAnim () {
		yield return new WaitForSeconds(m_delay);
		Debug.Log("Launch anim");
		m_pnj.LaunchAnim(m_anim);
	}

	private string CleanString(string text) {
		// Turns each literal backslash-n pair into a newline, then removes every run of seven
		// spaces and every space followed by a literal backslash-t.
		return text.Replace("\\n", "\n").Replace ("       ", string.Empty).Replace (" \\t",string.Empty);
	}
}
