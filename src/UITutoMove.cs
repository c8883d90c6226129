/*
 * Loops a fill animation on two circle sprites while m_launchAnim is true. With m_timeAnim at 2
 * and Lerp clamping at 1, the fill grows over the first second and stays full for the next, then
 * the timer resets to 0.
 */
using UnityEngine;

public class UITutoMove : MonoBehaviour {

	public UISprite m_spriteCircleRight;

	public UISprite m_spriteCircleLeft;

	private float m_currentTime = 0;

	private bool m_launchAnim = true;

	public float m_timeAnim = 2;

	// Update is called once per frame
	void Update () {

		if (m_launchAnim) {
			m_currentTime += Time.deltaTime;
			if(m_currentTime<= m_timeAnim){
				if(m_spriteCircleRight != null ){
					m_spriteCircleRight.fillAmount = Mathf.Lerp(0,1,m_currentTime);
				}
				if(m_spriteCircleLeft != null ){
					m_spriteCircleLeft.fillAmount = Mathf.Lerp(0,1,m_currentTime);
				}

			}else{
				m_currentTime =0;
			}
		}
	
	}
}
