/*
 * Switches a puzzle piece between two states. Active shows every m_partItems object and hides the
 * optional m_resultItems. Desactive does the reverse.
 */
using UnityEngine;

public class Part : MonoBehaviour
{
    /// <summary>
    /// Each element must be set: a null entry throws in the loops below.
    /// </summary>
    public GameObject[] m_partItems;
    public GameObject m_resultItems;

    //--------------------------------
    // PUBLIC METHODS
    //--------------------------------

    public void Active()
    {
        foreach (GameObject go in m_partItems)
        {
            go.SetActive(true);
        }
        // m_resultItems is optional, so a part with no result object only toggles its items.
        if (m_resultItems != null)
        {
            m_resultItems.SetActive(false);
        }
    }

    public void Desactive()
    {
        foreach (GameObject go in m_partItems)
        {
            go.SetActive(false);
        }
        if (m_resultItems != null)
        {
            m_resultItems.SetActive(true);
        }
    }
}
