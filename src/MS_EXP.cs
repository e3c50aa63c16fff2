using UnityEngine;

/// <summary>
/// End of the trial in levels 2 to 4: when the player takes control without the full version, the
/// purchase screen opens, and closing it returns to the title.
/// </summary>
public class MS_EXP : MonoBehaviour
{
    public void LockEvent()
    {
        if (!App.MgrUnlock.IsUnlock)
        {
            App.MgrPrefab.CreateUnlockView(UnlockView.CloseMode.ReturnTitle, null);
        }
    }
}
