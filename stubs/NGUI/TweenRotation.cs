// Stand-in for NGUI's TweenRotation: tweens the local euler angles, so 0 to 359.9 is a full turn.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        var tween = Begin<TweenRotation>(go, duration);
        tween.from = go.transform.localEulerAngles;
        tween.to = rot.eulerAngles;
        return tween;
    }
}
