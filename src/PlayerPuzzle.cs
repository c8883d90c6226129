/*
 * Drives the puzzle-level character through walking, turning, jumping onto ledges, crawling
 * through zones, kicking, and pushing or pulling objects. Public actions such as Move, Jump, Crawl
 * and Hit check m_canControl, grounding and jump state, then set flags or start coroutines by name
 * through DelayedAnim. The delay they pass grows when a walk or a held object must finish first.
 * Update advances those flags each frame: it tracks falling and landing, slides the body across a
 * crawl zone to m_nextPos, and interpolates a climb from m_currentPos to m_nextPos. It also ends
 * jumps after m_delayJump and stops walk and push animations when horizontal speed drops. Held
 * objects are dropped by raising the releaseObject event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class PlayerPuzzle : Player 
{
	// Timer
	protected float m_timerCrawl;
	/// <summary>
	/// Interpolation factor for the climb lerp; Climb resets it to 0 and Update adds 2.5 per
	/// second, so a climb lasts about 0.4 s.
	/// </summary>
	protected float m_timerClimb;
	protected float m_timerFall;

	// Booleans
	protected bool m_isClimbing;

	protected bool m_isCrawling;
	protected bool m_isMovingSomething;
	/// <summary>
	/// Lets CancelJump zero horizontal velocity once; Reinit and Stop set it back to true.
	/// </summary>
	protected bool m_cancelJump = true;
	/// <summary>
	/// Set by Flip and read by Move, so a move that turns the character does not also walk it in
	/// the same call.
	/// </summary>
	protected bool m_flipped;
	protected bool m_isFalling;

	/// <summary>
	/// When true, Update runs the crawl opposite to the facing side and stops at m_nextPos from the
	/// other direction.
	/// </summary>
	protected bool m_back;
	protected bool m_facingRight = true;

	/// <summary>
	/// Makes the move tutorial timer reset only once per stop; Move clears it whenever control is
	/// active.
	/// </summary>
	protected bool m_justStopped;

	// Components
	protected Vector3 m_currentPos;
	/// <summary>
	/// Target of the current climb or crawl: Crawl takes it from the CrawlZone edge on the facing
	/// side, and Climb offsets it 0.65 forward and 0.75 up.
	/// </summary>
	protected Vector3 m_nextPos;
	protected EthanAnimator m_anim;
	protected GameObject m_usableObject;
	protected CrawlZone m_crawlZone;

	/// <summary>
	/// Parent under which AddUsableObject places each instantiated usable object at local origin.
	/// </summary>
	public Transform m_usableParent;

	/// <summary>
	/// Raised by ReleaseObject, and by Jump while an object is held.
	/// </summary>
	public UnityEvent releaseObject;

	/// <summary>
	/// Reset to 0 by Climb and increased by Update every frame.
	/// </summary>
	protected float m_timerTest;
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	private void Awake()
	{
		base.Awake ();

		m_anim = GetComponent<EthanAnimator> ();

		// Puzzle movement starts at medium speed; MoveObject switches between slow and medium.
		m_currentSpeed = m_mediumSpeed;

	}

	/////////////////////////////////////////////////////////////////////////

	private void Update()
	{
		base.Update ();

        // -------------- Falling gestion -------------- //

        if (!m_isGrounded)
        {
			// Leaving the ground drops any held object.
			if (m_isMovingSomething) 
			{
				ReleaseObject();
			}

            if (!m_isFalling)
            {
                m_isFalling = true;
            }
        }
        else
        {
            // The land sound plays once, on the first grounded frame after a fall.
            if (m_isFalling)
            {
                m_isFalling = false;

                SoundsManager.s_instance.PlayPlayerSound( "Land", m_groundChecker.GetGroundType() );
            }
        }

        // The crawl slides the body at 1.2 units per second toward m_nextPos, or the other way
        // when m_back is set. Crawling stops on arrival, or when the feet touch a Climb collider
        // while going forward.
        if (m_isCrawling)
		{
			if ( m_facingRight )
			{
				if ( !m_back && m_feetDetector.Contains("Climb") )
				{
					StopCrawling();
				}
				else if ( m_back )
				{
					if ( transform.position.x <= m_nextPos.x )
					{
						StopCrawling();
					}
					else
					{
						transform.position += Vector3.left * Time.deltaTime * 1.2f;
					}
				}
				else
				{
					if ( transform.position.x >= m_nextPos.x )
					{
						StopCrawling();
					}
					else
						transform.position += Vector3.right * Time.deltaTime * 1.2f;
				}
			}
			else
			{
				// Mirror of the right-facing case with left and right swapped.
				if ( !m_back && m_feetDetector.Contains("Climb") )
				{
					StopCrawling();
				}
				else if ( m_back )
				{
					if ( transform.position.x >= m_nextPos.x )
					{
						StopCrawling();
					}
					else
					{
						transform.position += Vector3.right * Time.deltaTime * 1.2f;
					}
				}
				else
				{
					if ( transform.position.x <= m_nextPos.x )
					{
						StopCrawling();
					}
					else
						transform.position += Vector3.left * Time.deltaTime * 1.2f;
				}
			}
		}

		m_timerTest += Time.deltaTime;
		// --------------------- Climbing gestion ----------------- //
		if (m_isClimbing)
		{
			// Vector3.Lerp clamps its factor, so the frame where m_timerClimb reaches 1 places the
			// body exactly on m_nextPos before the collider and gravity come back.
			transform.position = Vector3.Lerp(m_currentPos, m_nextPos, m_timerClimb);

			if (m_timerClimb >= 1f)
			{
				m_isClimbing = false;

				// Restores the collider and gravity that Climb turned off for the interpolated
				// move.
				transform.GetComponent<CapsuleCollider>().enabled = true;
				m_rigidbody.useGravity = true;
			}

			m_timerClimb += Time.deltaTime * 2.5f;
		}

		// ------------ Jumping gestion----------------- //
		if (m_isJumping)
		{
			m_timerJump += Time.deltaTime;

			// A jump ends only when grounded and at least m_delayJump seconds after take-off, so
			// grounded frames right at take-off do not end it.
			if ( m_isGrounded && m_timerJump >= m_delayJump )
				m_isJumping = false;
		}


		// Horizontal speed within ±0.5 counts as stopped: walk, push and pull animations and step
		// sounds end.
		if ( m_rigidbody.velocity.x < 0.5f && m_rigidbody.velocity.x > -0.5f )
		{
			m_anim.WalkAnim(false);
			m_anim.Pull(false);
			m_anim.Push(false);

			SoundsManager.s_instance.StopStepSound();

			// During the move tutorial, the tutorial is told once per stop; m_justStopped keeps
			// this from repeating every frame.
			if ( UITutoManager.s_instance && !m_justStopped && !GameState.s_tutoMoveCompleted )
			{
				m_justStopped = true;
				UITutoManager.s_instance.ResetTimeMove();
			}
		}
		else
			m_anim.WalkAnim(true);
	}

	/////////////////////////////////////////////////////////////////////////
	////////////////////// PUBLIC METHODS ///////////////////////////////////
	/////////////////////////////////////////////////////////////////////////



    /// <summary>
    /// Use this method to reinitialize the player when launching the scene.
    /// </summary>
    public override void Reinit()
	{
		// Booleans
		m_isClimbing = false;
		m_isCrawling = false;
		m_isMovingSomething = false;
		m_flipped = false;
		m_cancelJump = true;
		m_back = false;
		// Components
		m_crawlZone = null;
		m_anim.Reinit();
        // Flip does nothing while m_isMovingSomething is set, so clearing that flag above must
        // come first for this turn to work.
        TurnRight();
	}

	/////////////////////////////////////////////////////////////////////////

	public void Oriente(float dir)
	{
		// A tap toward the other side only turns the character; a tap toward the facing side calls
		// Move with that direction.
		if ( m_canControl && m_isGrounded && !m_isJumping )
		{
			if ( dir > 0f && !m_facingRight )
			{
				Flip();
			}
			else if ( dir < 0f && m_facingRight )
			{
				Flip();
			}
			else
			{
				Move (dir);
			}
		}
	}

	/////////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Launches all the methode to make the player move.
	/// </summary>
	/// <param name="dir">Dir.</param>
	public override void Move(float dir)
	{
		if ( m_canControl )
		{
			m_justStopped = false;

			// Turning has priority: input against the facing side flips, and m_flipped then zeroes
			// horizontal speed instead of walking.
			if ( dir > 0f && !m_facingRight )
			{
				Flip();
			}
			else if ( dir < 0f && m_facingRight )
			{
				Flip();
			}
			else
				m_flipped = false;
				
			if ( m_isGrounded && !m_isJumping )
			{
				if ( !m_flipped )
				{
					if ( m_isMovingSomething )
					{
						// Flip is ignored while holding, so input against the facing side is a
						// pull, e.g. dir -1 facing right; input with it is a push.
						if ( (dir < 0f && m_facingRight) || (dir > 0f && !m_facingRight) )
						{
							m_anim.Pull(true);
						}
						else
						{
							m_anim.Push(true);
						}
					}
					else if ( dir != 0f )
					{
						m_anim.WalkAnim(true);

						SoundsManager.s_instance.ChangeGroundType( m_groundChecker.GetGroundType() );
						SoundsManager.s_instance.PlayStepSound();
					}

					// Velocity on x is dir times m_currentSpeed, e.g. 1 × medium speed, and
					// vertical velocity is kept.
					m_rigidbody.velocity = new Vector3 (dir * m_currentSpeed, m_rigidbody.velocity.y, 0f);
				}
				else
				{
					m_anim.WalkAnim(false);
					m_rigidbody.velocity = new Vector3 (0f, m_rigidbody.velocity.y, 0f);
				}
			}
			else if ( m_flipped )
			{
				m_flipped = false;

				float strength = m_jumpStrengthX * m_currentSpeed * m_backPercent;

				m_rigidbody.velocity = new Vector3 (0f, m_rigidbody.velocity.y,0f);

				if ( dir < 0f )
				{
					m_rigidbody.AddForce( new Vector3(-strength, 0f, 0f) );
				}
				else
				{
					m_rigidbody.AddForce( new Vector3( strength, 0f, 0f ) );
				}
			}
		}
	}

	/////////////////////////////////////////////////////////////////////////


	/// <summary>
	/// Uses the coroutine if ther player is on the climb's terminaison or makes a simple jump.
	/// </summary>
	/// <param name="dir">Dir.</param>
	public override void Jump(int dir)
	{
		if ( m_canControl && !m_isJumping && m_isGrounded )
		{
			// Set first so another swipe is rejected until Update or Climb clears it.
			m_isJumping = true;

			float delay = 0f;

			bool releaseFirst = false;

			// Holding an object raises releaseObject, adds 0.5 s to the delay and forces the climb
			// path below.
			if ( m_isMovingSomething )
			{
				releaseFirst = true;

				delay += 0.5f;

				releaseObject.Invoke();
			}

			m_timerJump = 0f;

			m_rigidbody.velocity = Vector3.zero;

			// Takes the climb path when the feet touch only Climb or only Interactive colliders,
			// or after a release; Climb checks the feet again and falls back to a simple jump.
			if ( m_feetDetector.ContainsOnly("Climb") || m_feetDetector.ContainsOnly("Interactive") || releaseFirst )
			{
				if ( m_anim.IsWalking() )
				{
					// Walking adds 0.28 s, e.g. 0.5 + 0.28 = 0.78 s when an object was also
					// released.
					delay += 0.28f;
				}

				if ( UITutoManager.s_instance && !GameState.s_tutoJumpCompleted )
				{
					UITutoManager.s_instance.CompletedJumpTuto();
				}

				m_isClimbing = false;

				StartCoroutine( DelayedAnim("Climb", delay) );
			}
			else
			{
				// Otherwise a swipe against facing only turns; m_isJumping stays true until Update
				// clears it on the ground after m_delayJump.
				if ( dir > 0 && !m_facingRight )
				{
					Flip();
				}
				else if ( dir < 0 && m_facingRight )
				{
					Flip();
				}
				else
				{
					m_anim.LaunchAnim("SimpleJump");
				}
			}
		}
	}

    /////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// Uses the coroutine if the player is on the crawlzone's terminaison or makes a fail jump animation.
    /// </summary>
    /// <param name="dir">Dir.</param>
    public void Crawl(int dir)
    {
        if ( m_canControl && !m_isJumping && m_isGrounded && !m_isMovingSomething )
        {
            float delay = 0f;

            // The CrawlZone comes from the Crawl collider if one is detected, else from the
            // Interactive one. Its edge on the facing side becomes m_nextPos.
            if ( m_feetDetector.ContainsOnly("Crawl") || m_feetDetector.ContainsOnly("Interactive") )
            {
                if ( m_feetDetector.GetCollided("Crawl") != null )
                    m_crawlZone = m_feetDetector.GetCollided("Crawl").GetComponent<CrawlZone>();
                else
                    m_crawlZone = m_feetDetector.GetCollided("Interactive").GetComponent<CrawlZone>();

                if ( UITutoManager.s_instance && !GameState.s_tutoCrawlCompleted )
                {
                    UITutoManager.s_instance.CompletedCrawlTuto();
                }


                m_rigidbody.velocity = Vector3.zero;

                if ( m_facingRight ) 
                    m_nextPos = m_crawlZone.GetRightPosition();
                else
                    m_nextPos = m_crawlZone.GetLeftPosition();

                StartCoroutine( DelayedAnim("LaunchCrawl", delay) );
			}
			else
			{
				if ( dir > 0 && !m_facingRight )
				{
					Flip();
				}
				else if ( dir < 0 && m_facingRight )
				{
					Flip();
				}
				else
				{
					m_anim.LaunchAnim("CrawlFail");
				}
			}
        }
    }

    /// <summary>
    /// Ends a crawl by clearing its state and restoring the standing capsule (height 1.85, center
    /// 0.92) in place of the 0.66 / 0.33 shape set by LaunchCrawl. It then starts EndCrawl, which
    /// sets m_canControl after 0.5 s.
    /// </summary>
    public void StopCrawling()
	{
		m_isCrawling = false;
		m_back = false;
		m_crawlZone = null;
		transform.GetComponent<CapsuleCollider>().height = 1.85f;
		transform.GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.92f, 0f);

		m_anim.CrawlAnim(false);

		StartCoroutine("EndCrawl");
	}

    /////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// Use a coroutine to make the player hit.
    /// </summary>
    public override void Hit(int dir, bool rightSide)
    {
        if (m_canControl && !m_isJumping && m_isGrounded)
		{
            float delay = 0f;


            // The hit tutorials complete only when the field of view holds only the matching tag.
            if ( UITutoManager.s_instance )
            {
                if ( m_fieldOfView.ContainsOnly("Enemy") && !GameState.s_tutoHitCompleted )
                {
                    UITutoManager.s_instance.CompletedHitTuto();
                }
                if ( m_fieldOfView.ContainsOnly("Destroyable") && !GameState.s_tutoHitBisCompleted )
                {
                    UITutoManager.s_instance.CompletedHitBisTuto();
                }
            }


            // Any held object is dropped before kicking.
            if (m_isMovingSomething)
            {
                ReleaseObject();
            }

            // Walking adds 0.25 s and turning to the swiped side adds another 0.25 s, e.g. 0.5 s
            // when both apply.
            if (m_anim.IsWalking())
            {
                delay += 0.25f;
            }

            // A swipe whose dir opposes facing only turns and starts no kick.
            if ( dir > 0 && !m_facingRight )
            {
                Flip();
            }
            else if ( dir < 0 && m_facingRight )
            {
                Flip();
            }
            else
            {
                // rightSide comes from SlideRightSide or SlideLeftSide in UserControl; the
                // character turns to that side before the kick.
                if ( (rightSide && !m_facingRight) || (!rightSide && m_facingRight) )
                {
                    Flip();
                    delay += 0.25f;
                }

                StartCoroutine(DelayedAnim("LauchBreak", delay));
            }
        }
    }

	/////////////////////////////////////////////////////////////////////////

	public override void Stop()
	{
		// Control is switched off and Controls reset before velocity, jump, hold and flip state
		// are cleared.
		ActiveControl(false);
		GetComponent<Controls>().Reinit();

		m_rigidbody.velocity = Vector3.zero;
		m_timerJump = 0f;

		m_isJumping = false;
		// Clears the hold flag directly, without raising releaseObject.
		m_isMovingSomething = false;
		m_flipped = false;
		m_cancelJump = true;
		m_anim.WalkAnim(false);

		SoundsManager.s_instance.StopStepSound();
	}

    /////////////////////////////////////////////////////////////////////////

    public void ResetAnimator()
	{
		m_anim.Reinit();
	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////// COROUTINES //////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	IEnumerator Climb()
	{
		// The feet are checked again when the coroutine runs, after Jump's delay.
		if ( m_feetDetector.ContainsOnly("Climb") || m_feetDetector.ContainsOnly("Interactive") ) 
		{
			m_currentPos = transform.position;

			m_anim.LaunchAnim("Climb");

			m_timerTest = 0f;

			// The target is 0.65 forward and 0.75 up from the start, e.g. (2, 1, 0) facing left
			// gives (1.35, 1.75, 0).
			if ( m_facingRight )
				m_nextPos = new Vector3 (m_currentPos.x + 0.65f, m_currentPos.y + 0.75f, m_currentPos.z);
			else
				m_nextPos = new Vector3 (m_currentPos.x - 0.65f, m_currentPos.y + 0.75f, m_currentPos.z);

			Debug.Log ("current y = " + m_currentPos.y + "   next y = " + m_nextPos.y);

			yield return new WaitForSeconds (0.3f);

			// After 0.3 s, gravity and the collider are turned off so Update's lerp alone moves
			// the body.
			m_rigidbody.useGravity = false;
			transform.GetComponent<CapsuleCollider>().enabled = false;

			SoundsManager.s_instance.PlayStepSound();

			m_timerClimb = 0f;
			// Snaps back to the recorded start so the lerp begins exactly at m_currentPos.
			transform.position = m_currentPos;
			m_isClimbing = true;
		}
		else
		{
			m_anim.LaunchAnim("SimpleJump");
		}

		// Cleared on both paths, so a new jump is accepted once this coroutine finishes.
		m_isJumping = false;
	}

	/////////////////////////////////////////////////////////////////////////

	IEnumerator LaunchCrawl()
	{
		// The capsule is lowered to 0.66 only after 0.5 s, and only then does m_isCrawling let
		// Update move the body.
		m_anim.CrawlAnim(true);

		SoundsManager.s_instance.PlayPlayerSound("Crawl", m_groundChecker.GetGroundType());

		yield return new WaitForSeconds(0.5f);

        m_collider.height = 0.66f;
        m_collider.center = new Vector3(0f, 0.33f, 0f);

		m_isCrawling = true;
	}

	/////////////////////////////////////////////////////////////////////////
    IEnumerator EndCrawl()
    {
		yield return new WaitForSeconds(0.5f);
        m_canControl = true;
    }
	/////////////////////////////////////////////////////////////////////////
	IEnumerator LauchBreak()
	{
		// The kick fails with KickFailed while the feet touch Interactive, Climb or Block
		// colliders.
		if ( !m_feetDetector.Contains("Interactive") && !m_feetDetector.Contains("Climb") && !m_feetDetector.Contains("Block") )
		{
			m_anim.LaunchAnim("Kick");

			yield return new WaitForSeconds(0.25f);

            // After 0.25 s, the detected collider is killed or broken, but only when the field of
            // view holds only that tag.
            if (m_fieldOfView.ContainsOnly("Enemy"))
            {
                Enemy enemy = m_fieldOfView.GetCollided("Enemy").GetComponent<Enemy>();
                enemy.Die();
            }
            else if (m_fieldOfView.ContainsOnly("Destroyable"))
            {
                Destroyable obstacle = m_fieldOfView.GetCollided("Destroyable").GetComponent<Destroyable>();
                obstacle.BrokeIt();
            }
		}
		else
		{
			m_anim.LaunchAnim("KickFailed");
		}
	}

	/////////////////////////////////////////////////////////////////////////

	IEnumerator LaunchGrab()
	{
		m_anim.LaunchAnim("GrabItem");
		yield return 0;
	}

	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////

	public void CancelJump(float dir)
	{
		// Only a negative dir cancels, and only once until Reinit or Stop sets m_cancelJump again;
		// vertical velocity is kept.
		if(m_cancelJump)
		{
			if ( dir < 0f )
			{
				m_cancelJump = false;
				m_rigidbody.velocity = new Vector3 (0f, m_rigidbody.velocity.y,0f);
			}
		}
	}

	/////////////////////////////////////////////////////////////////////////

	public void Die(bool special)
	{ 
		// special selects the asphyxia animation in place of the normal death.
		if ( !special ) 
		{ 
			m_anim.Die();
		}
		else
		{ 
			m_anim.Asphyxia(); 
		}

		m_canControl = false;

		m_rigidbody.velocity = Vector3.zero;
	}

	/////////////////////////////////////////////////////////////////////////

	public void MoveObject(bool isMovingAnObject)
	{
		// Holding slows the character and blocks Flip; releasing restores medium speed and clears
		// the push and pull animations.
		m_isMovingSomething = isMovingAnObject;

		if ( m_isMovingSomething )
		{
			SlowSpeed();
			m_anim.MoveSomething(true);
		}
		else
		{
			MediumSpeed();

			m_anim.Pull(false);
			m_anim.Push(false);

			m_anim.MoveSomething(false);
		}
	}

	/////////////////////////////////////////////////////////////////////////

	public bool IsMovingSomething()
	{
		return m_isMovingSomething;
	}

	/////////////////////////////////////////////////////////////////////////

	public void ReleaseObject()
	{
		if ( m_isMovingSomething )
		{
			releaseObject.Invoke();
		}
	}

	/////////////////////////////////////////////////////////////////////////

	public void AddUsableObject(GameObject newUsable)
	{
		// The copy is placed under m_usableParent at its origin; m_usableObject refers only to the
		// newest copy.
		GameObject newObject = Instantiate(newUsable);
		newObject.transform.parent = m_usableParent;
		newObject.transform.localPosition = Vector3.zero;
		m_usableObject = newObject;
	}

	/////////////////////////////////////////////////////////////////////////

	public void RemoveUsableObject()
	{
		if (m_usableObject != null)
			Destroy(m_usableObject);
	}

	/////////////////////////////////////////////////////////////////////////

	public string GetUsableObject()
	{
		// Returns null when there is no object; otherwise the instance name, which Unity's
		// Instantiate ends with "(Clone)".
		if (m_usableObject == null) 
			return null;
		return m_usableObject.name;
	}

	/////////////////////////////////////////////////////////////////////////

	public void TurnRight()
	{
		if ( !m_facingRight )
			Flip();
	}

	/////////////////////////////////////////////////////////////////////////

	public void TurnLeft()
	{
		if ( m_facingRight )
			Flip();
	}

	/////////////////////////////////////////////////////////////////////////

	private void Flip()
    {
        // Ignored while holding an object, so pushing and pulling keep one facing. Otherwise it
        // rotates 180° about Y, resets the field of view and sets m_flipped for Move.
        if (!m_isMovingSomething)
        {
            m_facingRight = !m_facingRight;

            ResetFieldOfView();

            transform.Rotate(0f, 180f, 0f);

            m_flipped = true;
        }
    }

	/////////////////////////////////////////////////////////////////////////

	private void OnMouseDown()
	{
		// Clicking the character's collider drops a held object.
		ReleaseObject();
	}
}
