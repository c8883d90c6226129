/*
 * Holds the player's audio clips and chooses one by action and eGroundType. The land, walk and run
 * getters cover Ground, Street, Metal and Wood. The crawl getter has no Metal case. Every getter
 * returns null for a ground type it does not match. Climb and jump clips are drawn at random from
 * their arrays.
 */
using UnityEngine;

public class PlayerSounds : MonoBehaviour {

	public AudioClip m_damages;
	public AudioClip m_slide;

	public AudioClip m_crawlGround;
	public AudioClip m_crawlStreet;
	public AudioClip m_crawlWood;

    public AudioClip m_landGround;
    public AudioClip m_landStreet;
    public AudioClip m_landMetal;
    public AudioClip m_landWood;

	public AudioClip m_walkGround;
	public AudioClip m_walkStreet;
	public AudioClip m_walkMetal;
	public AudioClip m_walkWood;

	public AudioClip m_runGround;
	public AudioClip m_runStreet;
	public AudioClip m_runMetal;
	public AudioClip m_runWood;

    public AudioClip m_dieSnake;
    public AudioClip m_dieBarrel;

    public AudioClip[] m_climbSounds;
    public AudioClip[] m_jumpSounds;

	public AudioClip GetLandSound(eGroundType type)
	{
		switch(type)
		{
		case eGroundType.Ground:
			return m_landGround;
		case eGroundType.Street:
			return m_landStreet;
		case eGroundType.Metal:
			return m_landMetal;
		case eGroundType.Wood:
			return m_landWood;
		}
		// Any ground type not matched above gives null, so the caller has to handle a missing
		// clip.
		return null;
	}

	/// <summary>
	/// There is no crawl clip for Metal, so GetCrawlSound(eGroundType.Metal) returns null.
	/// </summary>
	public AudioClip GetCrawlSound(eGroundType type)
	{
		switch(type)
		{
		case eGroundType.Ground:
			return m_crawlGround;
		case eGroundType.Street:
			return m_crawlStreet;
		case eGroundType.Wood:
			return m_crawlWood;
		}
		return null;
	}

	public AudioClip GetWalkSound(eGroundType type)
	{
		switch(type)
		{
		case eGroundType.Ground:
			return m_walkGround;
		case eGroundType.Street:
			return m_walkStreet;
		case eGroundType.Metal:
			return m_walkMetal;
		case eGroundType.Wood:
			return m_walkWood;
		}
		return null;
	}

	public AudioClip GetRunSound(eGroundType type)
	{
		switch(type)
		{
		case eGroundType.Ground:
			return m_runGround;
		case eGroundType.Street:
			return m_runStreet;
		case eGroundType.Metal:
			return m_runMetal;
		case eGroundType.Wood:
            return m_runWood;
		}
		return null;
	}

    public AudioClip GetClimbSound()
    {
        // The int Random.Range excludes its upper bound, so with 4 clips the index is 0 to 3. The
        // array needs at least one clip, or index 0 is out of range.
        int random = Random.Range(0,m_climbSounds.Length);
        return m_climbSounds[random];
    }

    public AudioClip GetJumpSound()
    {
        // The same rule applies here: at least one jump clip is required.
        int random = Random.Range(0, m_jumpSounds.Length);
        return m_jumpSounds[random];
    }
}
