/*
 * A singleton front for the UI. It holds the fade, investigation book, dialog and monolog widgets,
 * and each method forwards its call to the matching one, so gameplay code reaches them through
 * s_instance.
 */
using UnityEngine;

public class UIManager : MonoBehaviour 
{
	public static UIManager s_instance;
	
	public UIFade m_fading;
	public UIInvestigationBook m_book;
	public UIDialog m_dialog;
	public UISpeakHimself m_monolog;
	
	public GameObject m_panelClueAnim;
	public Transform m_trsIcon;
	
	void Awake ()
	{
		s_instance = this;
	}
	
	public void ActiveInventory ()
	{
		m_book.ActiveInventory();
	}
	
	public void HideInventory ()
	{
		m_book.HideInventory();
	}
	
	public void ShowInventory ()
	{
		m_book.ShowInventory();
	}
	
	public void HaloInventory ()
	{
		m_book.ActiveNotification();
	}
	
	public void PlayFade ()
	{
		m_fading.PlayFade();
	}
	
	public void ReverseFade ()
	{
		m_fading.ReverseFade();
	}
	
	/// <summary>
	/// Adds a copy of the prefab as a child of the clue panel through NGUITools, then starts its
	/// animation with the icon's local position. The prefab must carry a ClueAnim component, or the
	/// GetComponent call yields nothing to launch.
	/// </summary>
	public void LaunchClueAnimation (GameObject toInstantiate)
	{
		GameObject obj = NGUITools.AddChild (m_panelClueAnim, toInstantiate);
		obj.GetComponent <ClueAnim>().LaunchAnim(m_trsIcon.localPosition);	
	}
	
	public void LaunchDialog (string dialogID, DialogLauncher dialogLauncher)
	{
		m_dialog.SetCurrentDialogLauncher(dialogLauncher);
		m_dialog.LaunchDialog(dialogID);
	}
	
	public void LaunchMonolog (string dialogID, float delay, bool end)
	{
		m_monolog.Display(dialogID, delay, end);
	}
	
	public void HideMonolog ()
	{
		m_monolog.Hide();
	}
}
