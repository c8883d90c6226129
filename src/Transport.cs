/*
 * Counts the remaining uses of one transport type: pressing spends one and activates its icon in
 * ExpeditionGame, and releasing clears the icon.
 */
using UnityEngine;

public class Transport : MonoBehaviour 
{
	public eTransportType m_type;
	public int m_benefit;
	public int m_maxTransport;
	private UISprite m_picto;
	private UILabel m_counterLabel;
	private bool m_pressed;
	private int m_counter;

	void Start () 
	{
		m_counter = m_maxTransport;
		m_picto = transform.FindChild("Picto").GetComponent<UISprite>();
		m_counterLabel = transform.FindChild("Counter").GetComponent<UILabel>();
		m_counterLabel.text = "x" + m_counter;
	}

	void OnPress(bool pressed)
	{
		// Input is ignored until ExpeditionGame has started.
		if (ExpeditionGame.s_instance.m_isStarted)
		{
			if (pressed)
			{
				if (m_counter > 0)
				{
					m_pressed = true;
					m_counter--;
					m_counterLabel.text = "x" + m_counter;
					ExpeditionGame.s_instance.ActiveIcon(m_type);
				}
			}
			else if (m_pressed)
			{
				m_pressed = false;
				ExpeditionGame.s_instance.DesactiveIcon();
			}
		}
	}

	/// <summary>
	/// Increment and Decrement keep the counter between 0 and m_maxTransport.
	/// </summary>
	public void Increment()
	{
		if (m_counter < m_maxTransport)
		{
			m_counter++;
			m_counterLabel.text = "x" + m_counter;
		}
	}

	public void Decrement()
	{
		if (m_counter > 0)
		{
			m_counter--;
			m_counterLabel.text = "x" + m_counter;
		}
	}

	public void Reset()
	{
		m_counter = m_maxTransport;
		m_counterLabel.text = "x" + m_counter;
	}
}
