/*
 * Turns runner actions into Animator parameters on a child Animator and takes player control away
 * while they play. Jump, slide and kick clear the IsStopped idle flag first. LaunchAnim starts one
 * of this component's coroutines by name, and each one restores control after a fixed time.
 */
using UnityEngine;
using System.Collections;

public class RunnerAnimator : MonoBehaviour 
{
	private Player m_player;
	private Animator m_animator;

	// Use this for initialization
	void Awake () 
	{
		m_player = GetComponent<Player>();
		m_animator = GetComponentInChildren<Animator>();
	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	public void JumpAnim(bool state)
	{
		if ( m_animator.GetBool("IsStopped") )
		{
			IdleAnim(false);
		}

		// Jumping takes control away; landing (state false) starts StopJump, which restores it
		// after 0.1 s.
		m_animator.SetBool( "IsJumping", state );

		if ( !state )
		{
			LaunchAnim("StopJump");
		}
		else
			m_player.ActiveControl(false);
	}

	/////////////////////////////////////////////////////////////////////////

	public void FallAnim(bool state)
	{
		// IsGrounded is set to the inverse of the fall state.
		m_animator.SetBool( "IsGrounded", !state );
	}

	/////////////////////////////////////////////////////////////////////////

	public void IdleAnim(bool state)
	{
		m_animator.SetBool( "IsStopped", state);
	}

	/////////////////////////////////////////////////////////////////////////

	public void LaunchAnim(string animName)
	{
		// animName must be one of this component's coroutines: StopJump, Slide or Kick.
		StartCoroutine(animName);
	}

	/////////////////////////////////////////////////////////////////////////

	public void Die()
	{
		m_animator.SetTrigger("Die");
	}

	/////////////////////////////////////////////////////////////////////////

	public void Fall()
	{
		m_animator.SetTrigger("Fall");
	}

	/////////////////////////////////////////////////////////////////////////

	public bool GetJumpState()
	{
		return m_animator.GetBool( "IsJumping" );
	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	IEnumerator StopJump()
	{
		yield return new WaitForSeconds (0.1f);

		m_player.ActiveControl(true);
	}

	/////////////////////////////////////////////////////////////////////////

	IEnumerator Slide()
	{
		if ( m_animator.GetBool("IsStopped") )
		{
			IdleAnim(false);
		}

		m_player.ActiveControl (false);

		m_animator.SetTrigger("Slide");

		// Control returns after 1 s for a slide and after 0.8 s for a kick.
		yield return new WaitForSeconds (1f);

		m_player.ActiveControl (true);
	}

	/////////////////////////////////////////////////////////////////////////

	IEnumerator Kick()
	{
		if ( m_animator.GetBool("IsStopped") )
		{
			IdleAnim(false);
		}

		m_player.ActiveControl (false);

		m_animator.SetTrigger("Kick");

		yield return new WaitForSeconds (0.8f);

		m_player.ActiveControl (true);
	}
}
