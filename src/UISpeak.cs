using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the speech bubbles: holds the AudioSource on the same object that plays the voices.
/// </summary>
public class UISpeak : MonoBehaviour
{
	protected AudioSource m_audio;

	protected void Awake()
	{
		m_audio = GetComponent<AudioSource>();
	}
}
