/*
 * Lets the player grab and drag a box. A click while close toggles between Select and Release.
 * Select parents the object to the player and turns the player to face it, and Release restores
 * the parent and the player's state. While the box is held, Update shows the far icon and plays a
 * looping sound only on frames where the player's position changes. While it is free, the near
 * icon appears only when detection is on. During a grab, Release is added as a listener to the
 * player's releaseObject event, so the player side can drop the object too.
 */
using UnityEngine;

public class Movable : InteractiveObject
{
    private Transform m_initalParent;
    private Vector3 m_initPosition;
    private Vector3 m_lastPosition;
    private float m_distance;
    private float m_regularSlowSpeed;
    private bool m_detectPlayer;
    private bool m_isMoving;
    private bool m_playerMove;

    public bool m_slow;
    public bool m_isFalling = false;

    private void Awake() {
        base.Awake();
    }

    private void Start() {
        base.Start();
        // Caches the player's slow speed so Release can restore it after a slow object has set it
        // to 0.9.
        m_regularSlowSpeed = m_player.m_slowSpeed;
        m_initalParent = transform.parent;
        m_initPosition = transform.position;
    }

    /// <summary>
    /// Replaces the base Update rather than extending it: no far icon is shown when free, and the
    /// near icon also needs ActiveDetection and a non-falling object.
    /// </summary>
    protected override void Update() {
        if (m_isActive && m_player != null) {
            if (Vector2.Distance(m_player.transform.position, transform.position) < m_minimalDistance)
            {
                m_isClose = true;
            }
            else
            {
                m_isClose = false;
            }
            if (!m_isMoving)
            {
                if (Vector2.Distance(m_player.transform.position, transform.position) < m_maximalDistance)
                {
                    if (m_detectPlayer && m_isClose && m_player.IsReady() && !m_isFalling)
                    {
                        ShowIcon(true);
                    }
                    else {
                        HideIcon();
                    }
                }
                else
                {
                    HideIcon();
                }
            }
            else {
                if (m_soundName != string.Empty)
                {
                    // m_playerMove remembers the last state, so PlayLoopSound and StopLoopSound
                    // run only on a change, not every frame.
                    if (m_lastPosition != m_player.transform.position)
                    {
                        if (!m_playerMove)
                        {
                            SoundsManager.s_instance.PlayLoopSound(m_soundName);
                        }
                        m_playerMove = true;
                    }
                    else
                    {
                        if (m_playerMove)
                        {
                            SoundsManager.s_instance.StopLoopSound();
                        }
                        m_playerMove = false;
                    }
                }
                m_lastPosition = m_player.transform.position;
                
                ShowIcon(false);
            }
        }
    }

    private void OnMouseDown() {
        if (m_isClose){
            // Grabbing requires the player to be grounded and not jumping; the same click on a
            // held object releases it through OnSelect.
            if (m_player.IsGrounded() && !m_player.IsJumping() && !m_isFalling) {
				OnSelect();
			}
		}
	}

    public override void Reinit() {
        // Release runs first so the object is unparented before it is put back at its start
        // position; otherwise it would keep following the player.
        Release();
        transform.position = m_initPosition;
    }

    public override void Desactive() {
    }

    public void OnSelect()
    {
		if (!m_isMoving) {
            if (m_detectPlayer && m_player.CanControl()) {
				Select();
			}
		}
		else {
			Release();
		}
	}

    public void ActiveDetection() {
        m_detectPlayer = true;
    }

    public void CancelDetection() {
        m_detectPlayer = false;
    }

    public bool IsMoving() {
        return m_isMoving;
    }

    private void Select() {
        if (!m_isMoving) {
            if (m_slow) {
                m_player.m_slowSpeed = 0.9f;
            }
            foreach (GameObject go in m_toActive)
            {
                go.SetActive(true);
            }

            foreach (GameObject go in m_toDesactive)
            {
                go.SetActive(false);
            }
            m_player.ReleaseObject();
            m_lastPosition = m_player.transform.position;
            m_isMoving = true;
            // Turns the player toward the object by comparing x positions.
            if (transform.position.x > m_player.transform.position.x)
            {
                m_player.TurnRight();
            }
            else
            {
                m_player.TurnLeft();
            }
            m_distance = m_player.transform.position.x - transform.position.x;
            // Parenting makes the object follow the player's movement without any per-frame
            // copying.
            transform.parent = m_player.transform;
            m_player.MoveObject(true);
            m_player.releaseObject.AddListener(Release);
        }
    }

    private void Release()
    {
        if (m_isMoving)
        {
            m_isMoving = false;
            if (m_slow)
            {
                m_player.m_slowSpeed = m_regularSlowSpeed;
            }
            foreach (GameObject go in m_toActive)
            {
                go.SetActive(false);
            }

            foreach (GameObject go in m_toDesactive)
            {
                go.SetActive(true);
            }
            transform.parent = m_initalParent;
            m_player.MoveObject(false);

            // Removing the listener keeps a later release event from calling this object again.
            m_player.releaseObject.RemoveListener(Release);

            if (m_playerMove)
            {
                SoundsManager.s_instance.StopLoopSound();
                m_playerMove = false;
            }
        }
    }
}
