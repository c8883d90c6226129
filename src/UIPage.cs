/*
 * Reveals a page's entries in order. m_currentContent is the index of the last visible entry, -1
 * for none, and m_full marks that the last entry is shown. Init applies a stored index, and
 * AddNextContent reveals one more entry and shows its IconNew marker. DesactiveNotifications
 * clears those markers and also runs when the page is disabled.
 */
using UnityEngine;

public class UIPage : MonoBehaviour {

	public GameObject[] m_content;

	public int m_currentContent;

	public bool m_full;

	// Use this for initialization
	void Start () {
		

	}

	void OnDisable() {
		DesactiveNotifications();
	}

	public void ActiveAllContent() {
		for (int i=0; i< m_content.Length;i++) {
			m_content[i].SetActive(true);
		}
		m_currentContent = m_content.Length-1;
		m_full = true;
	}

	public void Init() {
		if (m_currentContent > -1) {
			for (int i=0; i< m_content.Length;i++) {
				// E.g. with five entries and index 2, entries 0 to 2 are shown and entries 3 and 4
				// are hidden.
				if(i<=m_currentContent){
					m_content[i].SetActive(true);
				}else{
					m_content[i].SetActive(false);
				}
			}
			if(m_currentContent == m_content.Length -1){
				m_full=true;
			}
		}
	}

	public void AddNextContent() {
		// A full page ignores further calls, so the index never passes the last entry.
		if (!m_full) {
			m_currentContent++;
			Debug.Log("Page " + name + " current content  = " + m_currentContent);
			m_content[m_currentContent].SetActive(true);
			m_content[m_currentContent].transform.FindChild("IconNew").gameObject.SetActive(true);
			if(m_currentContent == m_content.Length -1){
				m_full=true;
			}
		}
	}
	
	public void DesactiveNotifications() {
		int limitInd;
		if (m_full) {
			limitInd = m_content.Length-1;
		} else {
			limitInd = m_currentContent;
		}
		for (int i=0; i<=	Mathf.Min(limitInd,m_content.Length-1);i++) {
			m_content[i].transform.FindChild("IconNew").gameObject.SetActive(false);
		}	
	}

}
