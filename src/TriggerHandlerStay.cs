/*
 * Also raises the enter event on every physics step while an allowed collider stays inside.
 */
using UnityEngine;

public class TriggerHandlerStay : TriggerHandler
{
    void OnTriggerStay(Collider col)
    {
        if (isAllowed(col.tag))
        {
            onEnter.Invoke();
        }
    }
}
