// Stand-in for the analytics plug-in: Awake sets the static tracker; screen hits are logged and kept,
// never sent (no network).
using System.Collections.Generic;
using UnityEngine;

public class Analytics : MonoBehaviour
{
    public static AnalyticsTracker gua;

    void Awake()
    {
        gua = new AnalyticsTracker();
    }
}

public class AnalyticsTracker
{
    public readonly List<string> m_screenHits = new List<string>();

    public void sendAppScreenHit(string screenName)
    {
        Debug.Log("Screen hit: " + screenName);
        m_screenHits.Add(screenName);
    }
}
