/*
 * Shows and removes the tutorial hints for moving, jumping, hitting and crawling, each as an NGUI
 * child built from a prefab. Update checks each hint whose GameState flag is still false. The move
 * hint comes back ten seconds after it was removed, and the other hints appear and vanish with
 * what the field-of-view and feet detectors report. The Completed methods remove a hint and set
 * its flag, after which Update never shows it again. The jump and crawl methods set their flag
 * only while their hint is on screen.
 */
using UnityEngine;

public class UITutoManager : MonoBehaviour {

	public static UITutoManager s_instance;

	public FieldOfView m_fieldOfView;

	public FieldOfView m_feetDetector;

	public GameObject m_prefabMove;

	public GameObject m_prefabJump;

	public GameObject m_prefabHit;

	public GameObject m_prefabCrawl;

	private GameObject m_tutoMove;

	private GameObject m_tutoJump;

	private GameObject m_tutoHit;

	private GameObject m_tutoHitBis;

	private GameObject m_tutoCrawl;

	private int m_hitCpt;

	private float m_delayTutoMove = 10f;

	/// <summary>
	/// Starts equal to m_delayTutoMove, so the move hint is due on the first Update.
	/// </summary>
	private float m_currentTimeTutoMove = 10;

	private int m_hitNumber = 2;
	// Use this for initialization
	void Awake () {
		s_instance = this;
	}

		void Start () {

			if (!GameState.s_tutoMoveCompleted) {
				DisplayMoveTuto ();
			}

	}
	
	// Update is called once per frame
	void Update () {
		
		if (!GameState.s_tutoMoveCompleted) {	
			if (m_tutoMove == null) {
				// Counts only while no move hint exists; a visible hint keeps resetting the timer
				// to 0.
				if(m_currentTimeTutoMove >= m_delayTutoMove) {
					m_currentTimeTutoMove =0;
					DisplayMoveTuto();
				}else{
					m_currentTimeTutoMove += Time.deltaTime;
				}
			}else {
				m_currentTimeTutoMove = 0;
			}
		}
		
		if (!GameState.s_tutoJumpCompleted) {
			if (m_tutoJump == null) {
				// The hint appears when ContainsOnly matches Climb or Interactive. It is removed
				// only once Contains finds neither, so it stays up while either tag is still
				// present.
				if(m_feetDetector.ContainsOnly("Climb") || m_feetDetector.ContainsOnly("Interactive")){
					m_tutoJump = NGUITools.AddChild(gameObject,m_prefabJump);
				}
			}else if(!m_feetDetector.Contains("Climb") && !m_feetDetector.Contains("Interactive")){
				// A destroyed Unity object compares equal to null, so on a later frame the branch
				// above can build the hint again.
				NGUITools.Destroy(m_tutoJump);
			}
		}

		if (!GameState.s_tutoHitCompleted) {
			if (m_tutoHit == null) {
				if(m_fieldOfView.ContainsOnly("Enemy")){
					m_tutoHit = NGUITools.AddChild(gameObject,m_prefabHit);
				}
			}else if(!m_fieldOfView.Contains("Enemy")){
				NGUITools.Destroy(m_tutoHit);
			}
		}

		if (!GameState.s_tutoHitBisCompleted) {
			if (m_tutoHitBis == null) {
				if(m_fieldOfView.ContainsOnly("Destroyable")){
					// The second hit hint reuses the hit prefab for Destroyable objects.
					m_tutoHitBis = NGUITools.AddChild(gameObject,m_prefabHit);
				}
			}else if(!m_fieldOfView.Contains("Destroyable")){
				NGUITools.Destroy(m_tutoHitBis);
			}
		}

		if (!GameState.s_tutoCrawlCompleted) {
			if (m_tutoCrawl == null) {
				if(m_feetDetector.ContainsOnly("Crawl") || m_feetDetector.ContainsOnly("Interactive")){
					m_tutoCrawl = NGUITools.AddChild(gameObject,m_prefabCrawl);
				}
			}else if(!m_feetDetector.Contains("Crawl") && !m_feetDetector.Contains("Interactive")){
				NGUITools.Destroy(m_tutoCrawl);
			}
		}	
	}

	public void Reinit() {
	}

	public void DisplayMoveTuto() {
		if (m_tutoMove == null) {
			m_tutoMove = NGUITools.AddChild (gameObject, m_prefabMove);		
		}
	}

	public void HideTutoMove() {
		if(m_tutoMove != null) {
			// Resetting the timer makes the hint return m_delayTutoMove seconds after being
			// hidden.
			ResetTimeMove();
			NGUITools.Destroy (m_tutoMove);
		}
	}

	public void ResetTimeMove(){
		m_currentTimeTutoMove=0;
	}

	public void CompletedMoveTuto() {

		if (m_tutoMove != null) {
			NGUITools.Destroy (m_tutoMove);
		}
		GameState.s_tutoMoveCompleted = true;
	}

	public void CompletedJumpTuto() {
		if (m_tutoJump != null) {
			NGUITools.Destroy (m_tutoJump);
			GameState.s_tutoJumpCompleted = true;
		}
	}

	public void CompletedHitTuto() {
		if (m_tutoHit != null) {		
			NGUITools.Destroy (m_tutoHit);
		}
		GameState.s_tutoHitCompleted = true;
	}

	public void CompletedHitBisTuto() {
		if(m_tutoHitBis != null){
			NGUITools.Destroy(m_tutoHitBis);
		}
		GameState.s_tutoHitBisCompleted = true;
	}

	public void CompletedCrawlTuto() {
		if(m_tutoCrawl != null){
			NGUITools.Destroy(m_tutoCrawl);
			GameState.s_tutoCrawlCompleted = true;
		}
	}
}
