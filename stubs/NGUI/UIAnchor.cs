// Stand-in for NGUI's UIAnchor and UIScrollView: components that only keep their settings, as
// nothing is laid out on a real screen.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        Center,
    }

    public Side side = Side.Center;
}

public class UIScrollView : MonoBehaviour
{
}
