/*
 * A spot that accepts one expected object from the player. While active, each frame it checks
 * whether the player is within m_minimalDistance in XY, grounded and not jumping. If so, it shows
 * the icon, passing true when the held object matches m_expectedObject. ObjectReceived takes the
 * object, runs the animation and sound, and after m_delayEnd seconds swaps the m_toActive and
 * m_toDesactive objects. Reinit restores the starting state. Desactive jumps to the used state
 * without the delay.
 */
using UnityEngine;
using System.Collections;

public class Receptacle : InteractiveObject {

	private bool m_bubbleIsVisible;
	public Animator m_animator;
	public string m_expectedObject;
	public string m_animName = "DoAnim";
	public float m_delayEnd;

	//--------------------------------
	// START AWAKE UPDATE ONTRIGGER
	//--------------------------------

	private void Awake()
	{

		base.Awake ();
	}

	// Use this for initialization
	private void Start () 
	{
		base.Start ();
	}

	protected override void Update () 
	{
		if(m_isActive)
		{
			if(m_player != null)
			{
				// Vector2.Distance drops z, so only the X and Y gap is compared.
				if(Vector2.Distance(m_player.transform.position,this.transform.position) < m_minimalDistance)
				{
					m_isClose = true;
				}
				else
				{
					m_isClose = false;
				}

				// The icon is shown only when the player stands close, on the ground and not
				// mid-jump. Otherwise it is hidden.
				if(m_isClose && m_player.IsGrounded() && !m_player.IsJumping())
				{
					// The check needs a held object whose Contains accepts m_expectedObject.
					// Without a matching object ShowIcon gets false, not a hidden icon.
					if(m_player.GetUsableObject() != null && m_player.GetUsableObject ().Contains(m_expectedObject))
					{
						ShowIcon(true);
					}
					else
					{
						ShowIcon(false);
					}
				}
				else
				{
					HideIcon();
				}
			}
		}
		else
		{
			HideIcon();
		}
	}

	//--------------------------------
	// PLAYER INTERACTION
	//--------------------------------

	public void ObjectReceived()
	{
		// Nothing happens while the player cannot be controlled, so the object stays held.
		if(m_player.CanControl())
		{
			// Clearing m_isActive first makes Update hide the icon, so the object cannot be
			// delivered twice.
			m_isActive = false;
			m_player.ResetAnimator();
			m_player.RemoveUsableObject();

			if(m_animator != null)
			{
				// A trigger and a bool are both set under the same name, so the Animator can react
				// to either parameter type.
				m_animator.SetTrigger(m_animName);
				m_animator.SetBool(m_animName, true);
			}

			if(m_soundName != string.Empty)
			{
				SoundsManager.s_instance.PlayInteractionSound(m_soundName);
			}

			// The coroutine is started by name, so the string must match the WaitAnim method.
			StartCoroutine("WaitAnim");
		}
	}

	//--------------------------------
	// PUBLIC METHODS
	//--------------------------------

	public override void Reinit ()
	{
		m_isActive = true;

		if(m_animator != null)
		{
			// Rebind returns the Animator to its default pose before the object lists are reset.
			m_animator.Rebind();
		}
		this.GetComponent<Collider>().enabled = true;
		foreach(GameObject p_go in m_toActive)
		{
			p_go.SetActive(false);
		}
		foreach(GameObject p_go in m_toDesactive)
		{
			p_go.SetActive(true);
		}

		m_isActive = true;
	}

	public override void Desactive ()
	{
		m_isActive = false;
		if(m_animator != null)
		{
			m_animator.SetTrigger(m_animName);
		}
		// Turning off the collider stops further contact. Unlike WaitAnim, this method leaves
		// m_toActive untouched.
		this.GetComponent<Collider>().enabled = false;
		foreach(GameObject p_go in m_toDesactive)
		{
			p_go.SetActive(false);
		}

		m_isActive = false;
	}

	//--------------------------------
	// PRIVATE METHODS
	//--------------------------------
	private IEnumerator WaitAnim()
	{
		// The swap waits m_delayEnd seconds so that the animation can play first.
		yield return new WaitForSeconds(m_delayEnd);

		foreach(GameObject p_go in m_toActive)
		{
			p_go.SetActive(true);
		}
		foreach(GameObject p_go in m_toDesactive)
		{
			p_go.SetActive(false);
		}
	}
}
