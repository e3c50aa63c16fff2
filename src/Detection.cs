using UnityEngine;

/// <summary>
/// Keeps corner buttons clear of a notch: on a screen of 2:1 or longer the button moves inward.
/// </summary>
public class Detection
{
    public enum DeviceType
    {
        Home,
        AdClose
    }

    // UI pixels the button moves toward the screen centre.
    private const float NotchOffset = 80f;

    public static void DetectionDeviceModel(GameObject go, DeviceType type)
    {
        bool wide = Screen.width >= Screen.height;
        float ratio = wide ? (float)Screen.width / Screen.height : (float)Screen.height / Screen.width;
        if (ratio < 2f)
        {
            return;
        }
        var pos = go.transform.localPosition;
        if (wide)
        {
            pos.x += pos.x > 0f ? -NotchOffset : NotchOffset;
        }
        else
        {
            pos.y += pos.y > 0f ? -NotchOffset : NotchOffset;
        }
        go.transform.localPosition = pos;
    }
}
