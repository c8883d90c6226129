/*
 * Shows a monolog by ID only once, passing m_endLevel to UIManager; Reset re-arms it and
 * HideMonolog closes the current monolog.
 */
using UnityEngine;

public class MonologTrigger : MonoBehaviour
{
    public bool m_endLevel;
    public string m_id = string.Empty;
    private bool m_launched = false;

    public void LaunchMonolog() {
        if (!m_launched)
        {
            m_launched = true;
            UIManager.s_instance.LaunchMonolog(m_id, 0, m_endLevel);
        }
    }

    public void HideMonolog() {
        UIManager.s_instance.HideMonolog();
    }

    public void Reset() {
        m_launched = false;
    }
}
