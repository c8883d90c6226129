/*
 * Repeats a slide gesture hint every 2.5 seconds. DoAnim moves the marker for one second while the
 * trace fills, fades it with the alpha tween for one more second, then resets trace, alpha and
 * position. Start and Reinit set the cycle clock to 2, so the first gesture begins half a second
 * after the hint appears or is re-enabled.
 */
using UnityEngine;
using System.Collections;

public class UITutoSlide : MonoBehaviour {

	public TweenPosition m_tweenPos;

	public TweenAlpha m_tweenAlpha;

	public UISprite m_spriteTrace;

	private float m_currentGlobalTime = 0;

	private float m_timeGlobalAnim = 2.5f;

	private float m_animDuration = 1;

	private bool m_animating = false;

	private float m_currentTime = 0;
	// Use this for initialization
	void Start () {
		m_currentGlobalTime = 2;
	}

	void OnEnable() {
		Reinit ();
	}

	// Update is called once per frame
	void Update () {
		m_currentGlobalTime += Time.deltaTime;
		if (m_currentGlobalTime >= m_timeGlobalAnim) {
			m_currentGlobalTime = 0;
			StartCoroutine(DoAnim());
		}
		if(m_animating){
			m_currentTime += Time.deltaTime;
			// Lerp clamps t to 1, so the trace is full after one second of animation.
			m_spriteTrace.fillAmount = Mathf.Lerp(0,1,m_currentTime);
		}
	
	}

	private void Reinit() {
		m_animating = false;
		m_currentGlobalTime = 2;
		m_currentTime = 0;
		m_spriteTrace.fillAmount =0;

		m_tweenPos.ResetToBeginning();
		m_tweenAlpha.ResetToBeginning();
		m_spriteTrace.alpha =1;
	}

	private IEnumerator DoAnim() {
		m_animating = true;
		m_tweenPos.PlayForward();
		yield return new WaitForSeconds(m_animDuration);
		m_animating = false;
		m_tweenAlpha.PlayForward();
		yield return new WaitForSeconds(1f);
		m_currentTime = 0;
		m_spriteTrace.fillAmount = 0;
		m_tweenAlpha.PlayReverse();
		m_tweenPos.ResetToBeginning();
	}
}
