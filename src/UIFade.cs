using UnityEngine;
using System.Collections;

/// <summary>
/// Full-screen black fade, played by the TweenAlpha on the same object.
/// </summary>
public class UIFade : MonoBehaviour
{
	private TweenAlpha m_tween;

	void Awake()
	{
		m_tween = GetComponent<TweenAlpha>();
	}

	/////////////////////////////////////////////////////////////////////////

	public void PlayFade()
	{
		m_tween.PlayForward();
	}

	/////////////////////////////////////////////////////////////////////////

	public void ReverseFade()
	{
		m_tween.PlayReverse();
	}
}
