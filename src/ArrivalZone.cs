/*
 * Exposes a method that asks the chapter manager to play the ending.
 */
using UnityEngine;

public class ArrivalZone : MonoBehaviour {

    public void LauchEnd()
    {
        ChapterManager.s_instance.PlayEnding();
    }
}
