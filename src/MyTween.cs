/*
 * Each Play method starts an NGUI tween with its Begin, which sets the end value from the
 * argument. It then passes the tween to Set, which fills in the ease method, style and delay. The
 * same tween comes back typed, so a caller such as MgrTool.TweenShake can still change from and
 * to.
 */
using UnityEngine;

/// <summary>
/// Starts an NGUI tween on the object with its ease method, style and delay.
/// </summary>
public class MyTween
{
    public static TweenPosition PositionPlay(GameObject go, float duration, Vector3 to, UITweener.Method method, UITweener.Style style, float delay)
    {
        return Set(TweenPosition.Begin(go, duration, to), method, style, delay);
    }

    public static TweenScale ScalePlay(GameObject go, float duration, Vector3 to, UITweener.Method method, UITweener.Style style, float delay)
    {
        return Set(TweenScale.Begin(go, duration, to), method, style, delay);
    }

    public static TweenRotation RotationPlay(GameObject go, float duration, Quaternion to, UITweener.Method method, UITweener.Style style, float delay)
    {
        return Set(TweenRotation.Begin(go, duration, to), method, style, delay);
    }

    public static TweenAlpha AlphaPlay(GameObject go, float duration, float to, UITweener.Method method, UITweener.Style style, float delay)
    {
        return Set(TweenAlpha.Begin(go, duration, to), method, style, delay);
    }

    /// <summary>
    /// A linear fade that plays once. For example, AlphaPlay(go, 0.3f, 0f, 1f) waits 1 s, then
    /// fades to alpha 0 over 0.3 s.
    /// </summary>
    public static TweenAlpha AlphaPlay(GameObject go, float duration, float to, float delay)
    {
        return AlphaPlay(go, duration, to, UITweener.Method.Linear, UITweener.Style.Once, delay);
    }

    private static T Set<T>(T tween, UITweener.Method method, UITweener.Style style, float delay) where T : UITweener
    {
        tween.method = method;
        tween.style = style;
        tween.delay = delay;
        return tween;
    }
}
