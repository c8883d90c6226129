/*
 * Drives a transport-allocation mini-game: an intro dialog, then play where plane, boat and truck
 * icons are dragged onto continents, and an exit once the summed benefit reaches 200000.
 * Continents report gains and losses through UpdateBenefit, which keeps the running total, formats
 * the label and triggers Exit. Drags are tracked through m_currentType and m_dragIcon: ActiveIcon
 * starts one, Update moves the icon with the mouse, and DesactiveIcon ends it through EndDrag.
 * While playing, Update also offers a timed help message when every continent holds a non-bad
 * transport but the target is not met.
 */
using UnityEngine;
using System.Collections;

public class ExpeditionGame : MonoBehaviour
{
	public static ExpeditionGame s_instance;

	public Transport m_plane;
	public Transport m_boat;
	public Transport m_truck;

	public Continent[] m_continents;

	public GameObject m_camScene;
	public GameObject m_game;
	public GameObject m_resetButton;

	public GameObject[] m_toActive;

	public TweenAlpha m_tweenDialog;
	public TweenAlpha m_fading;
	public TweenAlpha m_helpMsg;

	public UISprite m_icon;
	public UILabel m_labelGains;
	public UILabel m_juanDialog;

	public AudioSource m_audio;
	public string m_dialogID;
	public string m_helpID;

	public bool m_isStarted;

	private Camera m_camera;
	private eTransportType m_currentType;

	private bool m_dragIcon;

	private float m_zDepht = 0.5f;

	private bool m_helpDisplayed;
	private float m_helpDelay;
	private float m_helpTime;
	private int m_totalBenefit;

	private void Awake()
	{
		s_instance = this;
		m_camera = FindObjectOfType<UICamera>().transform.GetComponentInChildren<Camera>();
		m_icon.gameObject.SetActive(false);
		m_labelGains.text = m_totalBenefit + " $";
	}

	private void OnEnable()
	{
		if (!GameState.s_voiceSound)
		{
			m_audio.volume = 0.0f;
		}

		// Started by name so that PassIntro can stop it with StopCoroutine("Launch"), which only
		// stops coroutines started from a string.
		StartCoroutine("Launch");
	}

	private void Update()
	{
		if (m_dragIcon)
		{
			// The icon is placed m_zDepht (0.5) beyond the camera's near plane, so the screen
			// point converts to a world point just in front of the camera.
			Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_camera.nearClipPlane + m_zDepht);
			m_icon.transform.position = m_camera.ScreenToWorldPoint(mousePos);
		}

		if (m_isStarted)
		{
			if(m_helpDelay>0.0f)
			{
				m_helpDelay -= Time.deltaTime;
			}

			if(m_helpDisplayed)
			{
				m_helpTime -= Time.deltaTime;
				if(m_helpTime <=0.0f)
				{
					HideHelp();
				}
			}

			else if (BenefitOnAllContinents() && m_totalBenefit < 200000 && m_helpDelay <= 0.0f)
			{
				m_helpDelay = 30.0f;
				DisplayHelp();
			}
		}
	}

	void EndDrag()
	{
		// The drop target is whatever UICamera reports as hovered at release; anything not tagged
		// Continent sends the dragged transport back to its stock.
		GameObject hoveredObj = UICamera.hoveredObject;

		if (hoveredObj != null && hoveredObj.tag == "Continent")
		{
			Continent continent = hoveredObj.gameObject.GetComponent<Continent>();
			continent.AddTransport(m_currentType);
		}

		else
		{
			GetTransport(m_currentType).Increment();
		}
	}

	IEnumerator Launch()
	{
		ChapterManager.s_instance.ActiveControl(false);
		m_fading.PlayForward();

		yield return (new WaitForSeconds(1.0f));
		m_camScene.SetActive(true);
		UIManager.s_instance.HideInventory();
		m_fading.PlayReverse();

		yield return (new WaitForSeconds(1.5f));

		m_tweenDialog.PlayForward();

		// Only the first line of the dialog is shown and voiced, and its clip is loaded from
		// Resources by the dialog ID with the suffix _0.
		m_juanDialog.text = TextManager.s_instance.GetDialogByID(m_dialogID).DialogLines[0].Text;
		if(m_audio.isPlaying)
		{
			m_audio.Stop();
		}
		AudioClip clip = (AudioClip)Resources.Load("Sounds/Dialogs/" + m_dialogID + "_0",  typeof(AudioClip));
		m_audio.clip = clip;
		m_audio.PlayOneShot(clip);
	}

	IEnumerator Exit()
	{
		yield return (new WaitForSeconds(2.0f));
		m_fading.PlayForward();

		yield return (new WaitForSeconds(1.0f));
		m_game.SetActive(false);
		m_camScene.SetActive(false);
		for (int i = 0; i < m_toActive.Length; i++)
		{
			m_toActive[i].SetActive(true);
		}

		UIManager.s_instance.ShowInventory();

		m_fading.PlayReverse();

		yield return (new WaitForSeconds(1.0f));
		ChapterManager.s_instance.ActiveControl(true);

		gameObject.SetActive(false);
	}

	IEnumerator Transition()
	{
		if(m_audio.isPlaying)
		{
			m_audio.Stop();
		}
		m_tweenDialog.PlayReverse();
		m_fading.PlayForward();
		yield return (new WaitForSeconds(0.75f));
		// Continents ignore presses until m_isStarted becomes true here, after the fade has
		// covered the switch to the game.
		m_isStarted = true;
		m_game.SetActive(true);
		m_fading.PlayReverse();
	}

	private void DisplayHelp()
	{
		if (!m_helpDisplayed)
		{
			m_helpDisplayed = true;
			m_helpMsg.GetComponentInChildren<UILabel>().text = TextManager.s_instance.GetDialogByID(m_helpID).DialogLines[0].Text;
			m_helpMsg.PlayForward();
			if(m_audio.isPlaying)
			{
				m_audio.Stop();
			}
			AudioClip clip= (AudioClip)Resources.Load("Sounds/Dialogs/" + m_helpID + "_0",  typeof(AudioClip));
			if(clip != null)
			{
				// The message stays up for the voice clip's length plus 4 seconds, counted down in
				// Update.
				m_helpTime = clip.length + 4.0f;
				m_audio.clip = clip;
				m_audio.PlayOneShot(clip);
			}
		}
	}

	private void HideHelp()
	{
		if (m_helpDisplayed)
		{
			m_helpDisplayed = false;
			if(m_audio.isPlaying)
			{
				m_audio.Stop();
			}
			m_helpMsg.PlayReverse();
		}
	}

	private bool ContinentsFull()
	{
		for (int i = 0; i < m_continents.Length; i++)
		{
			if (!m_continents[i].ContainsTransport())
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// False if any continent is empty or holds a bad transport; medium transports still count.
	/// </summary>
	private bool BenefitOnAllContinents()
	{
		if (ContinentsFull())
		{
			for (int i = 0; i < m_continents.Length; i++)
			{
				if (m_continents[i].IsBadTransport())
				{
					return false;
				}
			}

			return true;
		}

		return false;
	}

	public void PassIntro()
	{
		StopCoroutine("Launch");
		StartCoroutine("Transition");
	}

	public Transport GetTransport(eTransportType type)
	{
		switch (type)
		{
		case eTransportType.None:
			return null;
		case eTransportType.Plane:
			return m_plane;
		case eTransportType.Boat:
			return m_boat;
		case eTransportType.Truck:
			return m_truck;
		default:
			return null;
		}
	}

	public void ActiveIcon(eTransportType type)
	{
		m_icon.gameObject.SetActive(true);
		m_icon.GetComponent<UISprite>().spriteName = GetPicto(type);
		m_currentType = type;
		m_dragIcon = true;
	}

	public void DesactiveIcon()
	{
		EndDrag();
		m_icon.gameObject.SetActive(false);
		m_currentType = eTransportType.None;
		m_dragIcon = false;
	}

	public string GetPicto(eTransportType type)
	{
		switch (type)
		{
		case eTransportType.None:
			return string.Empty;
		case eTransportType.Plane:
			return "ui_minijeu_map_transport_avion";
		case eTransportType.Boat:
			return "ui_minijeu_map_transport_bateau";
		case eTransportType.Truck:
			return "ui_minijeu_map_transport_camion";
		default:
			return string.Empty;
		}
	}

	public int GetGainByType(eTransportType type)
	{
		Transport t = GetTransport(type);
		if (t != null)
			return t.m_benefit;
		return 0;
	}

	public void UpdateBenefit(int amount)
	{
		m_totalBenefit += amount;
		// Formats thousands with a space: a total of 12045 splits into 12 and 45, padded to 045,
		// so the label reads 12 045 $. Any total of 1000 or less, negative included, shows 0 $.
		if(m_totalBenefit> 1000)
		{
			int milliers = m_totalBenefit/1000;
			int centaines = m_totalBenefit%1000;
			string centainesString=string.Empty;
			if(centaines <10)
			{
				centainesString = "00" + centaines;
			}
			else if(centaines <100)
			{
				centainesString = "0" + centaines;
			}
			else 
			{
				centainesString = string.Empty + centaines;
			}
			m_labelGains.text = milliers + " " + centainesString + " $";
		}
		else m_labelGains.text = "0 $";
		// m_isStarted is cleared first, so during Exit Update offers no help and Reset does
		// nothing.
		if (m_totalBenefit >= 200000)
		{
			m_isStarted = false;
			m_resetButton.SetActive(false);
			HideHelp();
			StartCoroutine("Exit");
		}
	}

	public void Reset()
	{
		// Ignored outside play, so it cannot undo a finished game while Exit runs.
		if (m_isStarted)
		{
			m_plane.Reset();
			m_boat.Reset();
			m_truck.Reset();

			foreach (Continent continent in m_continents)
			{
				continent.Reset();
			}

			m_totalBenefit = 0;
			m_labelGains.text = m_totalBenefit + " $";
		}
	}
}
