// Stand-in for NGUI's TweenColor: tweens the color of the object's SpriteRenderer or UIWidget.
using UnityEngine;

/// <summary>
/// This stub colours only a SpriteRenderer or a UIWidget. NGUI's TweenColor also handles a Light or
/// a renderer's material.
/// </summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        Set(gameObject, Color.Lerp(from, to, factor));
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        var tween = Begin<TweenColor>(go, duration);
        tween.from = Get(go);
        tween.to = color;
        return tween;
    }

    internal static Color Get(GameObject go)
    {
        var sprite = go.GetComponent<SpriteRenderer>();
        return sprite != null ? sprite.color : go.GetComponent<UIWidget>().color;
    }

    internal static void Set(GameObject go, Color color)
    {
        var sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null) sprite.color = color;
        else go.GetComponent<UIWidget>().color = color;
    }
}
