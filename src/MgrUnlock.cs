using Prime31;
using UnityEngine;

/// <summary>
/// The full-version purchase, kept in PlayerPrefs. Apple and Google answer through the store's
/// events, Huawei through the Android activity's HWPayResult message. A failed or empty answer runs
/// _FailedHandle, a cancelled one _CancelHandle; UnlockView sets both.
/// </summary>
public class MgrUnlock : MonoBehaviour
{
    private const string UnlockKey = "Unlock";

    public System.Action _FailedHandle;
    public System.Action _CancelHandle;

    static MgrUnlock()
    {
        // The store events are static, so they are joined once and each answer goes to the
        // manager on the current App object.
        StoreKit.purchaseSucceededEvent += (productId) => App.MgrUnlock.UnlockSucceeded();
        StoreKit.purchaseFailedEvent += (error) => App.MgrUnlock.UnlockFailed();
        StoreKit.restoreTransactionsFinishedEvent += () =>
        {
            if (!App.MgrUnlock.IsUnlock)
            {
                App.MgrUnlock.UnlockFailed();
            }
        };
        GoogleIAB.purchaseSucceededEvent += (sku) => App.MgrUnlock.UnlockSucceeded();
        GoogleIAB.purchaseFailedEvent += (error) => App.MgrUnlock.UnlockFailed();
        GoogleIAB.queryInventorySucceededEvent += (ownedSkus) =>
        {
            if (ownedSkus.Count > 0)
            {
                App.MgrUnlock.UnlockSucceeded();
            }
            else
            {
                App.MgrUnlock.UnlockFailed();
            }
        };
    }

    public bool IsUnlock
    {
        get { return PlayerPrefs.GetInt(UnlockKey, 0) == 1; }
    }

    /// <summary>
    /// True when bought; otherwise opens the purchase screen, whose Close runs restoreHandle.
    /// </summary>
    public bool CheckUnlock(System.Action restoreHandle)
    {
        if (IsUnlock)
        {
            return true;
        }
        App.MgrPrefab.CreateUnlockView(UnlockView.CloseMode.CloseView, restoreHandle);
        return false;
    }

    public void Unlock(string productId)
    {
        switch (App.MgrConfig._ExportType)
        {
            case ExportType.ApplePay:
                StoreKit.purchaseProduct(productId, 1);
                break;
            case ExportType.GoogleFree:
                GoogleIAB.purchaseProduct(productId);
                break;
        }
    }

    public void Restore()
    {
        StoreKit.restoreCompletedTransactions();
    }

    public void InitGoogleData()
    {
        GoogleIAB.init();
    }

    public void GoogleRestore()
    {
        GoogleIAB.queryInventory(new string[] { UnlockView.GooglePlayID });
    }

    public void HWCheckRestore()
    {
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("HWRestore");
    }

    /// <summary>
    /// Sent by the Android activity after "HWPay" or "HWRestore": "success", "cancel" or a failure.
    /// </summary>
    public void HWPayResult(string result)
    {
        if (result == "success")
        {
            UnlockSucceeded();
        }
        else if (result == "cancel")
        {
            if (_CancelHandle != null)
            {
                _CancelHandle();
            }
        }
        else
        {
            UnlockFailed();
        }
    }

    private void UnlockSucceeded()
    {
        PlayerPrefs.SetInt(UnlockKey, 1);
        App.MgrScene.Lock();
        var view = FindObjectOfType<UnlockView>();
        if (view != null)
        {
            App.MgrTool.OpenFingerGestures(true);
            Destroy(view.gameObject);
        }
    }

    private void UnlockFailed()
    {
        if (_FailedHandle != null)
        {
            _FailedHandle();
        }
    }
}
