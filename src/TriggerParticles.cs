/*
 * When a Player or Enemy enters this trigger, spawns the particle effect named in m_particlesName
 * at the entering collider's position.
 */
using UnityEngine;

public class TriggerParticles : MonoBehaviour {

    public string m_particlesName;

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" || col.tag =="Enemy")
        {
            ParticlesManager.s_instance.LaunchParticles(m_particlesName, col.transform.position);
        }
    }
}
