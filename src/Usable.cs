/*
 * A pickup the player can carry. If the player can be controlled and holds nothing, TakeObject
 * swaps the m_toActive and m_toDesactive objects and gives m_objectPrefab to the player. It then
 * plays the sound, shows the optional commentary and hides its own GameObject. If the player
 * already holds something, it shows the CantTake monolog. Reinit shows the pickup again.
 */
using UnityEngine;
using System.Collections;

public class Usable : InteractiveObject {

	public GameObject m_objectPrefab;
	public string m_commentary = string.Empty;

	private const float c_zPos = 0.5f;
	private Camera m_mainCamera;
	public Ellipse m_ellipse;
	//--------------------------------
	// START AWAKE UPDATE ONTRIGGER
	//--------------------------------
	private void Awake()
	{
		base.Awake ();

	}

	// Use this for initialization
	private void Start () 
	{
		base.Start ();
		// This needs an active object tagged MainCamera when Start runs, or GetComponent is called
		// on null.
		m_mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
	}

	private void Update()
	{
		base.Update ();

	}

	//--------------------------------
	// PLAYER INTERACTION
	//--------------------------------

	public void TakeObject()
	{
		if(m_player.CanControl())
		{
			// Only one usable object can be held at a time.
			if(m_player.GetUsableObject() == null)
			{
				m_player.ResetAnimator();
				m_isActive = false;

				foreach(GameObject p_go in m_toActive)
				{
					p_go.SetActive(true);
				}
				foreach(GameObject p_go in m_toDesactive)
				{
					p_go.SetActive(false);
				}
				m_player.AddUsableObject(m_objectPrefab);
				if(m_soundName != string.Empty)
				{
					SoundsManager.s_instance.PlayInteractionSound(m_soundName);
				}
				// The commentary is passed as a monolog key with 0 and false, like CantTake below.
				if(m_commentary != string.Empty)
				{
					UIManager.s_instance.LaunchMonolog(m_commentary,0,false);
				}
				// Hiding the GameObject also stops its Update. Reinit sets it active again.
				this.gameObject.SetActive(false);
			}
			else
			{
				UIManager.s_instance.LaunchMonolog("CantTake",0,false);
			}
		}
	}

	//--------------------------------
	// PUBLIC METHODS
	//--------------------------------

	public override void Reinit ()
	{
		m_isActive = true;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Unlike Reinit, this leaves the GameObject visible.
	/// </summary>
	public override void Desactive ()
	{
		m_isActive = false;
	}

	public void DisplayTuto()
	{

	}


	//--------------------------------
	// PRIVATE METHODS
	//--------------------------------

	private IEnumerator Grab()
	{	
		yield return new WaitForSeconds(1f);
	}
}
