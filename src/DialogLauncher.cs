/*
 * Starts a dialog through UIManager and passes itself along, so that EndDialog can apply what
 * follows. EndDialog toggles the m_toActive and m_toDesactive lists and moves the object to
 * m_endPosition, or hides the whole object if there is none. It also resets the player's view and,
 * for a first meeting, adds a cartel entry to the investigation book.
 */
using UnityEngine;

public class DialogLauncher : InteractiveObject
{
    public string m_dialogID;
    public Transform m_endPosition;
    public bool m_firstMeeting;
        
    public void LaunchDialog() {
        if (m_player.CanControl()) {
            m_player.ReleaseObject();            
            UIManager.s_instance.LaunchDialog(m_dialogID, this);
            // Clearing the flag makes the base Update hide the interaction icons from now on.
            m_isActive = false;
        }
    }

    public void EndDialog() {
        foreach (GameObject go in m_toActive)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in m_toDesactive)
        {
            go.SetActive(false);
        }

        if (m_endPosition != null)
        {
            transform.transform.position = m_endPosition.position;
            transform.transform.rotation = m_endPosition.rotation;
        }
        else 
        {
            gameObject.SetActive(false);
        }
        m_player.ResetFieldOfView();
        if (m_firstMeeting) {
            UIInvestigationBook.s_instance.AddCartelContent();
        }
    }

    private void Awake() {
        base.Awake();
    }

    private void Start() {
        base.Start();
    }

    private void Update() {
        base.Update();
    }

    public override void Reinit() {
        m_isActive = true;
        foreach (GameObject go in m_toActive)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in m_toDesactive)
        {
            go.SetActive(true);
        }
    }

    public override void Desactive() {
        // Reactivates the object first, since EndDialog hides it when there is no end position;
        // unlike EndDialog, this leaves m_toActive, the player's view and the book untouched.
        gameObject.SetActive(true);
        m_isActive = false;

        foreach (GameObject go in m_toDesactive)
        {
            go.SetActive(false);
        }

        if (m_endPosition != null) {
            transform.transform.position = m_endPosition.position;
            transform.transform.rotation = m_endPosition.rotation;
        }
    }

}
