/*
 * Holds one transport dropped onto a map region and scores it against three lists: the good
 * transport earns its full benefit, a medium one half, a bad one nothing. The earned amount is
 * kept in m_gain so it can be taken back off ExpeditionGame's total when the transport is
 * replaced, picked back up or cleared. Pressing a filled continent lifts its transport back into
 * ExpeditionGame's drag icon; releasing hands the drop to ExpeditionGame, which calls AddTransport
 * on the continent under the pointer or returns the transport to its stock.
 */
using UnityEngine;

public class Continent : MonoBehaviour 
{
	public eTransportType m_goodTransport;
	public eTransportType[] m_mediumTransports;
	public eTransportType[] m_badTransports;

	private UISprite m_pictoTransport;
	private TweenScale m_goodFeedback;
	private TweenScale m_mediumFeedback;
	private TweenScale m_wrongFeedback;

	private int m_gain;

	private bool m_pressed;

	private eTransportType m_currentTransport = eTransportType.None;

	private void Start()
	{
		m_pictoTransport = transform.FindChild("PictoTransport").GetComponent<UISprite>();
		m_goodFeedback = transform.FindChild("PictoGood").GetComponent<TweenScale>();
		m_mediumFeedback = transform.FindChild("PictoMedium").GetComponent<TweenScale>();
		m_wrongFeedback = transform.FindChild("PictoWrong").GetComponent<TweenScale>();

		m_pictoTransport.spriteName = string.Empty;
	}

	private void OnPress(bool pressed)
	{
		if (ExpeditionGame.s_instance.m_isStarted)
		{
			if (pressed)
			{
				// Pick-up starts only on a filled continent, and m_pressed records it so that only
				// the release of that same press ends the drag.
				if (m_currentTransport != eTransportType.None)
				{
					m_pressed = true;
					ExpeditionGame.s_instance.ActiveIcon(m_currentTransport);
					ExpeditionGame.s_instance.UpdateBenefit(-m_gain);
					m_currentTransport = eTransportType.None;
					Reset();
				}
			}

			else if (m_pressed)
			{
				m_pressed = false;
				ExpeditionGame.s_instance.DesactiveIcon();
			}
		}
	}

	public void AddTransport(eTransportType type)
	{
		if (m_currentTransport == eTransportType.None)
		{
			m_currentTransport = type;
		}

		else
		{
			m_goodFeedback.ResetToBeginning();
			m_mediumFeedback.ResetToBeginning();
			m_wrongFeedback.ResetToBeginning();
			// The displaced transport goes back to its stock and its earlier gain comes off the
			// total before the new one is scored.
			ExpeditionGame.s_instance.GetTransport(m_currentTransport).Increment();
			ExpeditionGame.s_instance.UpdateBenefit(-m_gain);

			m_currentTransport = type;
		}

		CheckTransport();
	}

	public void Reset()
	{
		m_currentTransport = eTransportType.None;
		m_goodFeedback.ResetToBeginning();
		m_mediumFeedback.ResetToBeginning();
		m_wrongFeedback.ResetToBeginning();
		m_pictoTransport.gameObject.SetActive(false);
	}
		
	private void CheckTransport()
	{
		m_pictoTransport.gameObject.SetActive(true);
		m_pictoTransport.spriteName = ExpeditionGame.s_instance.GetPicto(m_currentTransport);
		// The good transport is tested first, so a type that is both m_goodTransport and in one of
		// the lists is scored as good.
		if (m_currentTransport == m_goodTransport)
		{
			m_goodFeedback.PlayForward();
			SoundsManager.s_instance.PlayInteractionSound(m_currentTransport.ToString() + "Good");
			m_gain = ExpeditionGame.s_instance.GetTransport(m_currentTransport).m_benefit;
		}

		else if (IsMediumTransport())
		{
			m_mediumFeedback.PlayForward();
			SoundsManager.s_instance.PlayInteractionSound(m_currentTransport.ToString() + "Medium");
			// The int cast truncates, so a benefit of 75001 gives 37500.
			m_gain = (int)(ExpeditionGame.s_instance.GetTransport(m_currentTransport).m_benefit * 0.5f);
		}

		else if (IsBadTransport())
		{
			m_wrongFeedback.PlayForward();
			SoundsManager.s_instance.PlayInteractionSound("TransportWrong");
			m_gain = 0;
		}
	
		ExpeditionGame.s_instance.UpdateBenefit(m_gain);
	}

	public bool IsMediumTransport()
	{
		for (int i = 0; i < m_mediumTransports.Length; i++)
		{
			if (m_mediumTransports[i] == m_currentTransport)
			{
				return true;
			}
		}

		return false;
	}

	public bool IsBadTransport()
	{
		for (int i = 0; i < m_badTransports.Length; i++)
		{
			if (m_badTransports[i] == m_currentTransport)
			{
				return true;
			}
		}

		return false;
	}

	public bool ContainsTransport()
	{
		if (m_currentTransport != eTransportType.None)
		{
			return true;
		}

		return false;
	}
}
