/*
 * Tracks which parts of a puzzle are solved, keeping one bool per part in the shared static
 * GameState.s_currentParts list. Active resets that list to one false per part. Init then shows or
 * hides each Part from the stored flags. SavePart hides a finished part and records it. Once every
 * part is counted, SavePart calls Block on m_bloking instead. Solved and Block forward to the
 * optional Blocking.
 */
using UnityEngine;

public class Puzzle : MonoBehaviour {

	public Part[] m_parts;
	public bool m_isSolved;
    public Blocking m_bloking;
    private int m_partSolved;

	//--------------------------------
	// PUBLIC METHODS
	//--------------------------------

	public void Init()
	{
        Debug.Log("Init puzzle");
        Debug.Log("nb part = "+m_parts.Length);

		// The loop runs over the stored list, so it assumes s_currentParts has as many entries as
		// m_parts. Otherwise m_parts[i] can go out of range.
		for(int i=0; i<GameState.s_currentParts.Count;i++)
		{
			if(GameState.s_currentParts[i])
			{
                Debug.Log("Desactive part = "+i);
                m_partSolved++;
				m_parts[i].Desactive();
			}
			else
			{
				Debug.Log("Active part = "+i);
                m_parts[i].Active();
			}
		}
	}

    public void Active()
    {
        // The old state is cleared first so that stale flags from another puzzle do not remain.
        GameState.s_currentParts.Clear();
        for(int i=0;i< m_parts.Length;i++)
        {
            GameState.s_currentParts.Add(false);
        }
    }

    public void Desactive()
    {
        for (int i = 0; i < m_parts.Length; i++)
        {

            m_parts[i].Desactive();
        }
        Block();
        m_isSolved = true;
    }

    public void SavePart(Part part)
    {
        // The part must be in m_parts. Otherwise the index is -1 and m_parts[index] throws.
        int index = GetIndexForPart(part);
        Debug.Log("Save Part " + index);
        m_parts[index].Desactive();
        m_partSolved++;
        // Example: with 3 parts, the third save makes m_partSolved 3 and calls Block. The first
        // two only set their flags in GameState.
        if (m_partSolved >= m_parts.Length)
        {
            Block();
        }
        else
        {
            GameState.s_currentParts[index] = true;
        }
    }

	public void Solved()
	{
		m_isSolved = true;
        if (m_bloking != null)
        {
            m_bloking.Deblock();
        }
	}

	public void Block()
	{
        if (m_bloking != null)
        {
            m_bloking.Block();
        }
	}

    /// <summary>
    /// Compares by reference and returns the first match, or -1 if there is none.
    /// </summary>
    private int GetIndexForPart(Part part)
    {
        for(int i=0; i< m_parts.Length; i++)
        {
            if(m_parts[i] == part)
            {
                return i;
            }
        }
        return -1;
    }
}
