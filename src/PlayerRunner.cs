/*
 * Drives the runner-level character, which moves forward on its own at fast speed and reacts to
 * jump, slide and kick commands. Move sets a constant forward velocity when grounded and not
 * stopped. Jump, Kick and Slide start named coroutines through DelayedAnim, adding 0.5 s when the
 * runner is standing still. Update finishes jumps on landing and shows the fall animation after
 * 0.15 s in the air. It also applies kick hits found in the field of view while a kick is active,
 * and spawns dust every 0.2 s while sliding. RunnerAnimator sets the animator parameters and takes
 * control away during jumps, slides and kicks.
 */
using UnityEngine;
using System.Collections;

public class PlayerRunner : Player 
{
    /// <summary>
    /// When set, Killed shows this object and plays a shot sound.
    /// </summary>
    public GameObject m_killingShot;

	private RunnerAnimator m_anim;
	private GameObject m_colliderKick;
	/// <summary>
	/// Enemy captured during a kick; it is killed even if it has left the field of view by the
	/// kick's end.
	/// </summary>
	private Enemy m_detectedEnemy;

    private bool m_isStopped;
    private bool m_isSliding;
    private bool m_isKicking;
    /// <summary>
    /// True for the whole kick coroutine (about 0.85 s), while m_isKicking turns on only after its
    /// first 0.25 s.
    /// </summary>
    private bool m_aboutToKick;

	private float m_lastPos;
    /// <summary>
    /// Countdown to the next dust burst while sliding.
    /// </summary>
    private float m_timerParticles = 0.2f;
    /// <summary>
    /// Time allowed in the air before the fall animation; reset to 0.15 on the ground.
    /// </summary>
    private float m_fallDelay = 0.15f;

	private void Awake()
	{
		base.Awake ();

		m_anim = GetComponent <RunnerAnimator>();

		m_currentSpeed = m_fastSpeed;
		// Runner jumps end no sooner than 0.5 s after take-off, once grounded.
		m_delayJump = 0.5f;
	}

	private void Start()
	{
		m_lastPos = 0f;
	}

	private void Update()
	{
		base.Update();

		if ( m_isJumping )
		{
			m_timerJump += Time.deltaTime;

			if (m_isGrounded && m_timerJump >= m_delayJump)
			{
                SoundsManager.s_instance.PlayPlayerSound("Land", m_groundChecker.GetGroundType());
                m_isJumping = false;
				m_anim.JumpAnim (false);
			}
        }
        else if (!m_isGrounded)
        {
            // A short spell in the air under 0.15 s shows no fall animation.
            if (m_fallDelay <= 0f)
            {
                SoundsManager.s_instance.StopStepSound();
                m_anim.FallAnim(true);
            }
            else
            {
                m_fallDelay -= Time.deltaTime;
            }
        }
		else
        {
            m_fallDelay = 0.15f;
            m_anim.FallAnim(false);
		}

		if ( m_aboutToKick )
		{
            SoundsManager.s_instance.StopStepSound();

			// An enemy seen alone during the wind-up is captured for the hit.
			if ( m_fieldOfView.ContainsOnly("Enemy") && m_detectedEnemy == null )
			{
				m_detectedEnemy = m_fieldOfView.GetCollided("Enemy").GetComponent<Enemy>();
			}

			// In the active window, each frame kills the captured enemy or breaks a Destroyable
			// seen alone, then resets the field of view.
			if ( m_isKicking )
			{
				if ( m_fieldOfView.ContainsOnly("Enemy") )
				{
					if ( m_detectedEnemy == null )
					{
						m_detectedEnemy = m_fieldOfView.GetCollided("Enemy").GetComponent<Enemy>();
					}
				}
				else if ( m_fieldOfView.ContainsOnly("Destroyable") )
				{
					Destroyable destroyable = m_fieldOfView.GetCollided("Destroyable").GetComponent<Destroyable>();
					destroyable.BrokeIt();
				}

				if ( m_detectedEnemy != null )
                {
					m_detectedEnemy.Die();
				}

				ResetFieldOfView();
			}
		}

        if (m_isSliding)
        {
            SoundsManager.s_instance.StopStepSound();
            // The timer counts down and, on reaching zero, spawns dust and reloads 0.2 s.
            if (m_timerParticles > 0f)
            {
                m_timerParticles -= Time.deltaTime;
            }
            else
            {
                m_timerParticles = 0.2f;
                ParticlesManager.s_instance.LaunchDust(transform.position);
            }
        }
			
	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

    public override void Reinit() { }

	/////////////////////////////////////////////////////////////////////////

	public override void Move(float dir = 1)
	{
		if ( !m_isStopped && m_isGrounded && !m_isJumping )
        {
            // dir is ignored: the runner always moves forward on x at m_currentSpeed.
            m_rigidbody.velocity = new Vector3(m_currentSpeed, m_rigidbody.velocity.y, 0f);

            if ( !m_isSliding && !m_isKicking )
            {
                SoundsManager.s_instance.ChangeGroundType( m_groundChecker.GetGroundType() );
                SoundsManager.s_instance.PlayStepSound();
            }
        }
	}

	/////////////////////////////////////////////////////////////////////////

	public override void Jump(int dir = 1)
	{
		if ( m_canControl && !m_isJumping && m_isGrounded )
		{
			float delay = 0f;

			// Starting from a stop adds 0.5 s before the jump coroutine.
			if ( m_isStopped )
			{
				delay += 0.5f;
			}

			m_timerJump = 0f;
			m_isJumping = true;
			m_anim.JumpAnim(true);

            SoundsManager.s_instance.PlayPlayerSound("Jump", eGroundType.None);

            // On a Climb collider the high jump runs; otherwise an upward force of m_jumpStrengthY
            // is applied at once.
            if ( m_feetDetector.Contains("Climb") )
			{
				StartCoroutine( DelayedAnim("LaunchHighJump", delay) );
			}
			else
			{
				m_anim.JumpAnim(true);
				m_rigidbody.AddForce( new Vector3(0f, m_jumpStrengthY, 0f) );
			}
		}
	}

    /////////////////////////////////////////////////////////////////////////

    public void Kick()
	{
		if ( m_canControl && !m_isJumping && m_isGrounded )
		{
            float delay = 0f;

			if ( m_isStopped )
				delay += 0.5f;

            StartCoroutine(DelayedAnim("LaunchKick", delay));
		}
	}

    /////////////////////////////////////////////////////////////////////////

    public void Slide()
	{

		if ( m_canControl && !m_isJumping && m_isGrounded )
		{
			float delay = 0f;

            if ( m_isStopped )
                delay += 0.5f;

			StartCoroutine( DelayedAnim("LaunchSlide", delay) );
		}

	}

	/////////////////////////////////////////////////////////////////////////

	public void Die()
	{
		m_canControl = false;
		m_rigidbody.velocity = Vector3.zero;

        SoundsManager.s_instance.StopStepSound();

		m_anim.Die ();
	}

	/////////////////////////////////////////////////////////////////////////

	public void Killed()
	{
		m_canControl = false;
		m_rigidbody.velocity = Vector3.zero;

        if (m_killingShot != null)
        {
            m_killingShot.SetActive(true);

            SoundsManager.s_instance.PlayInteractionSound("Shot");
        }

        SoundsManager.s_instance.StopStepSound();

		m_anim.Die();
	}

	/////////////////////////////////////////////////////////////////////////

	public void Fall()
	{
		m_canControl = false;
		m_rigidbody.velocity = Vector3.zero;

        // After velocity is zeroed, a force of (10, -50, 0) pushes the body forward and down.
        m_rigidbody.AddForce(10f, -50f, 0f);

        SoundsManager.s_instance.StopStepSound();

    }

	/////////////////////////////////////////////////////////////////////////

	public override void Stop()
	{
        // StopRunning acts only when controllable, grounded and not jumping or kicking; the step
        // sound stops in every case.
        StopRunning();

        SoundsManager.s_instance.StopStepSound();

    }

	/////////////////////////////////////////////////////////////////////////

	public override void Hit(int dir = 1, bool rightSide = true)
	{

	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	IEnumerator LaunchHighJump()
	{
		m_anim.JumpAnim(true);
		m_rigidbody.velocity = Vector3.zero;
		m_rigidbody.AddForce( new Vector3(0f, m_jumpStrengthY, 0f) );

		yield return new WaitForSeconds(0.2f);

		// After 0.2 s of rising, a forward force of m_jumpStrengthX * m_currentSpeed * 0.35 is
		// added.
		m_rigidbody.AddForce( new Vector3(m_jumpStrengthX * m_currentSpeed * 0.35f , 0f, 0f) );
	}

	/////////////////////////////////////////////////////////////////////////

	IEnumerator LaunchSlide()
	{
		m_anim.LaunchAnim("Slide");
        m_isSliding = true;

		// The capsule is low from 0.2 s to 1.0 s, then returns to standing; m_isSliding covers the
		// full 1 s.
		yield return new WaitForSeconds(0.2f);

        SoundsManager.s_instance.PlayPlayerSound("Slide", eGroundType.None);

        m_collider.height = 0.66f;
        m_collider.center = new Vector3(0f, 0.33f, 0f);

		yield return new WaitForSeconds (0.8f);

        m_collider.height = 1.85f;
        m_collider.center = new Vector3(0f, 0.92f, 0f);

        m_isSliding = false;
	}

	/////////////////////////////////////////////////////////////////////////

	IEnumerator LaunchKick()
	{
        m_anim.LaunchAnim("Kick");
        m_aboutToKick = true;

		yield return new WaitForSeconds(0.25f);

        m_isKicking = true;

		yield return new WaitForSeconds(0.6f);

		// Kills an enemy captured before the active window, at about 0.85 s.
		if ( m_detectedEnemy != null )
		{
			m_detectedEnemy.Die();
		}

		m_detectedEnemy = null;

		m_aboutToKick = false;
		m_isKicking = false;
	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	public void StopRunning()
	{
		if ( m_canControl && !m_isJumping && m_isGrounded && !m_isKicking )
        {
            m_isStopped = true;
            m_anim.IdleAnim(true);
            SoundsManager.s_instance.StopStepSound();
        }
	}

	/////////////////////////////////////////////////////////////////////////

	public void StartRunning()
	{
		if ( m_canControl && !m_isJumping && m_isGrounded && !m_isKicking )
		{
			m_isStopped = false;
			m_anim.IdleAnim(false);
		}
	}

	/////////////////////////////////////////////////////////////////////////

	public bool IsKicking()
	{
		// Reports the whole kick, wind-up included, not just m_isKicking.
		return m_aboutToKick;
	}
}
