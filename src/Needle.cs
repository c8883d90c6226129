/*
 * Moves a dial needle between integer values 0 to 10, each step shifting the child tween by 29.5
 * units along x, and lights a wrong marker when a move ends off m_goodValue. While a tween runs,
 * m_inTransition blocks further moves until EndTween clears it, and moves are also refused while
 * the BoardGame is not started.
 */
using UnityEngine;

public class Needle : MonoBehaviour 
{
	public int m_goodValue;
	public int m_directAmount;
	public int m_indirectAmount;

	public int m_currentValue;

	private float m_stepSize = 29.5f;

	private GameObject m_voyantFalse;

	private TweenPosition m_tweenPos;

	private int m_startValue;

	private bool m_inTransition;

	private void Start()
	{
		// Captured so that Reset can animate back to the value set in the scene.
		m_startValue = m_currentValue;
		m_tweenPos = GetComponentInChildren<TweenPosition>();
		m_voyantFalse = transform.FindChild("VoyantFalse").gameObject;
	}

	public void Reset()
	{
		if (m_startValue != m_currentValue)
		{
			m_inTransition = true;
			// The tween runs from the current x to the start x, so going from 4 back to 1 moves
			// from 118 to 29.5.
			m_tweenPos.from.x = m_currentValue * m_stepSize;
			m_tweenPos.to.x = m_startValue * m_stepSize;

			m_currentValue = m_startValue;

			m_tweenPos.ResetToBeginning();
			m_tweenPos.PlayForward();

			ActiveWrong(true);
		}
	}

	public void ChangeDirect()
	{
		ChangePosition(m_directAmount);
	}

	public void ChangeIndirect()
	{
		ChangePosition(m_indirectAmount);
	}

	private void ChangePosition(int delta)
	{
		if (BoardGame.s_instance.m_isStarted && !m_inTransition)
		{
			int newPosition = m_currentValue + delta;
			// Wraps by ten: 9 plus 3 gives 2 and 1 minus 3 gives 8, while 0 and 10 both remain
			// reachable values.
			if (newPosition < 0)
			{
				newPosition = 10 + newPosition;
			}
			else if (newPosition > 10)
			{
				newPosition -= 10;
			}

			if (newPosition != m_currentValue)
			{
				m_inTransition = true;
				m_tweenPos.from.x = m_currentValue * m_stepSize;
				m_tweenPos.to.x = newPosition * m_stepSize;

				m_tweenPos.ResetToBeginning();
				m_tweenPos.PlayForward();

				m_currentValue = newPosition;

				Debug.Log("New pos = " + newPosition);
			}
		}
	}

	public void EndTween()
	{
		m_inTransition = false;
		Debug.Log(name + " : current value = " + m_currentValue);
		if (m_currentValue == m_goodValue)
		{
			ActiveWrong(false);
		}
		else
		{
			ActiveWrong(true);
		}
	}

	public void ActiveWrong(bool active)
	{
		m_voyantFalse.SetActive(active);
	}
		
	public bool GoodPosition()
	{
		if (m_currentValue == m_goodValue)
			return true;
			
		return false;
	}
}
