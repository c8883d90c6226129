/*
 * Moves the player back and forth between two points, one way per call. The first call goes to
 * m_secondPosition, fires onGo, shows m_toActive and hides m_toDesactive. The next call goes back
 * to m_firstPosition, fires onBack and reverses both lists. Control is switched off around the
 * move and back on before the method returns.
 */
using UnityEngine;
using UnityEngine.Events;

public class Teleportation : InteractiveObject {

	public Transform m_firstPosition;
	public Transform m_secondPosition;
	public UnityEvent onGo;
	public UnityEvent onBack;
	/// <summary>
	/// true means the next call goes to the second position.
	/// </summary>
	private bool m_first = true;

	//--------------------------------
	// PUBLIC METHODS
	//--------------------------------

	public void Interaction()
	{
		if(m_first)
		{
			m_first = false;
			ChapterManager.s_instance.ActiveControl(false);
			m_player.SetPosition(m_secondPosition.position);
			// A UnityEvent field filled in by the Inspector is normally not null. The check still
			// guards a field that was never serialized.
			if(onGo != null){ onGo.Invoke();}

			foreach(GameObject p_go in m_toActive)
			{
				p_go.SetActive(true);
			}
			foreach(GameObject p_go in m_toDesactive)
			{
				p_go.SetActive(false);
			}
		}
		else
		{
			m_first = true;
			ChapterManager.s_instance.ActiveControl(false);
			m_player.SetPosition(m_firstPosition.position);
			if(onBack != null){ onBack.Invoke();}
			foreach(GameObject p_go in m_toActive)
			{
				p_go.SetActive(false);
			}
			foreach(GameObject p_go in m_toDesactive)
			{
				p_go.SetActive(true);
			}
		}
		// This runs in the same call as ActiveControl(false), so control is off only while this
		// method runs.
		ChapterManager.s_instance.ActiveControl(true);
	}
	/// <summary>
	/// Both overrides are empty, so m_first keeps its value and the next call still alternates.
	/// </summary>
	public override void Reinit ()
	{
	}

	public override void Desactive ()
	{
	}
}
