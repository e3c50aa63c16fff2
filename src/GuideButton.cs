using UnityEngine;

/// <summary>
/// The touch hint of a level. It waits inactive until the player takes control, and the first
/// touch after that hides it again.
/// </summary>
public class GuideButton : MonoBehaviour
{
    public void GuideButtonShow()
    {
        gameObject.SetActive(true);
    }

    private void OnFingerDown(FingerEvent fingerEvent) //当按下触摸
    {
        gameObject.SetActive(false);
    }
}
