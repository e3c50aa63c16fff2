/*
 * Fits the UIPanel clip area to the screen aspect at 1024 units wide, spanning y from
 * -m_TitleHeight down to -1024·H/W.
 */
using UnityEngine;

public class FixAdView : MonoBehaviour
{

    public float m_TitleHeight = 60f;

    private void Start()
    {
        var panel = GetComponent<UIPanel>();
        var height = 1024f * Screen.height / Screen.width;
        panel.SetRect(0, -0.5f * height - 0.5f * m_TitleHeight, 2000, height - m_TitleHeight);
    }
}
