/*
 * Runs a claw mini-game: ButtonControl presses steer the claw within bounds taken from two marker
 * transforms, and fixing both GasPipes stops the gas cloud and fades back out. Launch and Exit
 * each wait 0.75 seconds for the fade to cover the screen before swapping the camera and buttons.
 * Update reads m_moveVector and m_isMoving, which Move and StopMoving set, and stops moving the
 * claw once m_isEnded is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GasGame : MonoBehaviour 
{
	public static GasGame s_instance;
	public GameObject m_3DCamera;
	public GameObject m_buttons;
	public ParticleSystem m_GasCloud;
	public GasPipe m_bigPipe;
	public GasPipe m_smallPipe;
	public Transform m_pinceTrs;
	public Transform m_topLeftTrs;
	public Transform m_bottomRightTrs;
	public Transform m_diode;
	public TweenAlpha m_fading;
	public ActionObject m_gameLauncher;
	private float m_topLimit;
	private float m_bottomLimit;
	private float m_rightLimit;
	private float m_leftLimit;
	private bool m_isMoving;
	private bool m_isEnded;
	private Vector2 m_moveVector;

	void Awake()
	{
		s_instance = this;
		// Bounds are read once here, so moving the marker transforms later has no effect on them.
		m_topLimit = m_topLeftTrs.position.y;
		m_bottomLimit = m_bottomRightTrs.position.y;
		m_rightLimit = m_bottomRightTrs.position.x;
		m_leftLimit = m_topLeftTrs.position.x;
	}

	void OnEnable()
	{
		StartCoroutine("Launch");
		m_moveVector = Vector2.zero;
	}

	void Update()
	{
		if (!m_isEnded)
		{
			if (m_isMoving)
			{
				// Bounds are tested on world x and y, while Translate moves along the claw's local
				// x and z at 1.2 units per second; at 60 fps one frame steps about 0.02.
				if (m_moveVector.x < 0)
				{
					if (m_pinceTrs.position.x > m_leftLimit)
					{
						m_pinceTrs.Translate(new Vector3(Time.deltaTime * 1.2f,0,0));
					}
				}

				if (m_moveVector.x > 0)
				{
					if (m_pinceTrs.position.x < m_rightLimit)
					{
						m_pinceTrs.Translate(new Vector3(-Time.deltaTime * 1.2f,0,0));
					}
				}

				if (m_moveVector.y < 0)
				{
					if (m_pinceTrs.position.y < m_topLimit)
					{
						m_pinceTrs.Translate(new Vector3(0,0,Time.deltaTime * 1.2f));
					}
				}

				if (m_moveVector.y > 0)
				{
					if (m_pinceTrs.position.y > m_bottomLimit)
					{
						m_pinceTrs.Translate(new Vector3(0,0,-Time.deltaTime * 1.2f));
					}
				}
			}
		}
	}

	private IEnumerator Launch()
	{
		ChapterManager.s_instance.ActiveControl(false);
		m_fading.PlayForward();
		yield return new WaitForSeconds(0.75f);
		m_3DCamera.SetActive(true);
		m_buttons.SetActive(true);
		UIManager.s_instance.HideInventory();
		m_fading.PlayReverse();
	}

	private IEnumerator Exit()
	{
		m_fading.PlayForward();
		yield return new WaitForSeconds(0.75f);
		m_3DCamera.SetActive(false);
		m_buttons.SetActive(false);
		m_fading.PlayReverse();
		yield return new WaitForSeconds(0.75f);
		UIManager.s_instance.ShowInventory();
		ChapterManager.s_instance.ActiveControl(true);
		// Deactivation comes last so the inventory and control are restored first; OnEnable starts
		// Launch again on the next activation.
		gameObject.SetActive(false);
	}

	public void Move(int xAxis, int yAxis)
	{
		m_isMoving = true;
		m_moveVector = new Vector2(xAxis, yAxis);
	}

	public void StopMoving()
	{
		m_isMoving = false;
	}

	public IEnumerator EndGame()
	{
		m_GasCloud.Stop();
		m_GasCloud.GetComponent<Collider>().enabled = false;
		m_diode.Rotate(0,180,0);
		m_gameLauncher.Desactive();
		yield return new WaitForSeconds(1f);
		// Claw input is frozen one second after the last fix, and the exit starts two seconds
		// after that.
		m_isEnded = true;
		yield return new WaitForSeconds(2f);
		StartCoroutine("Exit");
	}

	public void Quit()
	{
		// Quitting only works while a pipe is still leaking; once both are fixed EndGame handles
		// the exit.
		if (!m_bigPipe.IsFixed() || !m_smallPipe.IsFixed())
		{
			StartCoroutine("Exit");
		}
	}

	public void FixBigPipe()
	{
		m_bigPipe.Fix();
		if (m_bigPipe.IsFixed() && m_smallPipe.IsFixed())
		{
			StartCoroutine("EndGame");
		}
	}

	public void FixSmallPipe()
	{
		m_smallPipe.Fix();
		if (m_bigPipe.IsFixed() && m_smallPipe.IsFixed())
		{
			StartCoroutine("EndGame");
		}
	}
}
