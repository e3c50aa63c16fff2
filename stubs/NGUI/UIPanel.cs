// Stand-in for NGUI's UIPanel: keeps the clip rectangle that SetRect gives it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector2 clipCenter;
    public Vector2 clipSize;

    public void SetRect(float x, float y, float width, float height)
    {
        clipCenter = new Vector2(x, y);
        clipSize = new Vector2(width, height);
    }
}
