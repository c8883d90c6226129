/*
 * Saves progress once. If a previous puzzle is set, it saves the given part, then the chapter
 * saves at m_savePos or, when that is unset, at the player's current position.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public Transform m_savePos;

	public Puzzle m_previousPuzzle;

	private bool m_saved;

	private GameObject m_player;

	private void Start()
	{
		m_player = GameObject.FindGameObjectWithTag("Player");
	}

	public void Save(Part part)
	{
		if (!m_saved)
		{
			if (m_previousPuzzle != null)
			{
				m_previousPuzzle.SavePart(part);
			}
			if (m_savePos != null)
			{
				ChapterManager.s_instance.Save(m_savePos.position);
			}
			else
			{
				ChapterManager.s_instance.Save(m_player.transform.position);
			}
			m_saved = true;
		}
	}
}
