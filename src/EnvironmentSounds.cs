/*
 * Holds the environment, music, pipe and loop audio clips assigned in the Inspector. Other code
 * reads the clips straight from its fields. Drawbridge and Plateform, for example, reach them
 * through SoundsManager.s_instance.m_enviroSounds before calling PlayOneShot. No field has any
 * logic or default behind it, so an unassigned clip stays null wherever it is read.
 */
using UnityEngine;

public class EnvironmentSounds : MonoBehaviour {

	public AudioClip m_puzzleMusic;
	public AudioClip m_runnerMusic;
	public AudioClip m_destroyBox;
	public AudioClip m_leverage;
	public AudioClip m_inventory;
	public AudioClip m_woodDoor;
	public AudioClip m_lockedDoor;
	public AudioClip m_tent;
	public AudioClip m_cabinet;
	public AudioClip m_stairs;
	public AudioClip m_take;
	public AudioClip m_cobra;
	public AudioClip m_splash;
	public AudioClip m_declic;
	public AudioClip m_shot;
	public AudioClip m_valve;
	public AudioClip m_paintCuve;
	public AudioClip m_ratKillerCuve;
	public AudioClip m_goodCode;
	public AudioClip m_wrongCode;
    public AudioClip m_movingBox;
    public AudioClip m_boxGoDown;
    public AudioClip m_elevatorUp;
    public AudioClip m_elevatorDown;
    public AudioClip m_shortCircuit;
    public AudioClip m_bigElevator;
    public AudioClip m_runnerDoor;
    public AudioClip m_runnerDoorOpen;
    /// <summary>
    /// Read by Drawbridge.Active, which plays it at half volume.
    /// </summary>
    public AudioClip m_drawbridge;
    /// <summary>
    /// Read by Plateform.Active when the platform starts its translation.
    /// </summary>
    public AudioClip m_plateform;
    public AudioClip m_repaire;

    //cobra
    public AudioClip m_cobraAttack;
    public AudioClip m_cobraDie;

    // new tuto
    public AudioClip m_trunk;
    public AudioClip m_openBox;

    // pipe
    public AudioClip m_planeGood;
    public AudioClip m_planeMedium;
    public AudioClip m_boatMedium;
    public AudioClip m_boatGood;
    public AudioClip m_truckGood;
    public AudioClip m_truckMedium;
    public AudioClip m_transportWrong;
    public AudioClip m_paint;
    public AudioClip m_allPipes;
    public AudioClip m_gasPipesClosed;

    // loop sounds
    public AudioClip m_elevatorLoop;
    public AudioClip m_boxPullMecanism;
    public AudioClip m_moveBoxLoop;
    public AudioClip m_moveTrunkLoop;


}
