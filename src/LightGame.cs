/*
 * Runs a light-mixing puzzle: three public toggles switch red, green and blue flags, each showing
 * its indicator object, and every change recomputes one Light's colour and the board's rotation.
 * Launch and Exit wait 0.75 seconds behind the fade to swap the camera, button panel and
 * inventory, and Exit deactivates the object so OnEnable starts Launch again next time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightGame : MonoBehaviour 
{
	public static LightGame s_instance;
	public GameObject m_camera;
	public GameObject m_panelButtons;
	public GameObject m_redLight;
	public GameObject m_blueLight;
	public GameObject m_greenLight;
	public Transform m_board;
	public TweenAlpha m_fading;
	public Light m_light;
	private bool m_red;
	private bool m_green;
	private bool m_blue;
	private string m_redName = "ui_img_interupteur_rouge";
	private string m_blueName = "ui_img_interupteur_bleu";
	private string m_greenName = "ui_img_interupteur_vert";

	void Awake()
	{
		s_instance = this;
	}

	void OnEnable()
	{
		StartCoroutine("Launch");
	}

	private IEnumerator Launch()
	{
		ChapterManager.s_instance.ActiveControl(false);
		m_fading.PlayForward();
		yield return new WaitForSeconds(0.75f);
		UIManager.s_instance.HideInventory();
		m_panelButtons.SetActive(true);
		m_camera.SetActive(true);
		m_fading.PlayReverse();
	}

	private IEnumerator Exit()
	{
		m_fading.PlayForward();
		yield return new WaitForSeconds(0.75f);
		m_panelButtons.SetActive(false);
		m_camera.SetActive(false);
		UIManager.s_instance.ShowInventory();
		m_fading.PlayReverse();
		yield return new WaitForSeconds(0.75f);
		// Control returns only after the fade-out finishes, and deactivation comes last because it
		// stops this coroutine.
		ChapterManager.s_instance.ActiveControl(true);
		gameObject.SetActive(false);
	}

	private void UpdateLight(){
		// With no colour on, the light object is hidden; otherwise the flags combine additively,
		// so red plus green gives (1,1,0) yellow.
		if(m_red || m_green || m_blue){
			m_light.gameObject.SetActive(true);
			// All three on gives white, tested first so the later branches only see one or two
			// colours.
			if(m_red && m_green && m_blue){
				m_light.color = new Color(1,1,1);
				m_board.transform.eulerAngles = new Vector3(-90,180,-90);
			}
			else if(m_red){
				if(!m_green && !m_blue){
					m_light.color = new Color(1,0,0);
					m_board.transform.eulerAngles = new Vector3(-90,180,-90);

				}
				else if(m_green){
					m_light.color = new Color(1,1,0);
					m_board.transform.eulerAngles = new Vector3(-90,180,-90);
				}
				else{
					// Red and blue without green gives magenta (1,0,1), the only combination that
					// sets the board's z angle to 90 instead of -90.
					m_light.color = new Color(1,0,1);
					m_board.transform.eulerAngles = new Vector3(-90,180,90);
				}
			}
			else if(m_green){
				if(!m_blue){
					m_light.color = new Color(0,1,0);
					m_board.transform.eulerAngles = new Vector3(-90,180,-90);
				}
				else{
					m_light.color = new Color(0,1,1);
					m_board.transform.eulerAngles = new Vector3(-90,180,-90);
				}
			}
			else{
				m_light.color = new Color(0,0,1);
				m_board.transform.eulerAngles = new Vector3(-90,180,-90);
			}


		}
		else{
			m_light.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each Add or Remove keeps flag, indicator and light in step by calling UpdateLight last.
	/// </summary>
	private void AddRed(){
		m_red = true;
		m_redLight.SetActive(true);
		UpdateLight();
	}

	private void RemoveRed(){
		m_red = false;
		m_redLight.SetActive(false);
		UpdateLight();
	}

	private void AddGreen(){
		m_green = true;
		m_greenLight.SetActive(true);
		UpdateLight();
	}

	private void RemoveGreen(){
		m_green = false;
		m_greenLight.SetActive(false);
		UpdateLight();
	}

	private void AddBlue(){
		m_blue = true;
		m_blueLight.SetActive(true);
		UpdateLight();
	}
	
	private void RemoveBlue(){
		m_blue = false;
		m_blueLight.SetActive(false);
		UpdateLight();
	}

	/// <summary>
	/// A second click undoes the first.
	/// </summary>
	public void ClicRed(){
		if(m_red){
			RemoveRed();
		}
		else{
			AddRed();
		}

	}

	public void ClicGreen(){
		if(m_green){
			RemoveGreen();
		}
		else{
			AddGreen();
		}
	}

	public void ClicBlue(){
		if(m_blue){
			RemoveBlue();
		}
		else{
			AddBlue();
		}
	}

	public void Quit()
	{
		StartCoroutine("Exit");
	}
}
