/*
 * Drives the investigation notebook: four UISection tabs whose progress is restored from GameState
 * on a recovered session and written back by SaveContent. Progress per tab is two numbers, the
 * highest unlocked page and the content index on that page. Awake publishes the static instance
 * and may show the open button. It restores those numbers, calls Init on every section and opens
 * the places tab. The Add methods unlock one more entry in a tab. Open and Close toggle the
 * content panel and switch ChapterManager control off and back on.
 */
using UnityEngine;

public class UIInvestigationBook : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; other code reaches the notebook through this field.
	/// </summary>
	public static UIInvestigationBook s_instance;

	public UISection m_sectionCartel;

	public UISection m_sectionLieux;

	public UISection m_sectionIndices;

	public UISection m_sectionInfos;

	public GameObject m_inventoryContent;

	public GameObject m_button;

	public GameObject m_newIcon;
	
	public GameObject m_pauseButton;

	private int m_currentPage;

	/// <summary>
	/// Tracks whether the content panel is shown, so Open and Close act only when the state
	/// changes.
	/// </summary>
	private bool m_isOpen;

	// Use this for initialization
	void Awake () {
		s_instance = this;
		// The button appears only when a chapter manager exists and GameState.s_currentPuzzle is
		// above 0.
		if (ChapterManager.s_instance && GameState.s_currentPuzzle>0) {
				m_button.SetActive(true);
		}

		// Restoration has to happen before the Init calls below, because Init reads m_lastPage and
		// each page's m_currentContent to decide what to show.
		if (GameState.s_recovery) {
			m_sectionCartel.m_lastPage = GameState.s_cartelLastPage;
			m_sectionLieux.m_lastPage = GameState.s_placeLastPage;
			m_sectionIndices.m_lastPage = GameState.s_cluesLastPage;
			m_sectionInfos.m_lastPage = GameState.s_infoLastPage;
			// A last page of -1 means nothing is unlocked in that section. Mathf.Max turns it into
			// index 0, so the stored content lands on page 0 instead of indexing -1.
			m_sectionCartel.m_pages[Mathf.Max(0, m_sectionCartel.m_lastPage)].GetComponent<UIPage>().m_currentContent =GameState.s_cartelCurrentContent;
			m_sectionLieux.m_pages[Mathf.Max(0, m_sectionLieux.m_lastPage)].GetComponent<UIPage>().m_currentContent =GameState.s_placeCurrentContent;
			m_sectionIndices.m_pages[Mathf.Max(0, m_sectionIndices.m_lastPage)].GetComponent<UIPage>().m_currentContent =GameState.s_cluesCurrentContent;
			m_sectionInfos.m_pages[Mathf.Max(0, m_sectionInfos.m_lastPage)].GetComponent<UIPage>().m_currentContent =GameState.s_infoCurrentContent;
		}
		m_sectionCartel.Init();
		m_sectionInfos.Init();
		m_sectionLieux.Init();
		m_sectionIndices.Init();
		// Each session starts on the places tab, with the other three sections deactivated.
		OpenSectionLieux();
	}

	/// <summary>
	/// Copies the live page and content indices into GameState, then merges them tab by tab into
	/// PlayerPrefs so a stored page never moves back to an earlier one.
	/// </summary>
	public void SaveContent() {
		GameState.s_cartelLastPage = m_sectionCartel.m_lastPage;
		GameState.s_placeLastPage = m_sectionLieux.m_lastPage;
		GameState.s_cluesLastPage = m_sectionIndices.m_lastPage;
		GameState.s_infoLastPage = m_sectionInfos.m_lastPage ;

		// Same clamp as in Awake: a section with no unlocked page reports page 0's content index.
		GameState.s_cartelCurrentContent = m_sectionCartel.m_pages[Mathf.Max(0, m_sectionCartel.m_lastPage)].GetComponent<UIPage>().m_currentContent  ;
		GameState.s_placeCurrentContent = m_sectionLieux.m_pages[Mathf.Max(0, m_sectionLieux.m_lastPage)].GetComponent<UIPage>().m_currentContent   ;
		GameState.s_cluesCurrentContent = m_sectionIndices.m_pages[Mathf.Max(0, m_sectionIndices.m_lastPage)].GetComponent<UIPage>().m_currentContent ;
		GameState.s_infoCurrentContent = m_sectionInfos.m_pages[Mathf.Max(0, m_sectionInfos.m_lastPage)].GetComponent<UIPage>().m_currentContent    ;
		
		// The Allowed key is set to 1 on every save.
		PlayerPrefs.SetInt("Allowed", 1);

		// Merge rule: keep the higher page. If this session reached a later page than the stored
		// one, its content index replaces the stored one. On the same page the higher content
		// index is kept; an earlier page leaves the stored one. Example: stored page 2, content 3,
		// and session page 3, content 0, give page 3, content 0. Stored page 3, content 1, and
		// session page 3, content 2, give page 3, content 2.
		if (PlayerPrefs.HasKey(GameState.s_cartelPageName)) {
			int page = Mathf.Max(GameState.s_cartelLastPage, PlayerPrefs.GetInt(GameState.s_cartelPageName));
		
			if(GameState.s_cartelLastPage  > PlayerPrefs.GetInt(GameState.s_cartelPageName)){
				PlayerPrefs.SetInt(GameState.s_cartelContentName, GameState.s_cartelCurrentContent);
			}else if(GameState.s_cartelLastPage == PlayerPrefs.GetInt(GameState.s_cartelPageName)){
				int content = Mathf.Max(GameState.s_cartelCurrentContent,PlayerPrefs.GetInt(GameState.s_cartelContentName));
				PlayerPrefs.SetInt(GameState.s_cartelContentName,content);
			}
			
			PlayerPrefs.SetInt(GameState.s_cartelPageName,page);
			
		} else {
			// First save for this tab, so the session values are stored as they are.
			PlayerPrefs.SetInt(GameState.s_cartelPageName, GameState.s_cartelLastPage);
			PlayerPrefs.SetInt(GameState.s_cartelContentName, GameState.s_cartelCurrentContent);
		}
		
		// The places, clues and info tabs use the same merge as the cartel tab, each with its own
		// page and content keys.
		if (PlayerPrefs.HasKey(GameState.s_placePageName)) {
			int page = Mathf.Max(GameState.s_placeLastPage, PlayerPrefs.GetInt(GameState.s_placePageName));
			if(GameState.s_placeLastPage > PlayerPrefs.GetInt(GameState.s_placePageName)){
				PlayerPrefs.SetInt(GameState.s_placeContentName, GameState.s_placeCurrentContent);
			}else if(GameState.s_placeLastPage == PlayerPrefs.GetInt(GameState.s_placePageName)){
				int content = Mathf.Max(GameState.s_placeCurrentContent,PlayerPrefs.GetInt(GameState.s_placeContentName));
				PlayerPrefs.SetInt(GameState.s_placeContentName, content);
			}
			PlayerPrefs.SetInt(GameState.s_placePageName,page);
		} else {
			PlayerPrefs.SetInt(GameState.s_placePageName, GameState.s_placeLastPage);
			PlayerPrefs.SetInt(GameState.s_placeContentName, GameState.s_placeCurrentContent);
		}
		if (PlayerPrefs.HasKey(GameState.s_cluesPageName)) {
			int page = Mathf.Max(GameState.s_cluesLastPage, PlayerPrefs.GetInt(GameState.s_cluesPageName));
			if(GameState.s_cluesLastPage  > PlayerPrefs.GetInt(GameState.s_cluesPageName)){
				PlayerPrefs.SetInt(GameState.s_cluesContentName, GameState.s_cluesCurrentContent);
			}else if(GameState.s_cluesLastPage == PlayerPrefs.GetInt(GameState.s_cluesPageName)){
				int content = Mathf.Max(GameState.s_cluesCurrentContent,PlayerPrefs.GetInt(GameState.s_cluesContentName));
				PlayerPrefs.SetInt(GameState.s_cluesContentName,content);
			}
			PlayerPrefs.SetInt(GameState.s_cluesPageName,page);
		} else {
			PlayerPrefs.SetInt(GameState.s_cluesPageName, GameState.s_cluesLastPage);
			PlayerPrefs.SetInt(GameState.s_cluesContentName, GameState.s_cluesCurrentContent);
		}
		if (PlayerPrefs.HasKey(GameState.s_infoPageName)) {
			int page = Mathf.Max(GameState.s_infoLastPage, PlayerPrefs.GetInt(GameState.s_infoPageName));
			if(GameState.s_infoLastPage  > PlayerPrefs.GetInt(GameState.s_infoPageName)){
				PlayerPrefs.SetInt(GameState.s_infoContentName, GameState.s_infoCurrentContent);
			}else if(GameState.s_infoLastPage == PlayerPrefs.GetInt(GameState.s_infoPageName)){
				int content = Mathf.Max(GameState.s_infoCurrentContent,PlayerPrefs.GetInt(GameState.s_infoContentName));
				PlayerPrefs.SetInt(GameState.s_infoContentName,content);
			}
			PlayerPrefs.SetInt(GameState.s_infoPageName,page);
		} else {
			PlayerPrefs.SetInt(GameState.s_infoPageName, GameState.s_infoLastPage);
			PlayerPrefs.SetInt(GameState.s_infoContentName, GameState.s_infoCurrentContent);
		}
	}

	public void HideInventory(){
		// Only the panel alpha changes, so the notebook object stays active and its sections keep
		// their state.
		GetComponent<UIPanel>().alpha = 0;
		m_pauseButton.SetActive(false);
	}

	public void ShowInventory(){
		GetComponent<UIPanel>().alpha = 1;
		m_pauseButton.SetActive(true);
	}

	/// <summary>
	/// Shows the open button and the new-content icon together.
	/// </summary>
	public void ActiveInventory() {
		m_button.SetActive(true);
		ActiveNotification();
	}

	public void ActiveNotification(){
		m_newIcon.SetActive(true);
	}

	/// <summary>
	/// Each Open method deactivates the other three sections before activating its own, so exactly
	/// one tab is visible.
	/// </summary>
	public void OpenSectionCartel() {
		m_sectionLieux.gameObject.SetActive(false);
		m_sectionIndices.gameObject.SetActive(false);
		m_sectionInfos.gameObject.SetActive(false);
		m_sectionCartel.gameObject.SetActive(true);

	}

	public void OpenSectionLieux() {
		m_sectionCartel.gameObject.SetActive(false);
		m_sectionIndices.gameObject.SetActive(false);
		m_sectionInfos.gameObject.SetActive(false);
		m_sectionLieux.gameObject.SetActive(true);
	}

	public void OpenSectionIndices() {
		m_sectionLieux.gameObject.SetActive(false);
		m_sectionInfos.gameObject.SetActive(false);
		m_sectionCartel.gameObject.SetActive(false);
		m_sectionIndices.gameObject.SetActive(true);
	}


	public void OpenSectionInfos() {
		m_sectionLieux.gameObject.SetActive(false);
		m_sectionIndices.gameObject.SetActive(false);
		m_sectionCartel.gameObject.SetActive(false);
		m_sectionInfos.gameObject.SetActive(true);
	}

	public void AddCartelContent() {
		m_sectionCartel.ActiveNewContent();
		ActiveNotification();
	}

	/// <summary>
	/// Unlike the other three Add methods, this one does not show the notification icon.
	/// </summary>
	public void AddLieuxContent() {
		m_sectionLieux.ActiveNewContent();
	}

	public void AddIndicesContent() {
		m_sectionIndices.ActiveNewContent();
		ActiveNotification();
	}

	public void AddInfosContent() {
		m_sectionInfos.ActiveNewContent();
		ActiveNotification();
	}

	/// <summary>
	/// Single public entry point; Open and Close are private and each ignore a call that would not
	/// change m_isOpen.
	/// </summary>
	public void OpenClose() {
		if(m_isOpen){
			Close();
		}else{
			Open();
		}
	}

	private void Open() {
		if(!m_isOpen){
			m_isOpen = true;
			// Calls ChapterManager.ActiveControl(false) here; Close calls ActiveControl(true).
			ChapterManager.s_instance.ActiveControl(false);
			m_inventoryContent.SetActive(true);
			// Opening clears the notification icon and reports a screen hit to analytics.
			m_newIcon.SetActive(false);
			AnalyticsEvents.OnScreenHit("Blake-Carnet");
		}
	}

	private void Close() {
		if(m_isOpen){
			m_isOpen = false;
			m_inventoryContent.SetActive(false);
			ChapterManager.s_instance.ActiveControl(true);
		}
	}
}
