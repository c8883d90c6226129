// Stand-in for the NGUI interface kit's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenColor),
// EventDelegate and NGUITools: tweens play over frames after their delay, then stop and run onFinished.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback m_callback;

    public EventDelegate(Callback call) { m_callback = call; }

    public void Execute() { if (m_callback != null) m_callback(); }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }

    public override bool Equals(object obj)
    {
        return obj is EventDelegate d && Equals(d.m_callback, m_callback) || obj is Callback c && Equals(c, m_callback);
    }

    public override int GetHashCode() { return m_callback == null ? 0 : m_callback.GetHashCode(); }
}

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float m_factor;
    private float m_direction = 1f;
    private bool m_running;
    private float m_startTime;

    public float tweenFactor { get { return m_factor; } set { m_factor = Mathf.Clamp01(value); } }

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        m_direction = forward ? 1f : -1f;
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        m_running = false;
        m_factor = m_direction > 0f ? 0f : 1f;
        OnUpdate(m_factor);
    }

    public void AddOnFinished(EventDelegate.Callback call) { onFinished.Add(new EventDelegate(call)); }
    public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }
    public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }

    protected void Update()
    {
        if (!m_running)
        {
            m_running = true;
            m_startTime = Time.time + delay;
        }
        if (Time.time < m_startTime - 1e-4f) return;
        m_factor = duration > 0f ? Mathf.Clamp01(m_factor + m_direction * Time.deltaTime / duration) : (m_direction > 0f ? 1f : 0f);
        OnUpdate(m_factor);
        if ((m_direction > 0f && m_factor >= 1f) || (m_direction < 0f && m_factor <= 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : Mathf.Lerp(from, to, tweenFactor); }
        // Without a UIRect the set value is dropped in this stub, while NGUI's TweenAlpha can also
        // fade a SpriteRenderer or a renderer's material.
        set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
    }

    protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localPosition = from + (to - from) * factor; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = from + (to - from) * factor; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, factor);
    }
}

public static class NGUITools
{
    // A copy of the prefab under the parent, keeping its local position, rotation and scale.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // NGUI resets the copy's local position, rotation and scale to zero, identity and one, but
        // this stub keeps the prefab's values. A null parent throws here, where NGUI returns the
        // copy without a parent.
        GameObject go = Object.Instantiate(prefab, parent.transform);
        go.layer = parent.layer;
        return go;
    }

    public static void Destroy(Object obj)
    {
        if (obj is GameObject go) go.transform.parent = null;
        Object.Destroy(obj);
    }
}
