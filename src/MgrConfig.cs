using UnityEngine;

/// <summary>
/// Build settings: the store this build is for, this app's id in the promoted-apps lists, its
/// Amazon store page and its full-version product ids, which the purchase screen reads.
/// </summary>
public class MgrConfig : MonoBehaviour
{
    public ExportType _ExportType = ExportType.GoogleFree;
    public int _AppID = 1;
    public string _StoreUrlAmazon = "https://www.amazon.com/gp/mas/dl/android?p=com.example.game";
    public string _ProductID = "com.example.game.full";
    public string _GooglePlayID = "com.example.game.full";

    void Awake()
    {
        UnlockView.ProductID = _ProductID;
        UnlockView.GooglePlayID = _GooglePlayID;
    }
}
