using UnityEngine;
using System.Collections;

/// <summary>
/// Turns the pointer into gestures each frame: a short press, a long press, a swipe in one of
/// four directions, or no touch. The orientation is +1 when the press is right of the hero on
/// screen, -1 when left.
/// </summary>
public abstract class Controls : MonoBehaviour
{
	// A press held this long without moving is a long touch.
	public float m_longTouchDelay = 0.2f;
	// A press that moves further than this, in pixels, is a swipe.
	public float m_slideDistance = 50f;

	private Player m_player;
	private Camera m_camera;

	private bool m_isActive = true;
	private bool m_isPressed;
	private bool m_hasSlid;
	private float m_pressTime;
	private Vector3 m_pressPosition;

	/////////////////////////////////////////////////////////////////////////

	protected virtual void Start()
	{
		m_player = FindObjectOfType<Player>();
		m_camera = Camera.main;
	}

	/////////////////////////////////////////////////////////////////////////

	protected virtual void Update()
	{
		if ( m_isActive )
		{
			if ( Input.GetMouseButtonDown(0) )
			{
				m_isPressed = true;
				m_hasSlid = false;
				m_pressTime = Time.time;
				m_pressPosition = Input.mousePosition;
			}
			else if ( m_isPressed && Input.GetMouseButtonUp(0) )
			{
				m_isPressed = false;

				// A short press that never became a swipe is a simple touch.
				if ( !CheckSlide() && Time.time - m_pressTime < m_longTouchDelay )
				{
					SimpleTouch( GetOrientation() );
				}
			}
			else if ( m_isPressed && Input.GetMouseButton(0) )
			{
				// Once a press has swiped, it fires nothing else until it is released.
				if ( !CheckSlide() && Time.time - m_pressTime >= m_longTouchDelay )
				{
					LongTouch( GetOrientation() );
				}
			}
			else
			{
				m_isPressed = false;
				NoTouch();
			}
		}
	}

	/////////////////////////////////////////////////////////////////////////
	////////////////////// PUBLIC METHODS ///////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	public void ChangeControl(bool state)
	{
		m_isActive = state;
	}

	/////////////////////////////////////////////////////////////////////////

	public void ChangeCamReference(Camera cam)
	{
		m_camera = cam;
	}

	/////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Forgets the gesture in progress; a press still held is ignored until it is released.
	/// </summary>
	public void Reinit()
	{
		m_isPressed = false;
		m_hasSlid = false;
	}

	/////////////////////////////////////////////////////////////////////////

	public virtual void StartRun()
	{
	}

	/////////////////////////////////////////////////////////////////////////

	public virtual void StopRun()
	{
	}

	/////////////////////////////////////////////////////////////////////////
	////////////////////// GESTURES /////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	protected abstract void SimpleTouch(float orientation);

	protected abstract void LongTouch(float orientation);

	protected abstract void SlideUp(int orientation);

	protected abstract void SlideDown(int orientation);

	protected abstract void SlideRightSide(int orientation);

	protected abstract void SlideLeftSide(int orientation);

	protected abstract void NoTouch();

	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Fires the swipe once when the pointer has moved far enough from the press, by the main
	/// direction of the move. Returns whether this press has swiped.
	/// </summary>
	private bool CheckSlide()
	{
		Vector3 move = Input.mousePosition - m_pressPosition;

		if ( !m_hasSlid && move.magnitude > m_slideDistance )
		{
			m_hasSlid = true;

			int orientation = GetOrientation();

			if ( Mathf.Abs(move.x) > Mathf.Abs(move.y) )
			{
				if ( move.x > 0f )
					SlideRightSide(orientation);
				else
					SlideLeftSide(orientation);
			}
			else
			{
				if ( move.y > 0f )
					SlideUp(orientation);
				else
					SlideDown(orientation);
			}
		}

		return m_hasSlid;
	}

	/////////////////////////////////////////////////////////////////////////

	private int GetOrientation()
	{
		Vector3 playerPoint = m_camera.WorldToScreenPoint(m_player.transform.position);

		if ( m_pressPosition.x > playerPoint.x )
			return 1;

		return -1;
	}
}
