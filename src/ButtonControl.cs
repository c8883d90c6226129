/*
 * Forwards a held UI press to GasGame as a movement direction with a looping sound, and stops both
 * on release.
 */
using UnityEngine;

public class ButtonControl : MonoBehaviour 
{
	public int m_xAxis;
	public int m_yAxis;
	private bool m_pressed;

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			GasGame.s_instance.Move(m_xAxis, m_yAxis);
			SoundsManager.s_instance.PlayLoopSound("Pince");
			m_pressed = true;
		}
		else
		{
			m_pressed = false;
			SoundsManager.s_instance.StopLoopSound();
			GasGame.s_instance.StopMoving();
		}
	}
}
