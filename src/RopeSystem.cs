/*
 * Runs a short cutscene that lowers a rope box. DownBox locks control, fades out, switches on
 * m_camera, starts the descent and fades back in. Update then moves m_ropeBox down each frame
 * until it reaches m_endPos. StopDown fades out, turns the camera off, plays the box animation,
 * hides its Hook child, shows m_endRope, fades in and returns control.
 */
using UnityEngine;
using System.Collections;

public class RopeSystem : MonoBehaviour {

	public Transform m_ropeBox;
	public Transform m_endPos;
	public GameObject m_camera;
	public GameObject m_endRope;

	private bool m_inProcess;

	//--------------------------------
	// START AWAKE UPDATE ONTRIGGER
	//--------------------------------

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_inProcess)
		{
			// Both heights are local, so the rope box and m_endPos are expected to share a parent
			// space.
			if(m_ropeBox.localPosition.y > m_endPos.localPosition.y)
			{
				// The step is 0.02 per frame and is not scaled by deltaTime. Going from y 3 to y 1
				// takes 100 frames whatever the frame rate, and the box can end up to one step
				// below the target.
				m_ropeBox.localPosition += Vector3.down * 0.02f;
			}
			else
			{
				// m_inProcess is cleared before the coroutine starts, so StopDown begins only
				// once.
				m_inProcess = false;
				StartCoroutine("StopDown");
			}
		}
	}

	//--------------------------------
	// PUBLIC METHODS
	//--------------------------------

	public void DownBox()
	{
		StartCoroutine("PlayDown");
	}

	//--------------------------------
	// PRIVATE METHODS
	//--------------------------------

	private IEnumerator PlayDown()
	{
		ChapterManager.s_instance.ActiveControl(false);
        // The 0.5 s and 1 s waits let the fade cover the screen before the camera switches.
        yield return new WaitForSeconds(0.5f);
		UIManager.s_instance.PlayFade();
		yield return new WaitForSeconds(1f);
		m_camera.SetActive(true);
		m_inProcess = true;

		SoundsManager.s_instance.PlayInteractionSound("RopeBox");
		UIManager.s_instance.ReverseFade();
	}

	private IEnumerator StopDown()
	{
		UIManager.s_instance.PlayFade();
		yield return new WaitForSeconds(1f);
		m_camera.SetActive(false);
		m_ropeBox.GetComponent<Animator>().SetTrigger("DoAction");
		// FindChild looks only at direct children named Hook. If there is none it returns null,
		// and this line throws.
		m_ropeBox.FindChild("Hook").gameObject.SetActive(false);
		m_endRope.SetActive(true);

		UIManager.s_instance.ReverseFade();
		yield return new WaitForSeconds(0.5f);
		// Control returns half a second after the fade-in begins.
		ChapterManager.s_instance.ActiveControl(true);
	}
}
