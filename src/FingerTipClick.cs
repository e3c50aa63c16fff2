using UnityEngine;

/// <summary>
/// The tap hint beside a fry. Once the fry is caught it fades out and is destroyed.
/// </summary>
public class FingerTipClick : MonoBehaviour
{
    public void FingerTipDisapperar()
    {
        TweenAlpha.Begin(gameObject, 0.3f, 0f);
        Destroy(gameObject, 0.3f);
    }
}
