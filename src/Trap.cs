/*
 * A trigger zone that reacts the first time the Player enters it, or every time if m_oneTime is
 * false. On entry it spawns the optional effect, plays the named sound and kills the player. In a
 * runner level the death goes through RunnerManager, as a fall for holes or a snake death.
 * Elsewhere it goes through ChapterManager when a GameManager exists.
 */
using UnityEngine;

public class Trap : MonoBehaviour {

	public GameObject m_effect;
	public bool m_deadly = true;
	public bool m_oneTime = true;
	public bool m_hole;
	public string m_soundName;

	private bool m_trapped;

	//--------------------------------
	// START AWAKE UPDATE ONTRIGGER
	//--------------------------------

	private void Start () 
	{
		Init();
	}

	/// <summary>
	/// Virtual so that subclasses can reset more state. Start calls it once.
	/// </summary>
	public virtual void Init()
	{
		m_trapped = false;
	}

	private void OnTriggerEnter(Collider col)
	{
		CheckCollision(col.tag);
	}

	//--------------------------------
	// PRIVATE METHODS
	//--------------------------------

	protected void LauchEffect()
	{
		if(m_effect != null)
		{
			GameObject p_effect = Instantiate(m_effect);
			// The effect appears half a unit above the trap and half a unit toward negative z.
			p_effect.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z - 0.5f);
		}
	}

	protected virtual void CheckCollision(string nameCol)
	{
		if(nameCol == "Player" && !m_trapped)
		{
			// With m_oneTime false, m_trapped stays false and every entry fires again.
			if(m_oneTime)
			{
				m_trapped = true;
			}
			
			if(m_effect != null)
			{
				LauchEffect();
			}
			
			// This compares against string.Empty only, so a null name still reaches
			// PlayInteractionSound.
			if(m_soundName != string.Empty)
			{
				SoundsManager.s_instance.PlayInteractionSound(m_soundName);
			}
			
			if(RunnerManager.s_instance != null)
			{
				// In runner mode a trap with m_deadly false only plays its effect and sound.
				if(m_deadly)
				{
					if(m_hole)
					{
						RunnerManager.s_instance.PlayerFall();
					}
					else
					{
						RunnerManager.s_instance.PlayerDie("Snake");
					}
				}
			}
			else if(GameManager.s_instance != null)
			{
				ChapterManager.s_instance.PlayerDie();
			}
		}
	}
}
