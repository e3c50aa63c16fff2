// Stand-in for NGUI's UITweener: the base of the tweens. An enabled tween waits its delay, then
// moves its value from "from" to "to" over duration, eased by method; a Once tween stops at "to"
// and disables itself, Loop starts over, PingPong goes back and forth.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;
    public float delay = 0f;

    private float m_Elapsed; // seconds played since the start, the delay included

    void Update()
    {
        m_Elapsed += Time.deltaTime;
        if (m_Elapsed < delay) return;
        float factor = duration > 0f ? (m_Elapsed - delay) / duration : 1f;
        if (style == Style.Once)
        {
            if (factor >= 1f)
            {
                OnUpdate(1f);
                enabled = false;
                return;
            }
        }
        else if (style == Style.Loop)
        {
            factor -= Mathf.Floor(factor);
        }
        else
        {
            factor = factor % 2f;
            if (factor > 1f) factor = 2f - factor;
        }
        OnUpdate(Ease(factor));
    }

    float Ease(float t)
    {
        switch (method)
        {
            case Method.EaseIn: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            case Method.EaseOut: return Mathf.Sin(t * Mathf.PI * 0.5f);
            case Method.EaseInOut: return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
            case Method.BounceIn: return 1f - BounceOut(1f - t);
            default: return t;
        }
    }

    static float BounceOut(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    /// <summary>
    /// Back to the start: the value is set to "from" and the next play begins with the delay.
    /// </summary>
    public void ResetToBeginning()
    {
        m_Elapsed = 0f;
        OnUpdate(0f);
    }

    /// <summary>
    /// Sets the value at the eased factor (0 is "from", 1 is "to").
    /// </summary>
    protected abstract void OnUpdate(float factor);

    /// <summary>
    /// The tween of type T on go (added on first use), set to play once over duration with no
    /// delay; the caller sets from and to.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
    {
        var tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.method = Method.Linear;
        tween.style = Style.Once;
        tween.delay = 0f;
        tween.m_Elapsed = 0f;
        tween.enabled = true;
        return tween;
    }
}
