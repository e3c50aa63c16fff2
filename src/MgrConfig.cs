using UnityEngine;

/// <summary>
/// Build settings: the store this build is for, this app's id in the promoted-apps lists, and its
/// Amazon store page.
/// </summary>
public class MgrConfig : MonoBehaviour
{
    public ExportType _ExportType = ExportType.GoogleFree;
    public int _AppID = 1;
    public string _StoreUrlAmazon = "https://www.amazon.com/gp/mas/dl/android?p=com.example.game";
}
