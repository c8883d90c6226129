/*
 * A central audio player exposed as a static singleton. Awake adds five AudioSources to its
 * GameObject: music, footsteps, one-shot player sounds, one-shot interaction sounds, and one
 * looping mechanism channel. Callers pick a sound by string key. Each Play method maps the key to
 * a clip from the PlayerSounds or EnvironmentSounds asset, sets a per-clip volume and plays it;
 * most of them log unknown keys. Footstep clips depend on the current ground type and on which of
 * the ChapterManager or RunnerManager singletons exists.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake to the most recently awoken instance, so it is null until a SoundsManager has
	/// awoken.
	/// </summary>
	public static SoundsManager s_instance;
	
	AudioSource m_stepAudio;
	/// <summary>
	/// Restored by PauseSound(false), because pausing silences footsteps through their volume
	/// rather than by pausing them.
	/// </summary>
	private float m_stepVolume = 0.2f;
	AudioSource m_playerAudio;
	AudioSource m_interactionAudio;
	AudioSource m_musicAudio;
	AudioSource m_loopAudio;
	
	/// <summary>
	/// ChangeGroundType compares against this and does nothing when the incoming type is equal, so
	/// walking on the same ground does not restart the step loop.
	/// </summary>
	public eGroundType m_currentGroundType;
	
	public PlayerSounds m_playerSounds;
	public EnvironmentSounds m_enviroSounds;
	
	/// <summary>
	/// The starting music volume, and the value EnableMusic(true) restores.
	/// </summary>
	float m_musicVolume = 0.3f;
	
	void Awake ()
	{
		s_instance = this;
		
		m_musicAudio = this.gameObject.AddComponent<AudioSource>();
		m_musicAudio.volume = m_musicVolume;
		m_musicAudio.loop = true;
		m_musicAudio.playOnAwake = true;
		
		// The footstep clip loops for as long as the source plays. PlayStepSound and StopStepSound
		// start and stop it.
		m_stepAudio = this.gameObject.AddComponent<AudioSource>();
		m_stepAudio.volume = m_stepVolume;
		m_stepAudio.loop = true;
		m_stepAudio.playOnAwake = false;
		
		m_playerAudio = this.gameObject.AddComponent<AudioSource>();
		m_playerAudio.volume = 1f;
		m_playerAudio.loop = false;
		m_playerAudio.playOnAwake = false;
		
		m_interactionAudio = this.gameObject.AddComponent<AudioSource>();
		m_interactionAudio.volume = 0.8f;
		m_interactionAudio.loop = false;
		m_interactionAudio.playOnAwake = false;
		
		m_loopAudio = this.gameObject.AddComponent<AudioSource>();
		m_loopAudio.volume = 1f;
		m_loopAudio.loop = true;
		m_loopAudio.playOnAwake = false;
	}

	/// <summary>
	/// An unrecognised type keeps the clip that was already assigned and still calls Play, so it
	/// restarts the current music from the beginning.
	/// </summary>
	public void PlayMusic (string type)
	{
		switch (type) {
		case "Puzzle":
			m_musicAudio.clip = m_enviroSounds.m_puzzleMusic;
			break;
		case "Runner":
			m_musicAudio.clip = m_enviroSounds.m_runnerMusic;
			break;
		}
		m_musicAudio.Play();
	}
	
	public void StopMusic ()
	{
		m_musicAudio.Stop();
	}
	
	public void PlayPlayerSound (string soundName, eGroundType type)
	{
		AudioClip clipToPlay = null;
		
		// Stops the previous player sound so the new one does not stack on it.
		if (m_playerAudio.isPlaying)
		{
			m_playerAudio.Stop();
		}
		
		switch (soundName)
		{
		case "Damage":
			clipToPlay = m_playerSounds.m_damages;
			m_playerAudio.volume = 1f;
			break;
		case "Barrel":
			clipToPlay = m_playerSounds.m_dieBarrel;
			m_playerAudio.volume = 1f;
			break;
		case "Snake":
			clipToPlay = m_playerSounds.m_dieSnake;
			m_playerAudio.volume = 1f;
			break;
		case "Slide":
			clipToPlay = m_playerSounds.m_slide;
			m_playerAudio.volume = 0.3f;
			break;
		case "Crawl":
			// Crawl and Land pick a clip from the ground type passed in. Jump and Climb ignore it.
			clipToPlay = m_playerSounds.GetCrawlSound (type);
			m_playerAudio.volume = 0.5f;
			break;
		case "Land":
			clipToPlay = m_playerSounds.GetLandSound (type);
			m_playerAudio.volume = 0.5f;
			break;
		case "Jump":
			clipToPlay = m_playerSounds.GetJumpSound ();
			m_playerAudio.volume = 0.4f;
			break;
		case "Climb":
			clipToPlay = m_playerSounds.GetClimbSound ();
			m_playerAudio.volume = 0.5f;
			break;
		}
		
		if (clipToPlay != null)
		{
			// PlayOneShot scales by the source's volume, so the per-case volume set above applies
			// to this sound.
			m_playerAudio.clip = clipToPlay;
			m_playerAudio.PlayOneShot (clipToPlay);
		}
		else
		{
			Debug.Log ("Sound " + soundName + " not found !");
		}
		
	}
	
	public void PlayInteractionSound (string soundName)
	{
		AudioClip clipToPlay = null;
		// Reset to 0.8 on every call so a quieter case does not carry over. For example, after
		// Cobra at 0.3, a later DestroyBox plays at 0.8 again.
		m_interactionAudio.volume = 0.8f;
		
		switch (soundName)
		{
		case "DestroyBox":
			clipToPlay = m_enviroSounds.m_destroyBox;
			break;
		case "Levier":
			clipToPlay = m_enviroSounds.m_leverage;
			break;
		case "Inventory":
			clipToPlay = m_enviroSounds.m_inventory;
			break;
		case "WoodDoor":
			clipToPlay = m_enviroSounds.m_woodDoor;
			break;
		case "Tent":
			clipToPlay = m_enviroSounds.m_tent;
			break;
		case "Cabinet":
			clipToPlay = m_enviroSounds.m_cabinet;
			break;
		case "Stairs":
			clipToPlay = m_enviroSounds.m_stairs;
			break;
		case "Take":
			clipToPlay = m_enviroSounds.m_take;
			break;
		case "Cobra":
			clipToPlay = m_enviroSounds.m_cobra;
			m_interactionAudio.volume = 0.3f;
			break;
		case "Splash":
			clipToPlay = m_enviroSounds.m_splash;
			break;
		case "Declic":
			clipToPlay = m_enviroSounds.m_declic;
			break;
		case "Shot":
			clipToPlay = m_enviroSounds.m_shot;
			break;
		case "Valve":
			clipToPlay = m_enviroSounds.m_valve;
			break;
		case "Paint":
			clipToPlay = m_enviroSounds.m_paintCuve;
			break;
		case "RatKiller":
			clipToPlay = m_enviroSounds.m_ratKillerCuve;
			break;
		case "GoodCode":
			clipToPlay = m_enviroSounds.m_goodCode;
			break;
		case "WrongCode":
			clipToPlay = m_enviroSounds.m_wrongCode;
			break;
		case "PlaneGood":
			clipToPlay = m_enviroSounds.m_planeGood;
			break;
		case "PlaneMedium":
			clipToPlay = m_enviroSounds.m_planeMedium;
			break;
		case "BoatGood":
			clipToPlay = m_enviroSounds.m_boatGood;
			break;
		case "BoatMedium":
			clipToPlay = m_enviroSounds.m_boatMedium;
			break;
		case "TruckGood":
			clipToPlay = m_enviroSounds.m_truckGood;
			break;
		case "TruckMedium":
			clipToPlay = m_enviroSounds.m_truckMedium;
			break;
		case "TransportWrong":
			clipToPlay = m_enviroSounds.m_transportWrong;
			break;
		case "FillPaint":
			clipToPlay = m_enviroSounds.m_paint;
			break;
		case "AllPipes":
			clipToPlay = m_enviroSounds.m_allPipes;
			m_interactionAudio.volume = 0.5f;
			break;
		case "PipesClosed":
			clipToPlay = m_enviroSounds.m_gasPipesClosed;
			break;
		case "RopeBox":
			clipToPlay = m_enviroSounds.m_boxGoDown;
			break;
		case "ShortCircuit":
			clipToPlay = m_enviroSounds.m_shortCircuit;
			break;
		case "RunnerDoor":
			m_interactionAudio.volume = 1f;
			clipToPlay = m_enviroSounds.m_runnerDoor;
			break;
		case "RunnerDoorOpen":
			m_interactionAudio.volume = 1f;
			clipToPlay = m_enviroSounds.m_runnerDoorOpen;
			break;
		case "LockedDoor":
			clipToPlay = m_enviroSounds.m_lockedDoor;
			break;
		case "Repaire":
			clipToPlay = m_enviroSounds.m_repaire;
			break;
		case "CobraAttack":
			clipToPlay = m_enviroSounds.m_cobraAttack;
			break;
		case "CobraDie":
			m_interactionAudio.volume = 0.35f;
			clipToPlay = m_enviroSounds.m_cobraDie;
			break;
		case "Trunk":
			m_interactionAudio.volume = 1f;
			clipToPlay = m_enviroSounds.m_trunk;
			break;
		case "OpenBox":
			m_interactionAudio.volume = 0.3f;
			clipToPlay = m_enviroSounds.m_openBox;
			break;
		}
		
		if (clipToPlay != null)
		{
			m_interactionAudio.clip = clipToPlay;
			m_interactionAudio.PlayOneShot (clipToPlay);
		}
		else
		{
			Debug.Log ("Sound " + soundName + " not found !");
		}
	}
	
	/// <summary>
	/// One loop at a time: assigning a new clip and calling Play replaces any loop already running.
	/// An unknown key leaves the current loop playing and only logs.
	/// </summary>
	public void PlayLoopSound (string soundName)
	{
		AudioClip clip = null;
		switch (soundName)
		{
		case "Elevator":
			m_loopAudio.volume = 0.9f;
			clip = m_enviroSounds.m_elevatorLoop;
			break;
		case "Pince":
			m_loopAudio.volume = 0.65f;
			clip = m_enviroSounds.m_movingBox;
			break;
		case "BoxPull":
			m_loopAudio.volume = 0.5f;
			clip = m_enviroSounds.m_boxPullMecanism;
			break;
		case "MoveBox":
			m_loopAudio.volume = 1f;
			clip = m_enviroSounds.m_moveBoxLoop;
			break;
		case "MoveTrunk":
			m_loopAudio.volume = 0.6f;
			clip = m_enviroSounds.m_moveTrunkLoop;
			break;
		}
		
		if (clip != null)
		{
			m_loopAudio.clip = clip;
			m_loopAudio.Play();
		}
		else
		{
			Debug.Log ("Sound " + soundName + " not found !");
		}
		
	}
	
	public void StopLoopSound ()
	{
		if (m_loopAudio.isPlaying)
		{
			m_loopAudio.Stop();
		}
	}
	
	/// <summary>
	/// Walk clips are used when a ChapterManager exists, otherwise run clips when a RunnerManager
	/// exists. With neither, or with no clip for the type, the steps stay stopped but the new type
	/// is still recorded, so a later call with the same type returns early.
	/// </summary>
	public void ChangeGroundType (eGroundType newType)
	{
		if (newType != m_currentGroundType)
		{
			StopStepSound();
			
			m_currentGroundType = newType;
			AudioClip clip = null;
			
			if (ChapterManager.s_instance != null)
			{
				clip = m_playerSounds.GetWalkSound (newType);
			}
			else if (RunnerManager.s_instance != null)
			{
				clip = m_playerSounds.GetRunSound (newType); 
			}
			
			if (clip != null)
			{
				m_stepAudio.clip = clip;
				PlayStepSound();
			}
		}
	}
	
	/// <summary>
	/// Guarded so repeated calls do not restart the loop from its beginning.
	/// </summary>
	public void PlayStepSound ()
	{
		if (!m_stepAudio.isPlaying)
		{
			m_stepAudio.Play();
		}
	}
	
	public void StopStepSound ()
	{
		// The null check tolerates a call made before Awake has created the source.
		if (m_stepAudio != null && m_stepAudio.isPlaying)
		{
			m_stepAudio.Stop();
		}
	}
	
	/// <summary>
	/// Mutes through volume instead of stopping, so the track keeps its position and becomes
	/// audible again when re-enabled.
	/// </summary>
	public void EnableMusic (bool b)
	{
		if (b)
		{
			m_musicAudio.volume = m_musicVolume;
		}
		else
		{
			m_musicAudio.volume = 0f;
		}
	}
	
	/// <summary>
	/// Music is not affected here. Footsteps are muted through volume, while the other three
	/// channels are paused and later resume from where they stopped.
	/// </summary>
	public void PauseSound (bool b)
	{
		if (b)
		{
			m_stepAudio.volume = 0f;
			m_playerAudio.Pause();
			m_interactionAudio.Pause();
			m_loopAudio.Pause();
		}
		else
		{
			m_stepAudio.volume = m_stepVolume;
			m_playerAudio.UnPause();
			m_interactionAudio.UnPause();
			m_loopAudio.UnPause();
		}
	}
}
