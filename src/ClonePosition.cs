using UnityEngine;

/// <summary>
/// Copies the target's position once at start; it doesn't follow the target after that.
/// </summary>
public class ClonePosition : MonoBehaviour {

	public Transform m_objectToClone;

	// Use this for initialization
	void Start () {
		transform.position = m_objectToClone.position;
	}
}
