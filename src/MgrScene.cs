using UnityEngine;

/// <summary>
/// Shows the scene's locks as the purchase stands: on the select screen, cars 2 to 4.
/// </summary>
public class MgrScene : MonoBehaviour
{
    public void Lock()
    {
        var select = FindObjectOfType<SelectManage>();
        if (select != null)
        {
            select.Lock(!App.MgrUnlock.IsUnlock);
        }
    }
}
