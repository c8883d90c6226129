/*
 * Abstract base for obstacles that can be unblocked, reblocked and reset; every instance starts
 * blocked.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class Blocking : MonoBehaviour
{
	protected bool m_blocked = true;

    public abstract void Deblock();

    public abstract void Block();

    public abstract void Reinit();
}
