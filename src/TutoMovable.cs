/*
 * Walks the player through a three-step grab, move and release tutorial, showing one instruction
 * at a time. Step flags mark the current instruction, and displayed flags keep each one from being
 * shown twice. Hiding the first or second instruction advances to the next step and shows it at
 * once. ReleaseBox resets everything if the release step has not been reached; otherwise it
 * finishes the tutorial and deactivates this object.
 */
using UnityEngine;

public class TutoMovable : MonoBehaviour
{
    public GameObject m_arrow;
    public GameObject m_move;
	public GameObject m_trigger;
    public UILabel m_topLabel;
    public Transform m_startPos;
    public Transform m_endPos;

    private Vector3 m_startLerp;
    private Vector3 m_endLerp;
    private float m_timer = 0;

    private bool m_firstStep = true;
	private bool m_secondStep = false;
    private bool m_thirdStep = false;

    private bool m_firstDisplayed = false;
	private bool m_secondDisplayed = false;
	private bool m_thirdDisplayed = false;

    void Update() {
        m_timer += Time.deltaTime;
        // The arrow slides from start to end over two seconds, then the timer wraps and the arrow
        // jumps back; at 1.9 seconds the factor is 0.95.
        m_arrow.transform.position = Vector3.Lerp (m_startLerp, m_endLerp, m_timer * 0.5f );
        if (m_timer >= 2)
        {
            m_timer = 0;
        }
    }

    private void Reset()
    {
		m_firstStep = true;
		m_secondStep = false;
		m_thirdStep = false;
		m_firstDisplayed = false ;
		m_secondDisplayed = false ;
		m_thirdDisplayed = false ;

		m_arrow.SetActive (false);
		m_move.SetActive (false);
		m_trigger.SetActive (false);

        m_topLabel.gameObject.SetActive(false);
    }


    public void ReleaseBox()
    {
        if (!m_thirdStep)
		{
			Reset ();
		}
        else
		{
			HideThirdInstruction ();
		}
    }

    public void HideText()
    {
		m_topLabel.gameObject.SetActive (false);
		// Only the first displayed flag is cleared, so the first instruction can be shown again
		// while the tutorial is still on the first step.
		m_firstDisplayed = false;
    }

    public void DisplayFirstInstruction()
    {
		
        if (m_firstStep && !m_firstDisplayed)
        {
            Debug.Log("Display first instruction");
            m_firstDisplayed = true ;
            m_topLabel.gameObject.SetActive(true);
            m_topLabel.text = "TOUCHEZ L'ICÔNE POUR ATTRAPER" ;
        }
    }

    public void DisplaySecondInstruction()
    {
        if (m_secondStep && !m_secondDisplayed)
        {
            Debug.Log("Display second instruction");
            m_secondDisplayed = true;
            m_topLabel.gameObject.SetActive(false);
            m_move.SetActive(true);
			m_startLerp = m_startPos.position;
			m_endLerp = m_endPos.position;
			m_arrow.transform.position = m_startLerp;
			m_arrow.SetActive (true);
			m_trigger.SetActive (true);
        }
    }

	public void DisplayThirdInstruction()
	{
		if (m_thirdStep && !m_thirdDisplayed)
		{
			Debug.Log("Display third instruction");
			m_thirdDisplayed = true;
			m_topLabel.gameObject.SetActive(true);
			m_topLabel.text = "TOUCHEZ L'ICÔNE POUR LÂCHER" ;
		}
	}

		
	public void HideFirstInstruction()
	{
		if (m_firstDisplayed)
		{
			m_firstDisplayed = false;
			// Advancing requires the first instruction to be on screen, so calling this after
			// HideText does nothing.
			m_firstStep = false;
			m_secondStep = true;
			m_topLabel.gameObject.SetActive(false);
			DisplaySecondInstruction ();
		}
		
	}

	public void HideSecondInstruction() {

		if (m_secondDisplayed)
		{
			m_secondDisplayed = false;
			m_secondStep = false;
			m_thirdStep = true;
			m_move.SetActive(false);
			m_arrow.SetActive (false);
			m_trigger.SetActive (false);
			DisplayThirdInstruction ();
		}
	}



    public void HideThirdInstruction()
    {
		m_thirdDisplayed = false;
		m_topLabel.gameObject.SetActive (false);
		m_topLabel.parent.gameObject.SetActive (false);
		m_thirdStep = false;
		gameObject.SetActive (false);
    }
		
}
