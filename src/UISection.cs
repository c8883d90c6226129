/*
 * Pages through one notebook tab. m_lastPage is the highest unlocked page, -1 for none, and
 * m_indPage is the page on screen. Init rebuilds the pages from m_lastPage: every earlier page is
 * full and the last follows its own content index. Init also sets the buttons and the page label.
 * ActiveNewContent unlocks entries, starting a new page once the current one is full. PreviousPage
 * and NextPage move within pages 0 to m_lastPage.
 */
using UnityEngine;

public class UISection : MonoBehaviour {

	public GameObject[] m_pages;

	public GameObject m_previousButton;

	public GameObject m_nextButton;

	public GameObject m_iconNew;

	public UILabel m_labelPage;

	public int m_lastPage;

	public bool m_goToLastPage = true;

	private UIPage m_currentPage;

	private int m_indPage = 0;

	/// <summary>
	/// Showing the tab hides its new-content icon.
	/// </summary>
	void OnEnable(){
		m_iconNew.SetActive(false);
	}

	public void Init(){
		if (m_lastPage > -1) {
			// m_currentPage is the last unlocked page, the one ActiveNewContent adds to.
			m_currentPage = m_pages[m_lastPage].GetComponent<UIPage>();
			for(int i=0;i<m_pages.Length;i++) {
				if(i<m_lastPage){
					m_pages[i].GetComponent<UIPage>().ActiveAllContent();
				}else {
					m_pages[i].GetComponent<UIPage>().Init();
				}
				
				if(i!=m_indPage){
					m_pages[i].SetActive(false);
				}else{
					m_pages[i].SetActive(true);
				}
				
				if(GameState.s_recovery){
					m_pages[i].GetComponent<UIPage>().DesactiveNotifications();
				}
			}
			
			if (m_indPage>0) {
				m_previousButton.SetActive(true);
			}
			if (m_indPage < m_lastPage) {
				m_nextButton.SetActive(true);
			}
			// Shown page over unlocked pages, e.g. m_indPage 0 with m_lastPage 2 reads 1/3.
			m_labelPage.text= (m_indPage+1) + "/" + (m_lastPage +1);
		}
		
		if(GameState.s_recovery){
			m_iconNew.SetActive(false);
		}
		
	}

	public void SaveContent() {
		
	}
	
	public void PreviousPage() {
		if(m_indPage>0){
			m_pages[m_indPage].SetActive(false);
			m_indPage--;
			m_pages[m_indPage].SetActive(true);
			m_nextButton.SetActive(true);
			
			if(m_indPage ==0) {
				m_previousButton.SetActive(false);
			}
			m_labelPage.text= (m_indPage+1) + "/" + (m_lastPage +1);
		}
	}
	
	public void NextPage() {
		if(m_indPage<m_lastPage){
			m_pages[m_indPage].SetActive(false);
			m_indPage++;
			m_pages[m_indPage].SetActive(true);
			m_previousButton.SetActive(true);
			if(m_indPage ==m_lastPage) {
				m_nextButton.SetActive(false);
			}
			m_labelPage.text= (m_indPage+1) + "/" + (m_lastPage +1);
		}
	}

	/// <summary>
	/// Fills the current page first. Only when it is full, or none is unlocked yet, and a page
	/// remains, does the next page unlock with its first entry. When every page is full nothing
	/// happens.
	/// </summary>
	public void ActiveNewContent() {
		Debug.Log ("Active new content " + name);
		if(m_currentPage != null && !m_currentPage.m_full){
			Debug.Log ("Active another text " + name);
			m_iconNew.SetActive(true);
			m_currentPage.AddNextContent();
		}else if(m_lastPage < m_pages.Length-1){
			// Coming from -1 there is no earlier page, so the next button stays hidden for the
			// first unlock.
			m_nextButton.SetActive(m_lastPage > -1);
			m_lastPage++;
			Debug.Log ("Active new page " + name);
			m_iconNew.SetActive(true);
			m_currentPage =m_pages[m_lastPage].GetComponent<UIPage>();
			m_currentPage.AddNextContent();
			m_labelPage.text= (m_indPage+1) + "/" + (m_lastPage +1);
			if(m_goToLastPage){
				// NextPage moves a single page from m_indPage; after a first unlock both indices
				// are 0 and it does nothing.
				NextPage();
			}
		}
	}


}
