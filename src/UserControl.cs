/*
 * Maps touch gestures from Controls onto PlayerPuzzle actions: a tap orients, a long touch moves,
 * a swipe up jumps, a swipe down crawls, and side swipes kick toward that side.
 */
using UnityEngine;

public class UserControl : Controls 
{
	private PlayerPuzzle m_player;
	private Animator m_animator;

	private void Start()
	{
		m_player = GetComponent<PlayerPuzzle>();

		m_animator = m_player.GetComponentInChildren<Animator>();

		// base.Start runs only after the player and animator are found.
		base.Start();
	}

	/////////////////////////////////////////////////////////////////////////

	private void Update ()
	{

		// Gesture handling in Controls.Update runs only while the player accepts control.
		if ( m_player.CanControl() )
		{
			base.Update ();
		}
	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	protected override void SimpleTouch(float orientation)
	{
		m_player.Oriente (orientation);
	}

	/////////////////////////////////////////////////////////////////////////

	protected override void LongTouch(float orientation)
	{
		m_player.Move (orientation);
	}

	/////////////////////////////////////////////////////////////////////////

	protected override void SlideUp( int orientation )
	{
		m_player.Jump( orientation );
	}

	/////////////////////////////////////////////////////////////////////////

	protected override void SlideRightSide(int orientation)
	{
		// The bool tells Hit which side was swiped, so it can turn to face it.
		m_player.Hit(orientation, true);
	}

	/////////////////////////////////////////////////////////////////////////

	protected override void SlideLeftSide(int orientation)
	{
		m_player.Hit(orientation, false);
	}

	/////////////////////////////////////////////////////////////////////////

	protected override void SlideDown(int orientation)
	{
		m_player.Crawl(orientation);
	}

	/////////////////////////////////////////////////////////////////////////

	protected override void NoTouch()
	{
	}

	/////////////////////////////////////////////////////////////////////////
}
