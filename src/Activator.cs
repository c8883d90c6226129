/*
 * Raises inspector-assigned events whenever this component's object becomes enabled or disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class Activator : MonoBehaviour {

	public UnityEvent onEnable;
	public UnityEvent onDisable;

	private void OnEnable () {
		onEnable.Invoke ();
	}

	private void OnDisable () {
		onDisable.Invoke ();
	}
}
