using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the chapter hero's Animator. LaunchAnim sets the trigger of that name ("Climb",
/// "SimpleJump", "CrawlFail", "Kick", "KickFailed", "GrabItem").
/// </summary>
public class EthanAnimator : MonoBehaviour 
{
	private Animator m_animator;
	private Player m_player;

	// Use this for initialization
	void Awake () 
	{
		m_animator = GetComponentInChildren<Animator>();
		m_player = GetComponent<Player>();
	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	public void WalkAnim(bool state)
	{
		m_animator.SetBool( "IsWalking", state );
	}

	/////////////////////////////////////////////////////////////////////////

	public bool IsWalking()
	{
		return m_animator.GetBool( "IsWalking" );
	}

	/////////////////////////////////////////////////////////////////////////

	public void Pull(bool state)
	{
		m_animator.SetBool( "IsPulling", state );
	}

	/////////////////////////////////////////////////////////////////////////

	public void Push(bool state)
	{
		m_animator.SetBool( "IsPushing", state );
	}

	/////////////////////////////////////////////////////////////////////////

	public void MoveSomething(bool state)
	{
		m_animator.SetBool( "IsMovingSomething", state );
	}

	/////////////////////////////////////////////////////////////////////////

	public void CrawlAnim(bool state)
	{
		m_animator.SetBool( "IsCrawling", state );

		// No control while crawling and standing up; PlayerPuzzle's EndCrawl gives it back.
		m_player.ActiveControl(false);
	}

	/////////////////////////////////////////////////////////////////////////

	public void SneakAnim(bool state)
	{
		m_animator.SetBool( "IsSneaking", state );
	}

	/////////////////////////////////////////////////////////////////////////

	public void LaunchAnim(string animName)
	{
		m_animator.SetTrigger(animName);
	}

	/////////////////////////////////////////////////////////////////////////

	public void Die()
	{
		m_animator.SetTrigger("Die");
	}

	/////////////////////////////////////////////////////////////////////////

	public void Asphyxia()
	{
		m_animator.SetTrigger("Asphyxia");
	}

	/////////////////////////////////////////////////////////////////////////

	public void Reinit()
	{
		// Back to the default pose: every parameter and trigger returns to its default.
		m_animator.Rebind();
	}
}
