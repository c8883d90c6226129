using UnityEngine;

/// <summary>
/// Holds only an inspector reference and has no behaviour of its own.
/// </summary>
public class StopPlayer : MonoBehaviour {

    public UISpeakHimself m_speakHimself;

	// Use this for initialization
	void Start () {
	
	}
	
	
}
