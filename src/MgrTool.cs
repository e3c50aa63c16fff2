using System.Collections;
using UnityEngine;

/// <summary>
/// Shared helpers. Their coroutines run on the App object, so they survive scene loads.
/// </summary>
public class MgrTool : MonoBehaviour
{
    public void YieldMethod(float delay, System.Action method)
    {
        StartCoroutine(IE_YieldMethod(delay, method));
    }

    IEnumerator IE_YieldMethod(float delay, System.Action method)
    {
        yield return new WaitForSeconds(delay);
        method();
    }

    /// <summary>
    /// Rocks the object 10 degrees each way for 0.4 s after the delay, then sets it back at rest.
    /// </summary>
    public void TweenShake(GameObject go, float delay = 0f)
    {
        var rest = go.transform.localEulerAngles;
        var tween = MyTween.RotationPlay(go, 0.05f, go.transform.localRotation, UITweener.Method.Linear, UITweener.Style.PingPong, delay);
        tween.from = rest - new Vector3(0f, 0f, 10f);
        tween.to = rest + new Vector3(0f, 0f, 10f);
        YieldMethod(delay + 0.4f, () =>
        {
            tween.enabled = false;
            go.transform.localEulerAngles = rest;
        });
    }

    /// <summary>
    /// The same pulse as NumLockView.TweenPress: the shrink starts after 0.1 s.
    /// </summary>
    public void TweenPress(GameObject go, float duration = 0.2f, float to = 1.2f)
    {
        var startScale = go.transform.localScale;
        TweenScale.Begin(go, duration, startScale * to);
        YieldMethod(0.1f, () =>
        {
            TweenScale.Begin(go, duration, startScale);
        });
    }

    public void CloseFingerGestures(bool close)
    {
        FingerGestures.Instance.enabled = !close;
    }

    public void OpenFingerGestures(bool open)
    {
        FingerGestures.Instance.enabled = open;
    }
}
