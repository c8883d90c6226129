using UnityEngine;
using System.Collections;

/// <summary>
/// The hero's monolog bubble. Each line stays for its voice clip plus 0.5 s, or 3 s without a
/// clip; at the end the bubble hides, and the chapter ends when asked.
/// </summary>
public class UISpeakHimself : UISpeak
{
	public GameObject m_bubble;
	public UILabel m_label;

	/////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Shows the monolog dialogID after delay seconds, replacing one in progress.
	/// </summary>
	public void Display(string dialogID, float delay, bool end)
	{
		StopAllCoroutines();
		StartCoroutine(Speak(dialogID, delay, end));
	}

	/////////////////////////////////////////////////////////////////////////

	public void Hide()
	{
		StopAllCoroutines();
		m_audio.Stop();
		m_bubble.SetActive(false);
	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////// COROUTINES //////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	private IEnumerator Speak(string dialogID, float delay, bool end)
	{
		yield return new WaitForSeconds(delay);

		Dialog dialog = TextManager.s_instance.GetDialogByID(dialogID);

		// An unknown id (a chapter without intro monolog has an empty one) shows nothing.
		if ( dialog != null )
		{
			m_bubble.SetActive(true);

			for (int i = 0; i < dialog.DialogLines.Count; i++)
			{
				m_label.text = CleanString(dialog.DialogLines[i].Text);

				// The voice clips are named after the dialog and the line index, as "Intro_0".
				AudioClip clip = Resources.Load<AudioClip>("Sounds/Dialogs/" + dialogID + "_" + i);

				if ( clip != null )
				{
					m_audio.clip = clip;
					m_audio.Play();

					yield return new WaitForSeconds(clip.length + 0.5f);
				}
				else
				{
					yield return new WaitForSeconds(3f);
				}
			}
		}

		m_bubble.SetActive(false);

		if ( end )
		{
			ChapterManager.s_instance.PlayEnding();
		}
	}

	/////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Same cleaning as UIDialog: literal backslash-n becomes a newline, XML indentation is removed.
	/// </summary>
	private string CleanString(string text)
	{
		return text.Replace("\\n", "\n").Replace("       ", string.Empty).Replace(" \\t", string.Empty);
	}
}
