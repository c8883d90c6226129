/*
 * Raises enter and exit events when colliders whose tag is in an allowed list cross this trigger;
 * subclasses reuse the check and events.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerHandler : MonoBehaviour {

	public string[] m_allowedTags;

	public UnityEvent onEnter;
	public UnityEvent onExit;

	// Use this for initialization
    protected void Start () {
		
	}
	
	// Update is called once per frame
	protected void Update () {
		
	}

	void OnTriggerEnter( Collider col )
	{
		if (isAllowed (col.tag))
		{
			onEnter.Invoke ();
		}
	}

	void OnTriggerExit( Collider col )
	{
		if (isAllowed (col.tag))
		{
			onExit.Invoke ();
		}
	}

	/// <summary>
	/// Exact, case-sensitive tag match; an empty list allows nothing.
	/// </summary>
	protected bool isAllowed( string tag )
	{
		foreach (string s in m_allowedTags)
		{
			if (s == tag)
			{
				return true;
			}
		}
		return false;

	}
}
