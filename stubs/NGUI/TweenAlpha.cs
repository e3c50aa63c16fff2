// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's SpriteRenderer or UIWidget.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        var color = TweenColor.Get(gameObject);
        color.a = Mathf.Lerp(from, to, factor);
        TweenColor.Set(gameObject, color);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = Begin<TweenAlpha>(go, duration);
        tween.from = TweenColor.Get(go).a;
        tween.to = alpha;
        return tween;
    }
}
