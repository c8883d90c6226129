/*
 * Holds the particle prefabs and spawns a copy of one at a world position. It is reached through
 * the static s_instance, which Awake sets. LaunchParticles maps the names "Splash" and "Dust" to
 * LaunchSplash and LaunchDust.
 */
using UnityEngine;

public class ParticlesManager : MonoBehaviour {

	public static ParticlesManager s_instance;

	// particles prefab
	public GameObject m_splashPrefab;
	public GameObject m_dustPrefab;

	//--------------------------------
	// START AWAKE UPDATE ONTRIGGER
	//--------------------------------

	private void Awake()
	{
		// If several managers wake, the last one to run Awake is the one left in s_instance.
		s_instance = this;
	}

    //--------------------------------
    // PUBLIC METHODS
    //--------------------------------

    public void LaunchSplash(Vector3 pos)
    {
        // Spawned copies are never destroyed here.
        GameObject p_splash = Instantiate(m_splashPrefab);
        p_splash.transform.position = pos;
    }

    public void LaunchDust(Vector3 pos)
    {
        GameObject p_dust = Instantiate(m_dustPrefab);
        p_dust.transform.position = pos;
    }

    public void LaunchParticles(string nameParticles, Vector3 pos)
    {
        // Any other name, including a wrong case such as "splash", falls through and spawns
        // nothing.
        switch(nameParticles)
        {
            case "Splash":
                LaunchSplash(pos);
                break;
            case "Dust":
                LaunchDust(pos);
                break;

        }
    }   
}
