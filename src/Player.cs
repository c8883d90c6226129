using UnityEngine;
using System.Collections;

/// <summary>
/// Base of both heroes: speeds, jump strengths, the ground and field-of-view detectors, and the
/// control and ground state that PlayerPuzzle and PlayerRunner share.
/// </summary>
public abstract class Player : MonoBehaviour
{
	// Speeds
	public float m_slowSpeed = 1f;
	public float m_mediumSpeed = 2f;
	public float m_fastSpeed = 5f;

	// Jump
	public float m_jumpStrengthX = 50f;
	public float m_jumpStrengthY = 300f;
	public float m_backPercent = 0.5f;

	// Detectors
	public GroundChecker m_groundChecker;
	public FieldOfView m_feetDetector;
	public FieldOfView m_fieldOfView;

	// Components
	protected Rigidbody m_rigidbody;
	protected CapsuleCollider m_collider;

	protected float m_currentSpeed;

	// Booleans
	protected bool m_canControl = true;
	// The hero stands on the ground in his scene; the ground checker's triggers come only after
	// the first Starts (RunnerManager stops him there), so he counts as grounded until Update reads it.
	protected bool m_isGrounded = true;
	protected bool m_isJumping;

	// Timer
	protected float m_timerJump;
	// Long enough to cover the slowest puzzle climb (0.5 + 0.28 + 0.3 s), which ends the jump itself.
	protected float m_delayJump = 1.1f;

	/////////////////////////////////////////////////////////////////////////

	protected void Awake()
	{
		m_rigidbody = GetComponent<Rigidbody>();
		m_collider = GetComponent<CapsuleCollider>();
	}

	/////////////////////////////////////////////////////////////////////////

	protected void Update()
	{
		m_isGrounded = m_groundChecker.IsGrounded();
	}

	/////////////////////////////////////////////////////////////////////////
	////////////////////// PUBLIC METHODS ///////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	public abstract void Reinit();

	public abstract void Move(float dir);

	public abstract void Jump(int dir);

	public abstract void Hit(int dir, bool rightSide);

	public abstract void Stop();

	/////////////////////////////////////////////////////////////////////////

	public void ActiveControl(bool state)
	{
		m_canControl = state;
	}

	/////////////////////////////////////////////////////////////////////////

	public bool CanControl()
	{
		return m_canControl;
	}

	/////////////////////////////////////////////////////////////////////////

	public bool IsReady()
	{
		return m_canControl && m_isGrounded && !m_isJumping;
	}

	/////////////////////////////////////////////////////////////////////////

	public bool IsGrounded()
	{
		return m_isGrounded;
	}

	/////////////////////////////////////////////////////////////////////////

	public bool IsJumping()
	{
		return m_isJumping;
	}

	/////////////////////////////////////////////////////////////////////////

	public void SetPosition(Vector3 pos)
	{
		transform.position = pos;
		m_rigidbody.velocity = Vector3.zero;
	}

	/////////////////////////////////////////////////////////////////////////

	public void SlowSpeed()
	{
		m_currentSpeed = m_slowSpeed;
	}

	/////////////////////////////////////////////////////////////////////////

	public void MediumSpeed()
	{
		m_currentSpeed = m_mediumSpeed;
	}

	/////////////////////////////////////////////////////////////////////////

	public void ResetFieldOfView()
	{
		m_fieldOfView.Reset();
	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////// COROUTINES //////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Waits delay seconds, then starts the subclass coroutine named animName.
	/// </summary>
	protected IEnumerator DelayedAnim(string animName, float delay)
	{
		yield return new WaitForSeconds(delay);

		StartCoroutine(animName);
	}
}
