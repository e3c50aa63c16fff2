/*
 * Purchase dialog that wires its buttons by store export type. Start locks the scene and hands
 * CancelHandle to MgrUnlock for both cancel and failure, so the waiting indicator _Waite gets
 * hidden. It also picks the language panel and shows either the restore or the later buttons.
 * Buying goes through MgrUnlock, the Amazon store page or Android activity calls, usually behind
 * the NumLockView quiz. Closing loads the title or runs the Init callback, depending on CloseMode,
 * and re-enables the finger gestures that Start turned off.
 */
using Prime31;
using UnityEngine;

public class UnlockView : MonoBehaviour
{

    /// <summary>
    /// Static product IDs read when Get is clicked: ProductID on Apple and GooglePlayID on Google
    /// free. They must be set before that click.
    /// </summary>
    public static string ProductID;
    public static string GooglePlayID;

    public GameObject _Close;

    public GameObject _Get;
    public GameObject _Restore;
    public GameObject _Waite;

    public GameObject _Chinese;
    public GameObject _English;
    public GameObject _Japanese;
    public GameObject _Korean;

    public UILabel _ChinesePrice;
    public UILabel _EnglishPrice;

    /// <summary>
    /// _Restores are shown and _Laters hidden on Apple, Google free and HuaWei free; Amazon free
    /// reverses this, and other export types leave them as authored.
    /// </summary>
    public GameObject[] _Restores;
    public GameObject[] _Laters;
    /// <summary>
    /// The Apple purchase and the HuaWei restore go through the quiz only when this is set; Google
    /// and Amazon purchases and HuaWei payment always do.
    /// </summary>
    public bool _UseKidLock = false;

    private System.Action m_CancelHandle;
    private CloseMode m_CloseMode;

    /// <summary>
    /// Counts HuaWei sign-in prompts: only the first Get click can prompt, and later clicks go
    /// straight to payment even if the user is still not signed in.
    /// </summary>
    private int m_PaySignNum = 0;

    public enum CloseMode{
        ReturnTitle,
        CloseView
    }

    /// <summary>
    /// Shared by every Get handler: a click is ignored for 0.5 s after the previous accepted one.
    /// </summary>
    private bool m_CanClick = true;

    void Start()
    {
        App.MgrScene.Lock();
        // Both cancel and failure only hide the waiting indicator; the dialog stays open.
        App.MgrUnlock._CancelHandle = CancelHandle;
        App.MgrUnlock._FailedHandle = CancelHandle;
        if (App.MgrConfig._ExportType == ExportType.GoogleFree)
        {
            if (!GoogleIAB.areSubscriptionsSupported())
            {
                App.MgrUnlock.InitGoogleData();
            }
        }

        InitLanguage();
        InitListener();
        App.MgrTool.CloseFingerGestures(true);
        // Start runs after Init when Init is called right after instantiation, so a null here
        // means no callback was supplied, and CloseView mode then just closes.
        if (m_CancelHandle == null)
        {
            Debug.Log("Close handle is null ! ");
        }
        switch (App.MgrConfig._ExportType)
        {
            case ExportType.GoogleFree:
            case ExportType.HuaWeiFree:
            case ExportType.ApplePay:
                foreach (var re in _Restores)
                {
                    re.SetActive(true);
                }
                foreach (var la in _Laters)
                {
                    la.SetActive(false);
                }
                break;
            case ExportType.AmazonFree:
                foreach (var re in _Restores)
                {
                    re.SetActive(false);
                }
                foreach (var la in _Laters)
                {
                    la.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// CloseMode decides what _Close does, and on Amazon it also decides what the restore button
    /// does.
    /// </summary>
    public void Init(CloseMode closeMode = CloseMode.ReturnTitle,System.Action cancelHandle = null)
    {
        m_CloseMode = closeMode;
        m_CancelHandle = cancelHandle;
    }

    private void InitLanguage()
    {
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            _Chinese.SetActive(true);
            _English.SetActive(false);
            _Japanese.SetActive(false);
            _Korean.SetActive(false);
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            _Chinese.SetActive(false);
            _English.SetActive(false);
            _Japanese.SetActive(true);
            _Korean.SetActive(false);
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            _Chinese.SetActive(false);
            _English.SetActive(false);
            _Japanese.SetActive(false);
            _Korean.SetActive(true);
        }
        else
        {
            _Chinese.SetActive(false);
            _English.SetActive(true);
            _Japanese.SetActive(false);
            _Korean.SetActive(false);
        }
    }

    private void CancelHandle()
    {
        _Waite.SetActive(false);
    }

    private void InitListener()
    {
        // The close handler is the same for every export type.
        UIEventListener.Get(_Close).onClick += (go) =>
        {
            App.MgrAudio.MultPlay("button_press");

            if (m_CloseMode == CloseMode.ReturnTitle)
            {
                App.MgrLevel.Load("title");
            }
            else
            {
                if (m_CancelHandle != null)
                {
                    m_CancelHandle();
                }
            }

            // Re-enables the gestures that Start disabled; every path that closes the dialog has
            // to do this.
            App.MgrTool.OpenFingerGestures(true);

            Destroy(gameObject);
        };

        // Export types without a case get no _Get or _Restore handlers.
        switch (App.MgrConfig._ExportType)
        {
            case ExportType.ApplePay:
                UIEventListener.Get(_Get).onClick += (go) =>
                {
                    if (!m_CanClick)
                        return;
                    m_CanClick = false;
                    App.MgrTool.YieldMethod(0.5f, () =>
                    {
                        m_CanClick = true;
                    });
                    App.MgrAudio.MultPlay("button_press");
                    if (_UseKidLock)
                    {
                        // Pay_Start is logged only after the quiz is passed, so a failed or closed
                        // quiz logs nothing.
                        App.MgrPrefab.CreateNumLockView(()=> 
                        {
                            FireBaseAnalytic.LogEvent("Pay_Start");
                            App.MgrUnlock.Unlock(ProductID);
                        });
                    }
                    else
                    {
                        FireBaseAnalytic.LogEvent("Pay_Start");
                        App.MgrUnlock.Unlock(ProductID);
                    }
                };

                // Apple restore: an active _Waite blocks repeat taps, and it is hidden after 5 s
                // if nothing else has hidden it.
                UIEventListener.Get(_Restore).onClick += (go) =>
                {
                    if (_Waite.activeSelf)
                    {
                        return;
                    }
                    App.MgrAudio.MultPlay("button_press");
                    App.MgrTool.YieldMethod(5f, () =>
                    {
                        if (_Waite.activeSelf)
                        {
                            _Waite.SetActive(false);
                        }
                    });
                    _Waite.SetActive(true);
                    App.MgrUnlock.Restore();
                };
                break;
            case ExportType.AmazonFree:
                UIEventListener.Get(_Get).onClick += (go) =>
                {
                    if (!m_CanClick)
                        return;
                    m_CanClick = false;
                    App.MgrTool.YieldMethod(0.5f, () =>
                    {
                        m_CanClick = true;
                    });
                    App.MgrAudio.MultPlay("button_press");
                    // Amazon buys by opening the store page once the quiz is passed.
                    App.MgrPrefab.CreateNumLockView(()=>
                    {
                        FireBaseAnalytic.LogEvent("Pay_Start");
                        Application.OpenURL(App.MgrConfig._StoreUrlAmazon);
                    });
                };

                // On Amazon this button is the later button: it closes the dialog exactly like
                // _Close.
                UIEventListener.Get(_Restore).onClick += (go) =>
                {
                    App.MgrAudio.MultPlay("button_press");
                    if (m_CloseMode == CloseMode.ReturnTitle)
                    {
                        App.MgrLevel.Load("title");
                    }
                    else
                    {
                        if (m_CancelHandle != null)
                        {
                            m_CancelHandle();
                        }

                    }
                    App.MgrTool.OpenFingerGestures(true);
                    Destroy(gameObject);
                };
                break;
            case ExportType.GoogleFree:

                UIEventListener.Get(_Get).onClick += (go) =>
                {
                    if (!m_CanClick)
                        return;
                    m_CanClick = false;
                    App.MgrTool.YieldMethod(0.5f, () =>
                    {
                        m_CanClick = true;
                    });
                    App.MgrAudio.MultPlay("button_press");
                    App.MgrPrefab.CreateNumLockView(()=>
                    {
                        FireBaseAnalytic.LogEvent("Pay_Start");
                        App.MgrUnlock.Unlock(GooglePlayID);
                    });
                };

                // Google restore sets no timeout, so _Waite stays up until CancelHandle or other
                // code hides it.
                UIEventListener.Get(_Restore).onClick += (go) =>
                {
                    if (_Waite.activeSelf)
                    {
                        return;
                    }
                    App.MgrAudio.MultPlay("button_press");
                    _Waite.SetActive(true);
                    App.MgrUnlock.GoogleRestore();
                };
                break;
            case ExportType.HuaWeiFree:

                UIEventListener.Get(_Get).onClick += (go) =>
                {
                    if (!m_CanClick)
                        return;
                    m_CanClick = false;
                    App.MgrTool.YieldMethod(0.5f, () =>
                    {
                        m_CanClick = true;
                    });
                    App.MgrAudio.MultPlay("button_press");
                    // SignIn is compared as a string. The first tap while not signed in asks the
                    // Android activity to sign in and stops there; the next tap goes on to the
                    // quiz and payment.
                    if (App.MgrData._HWMessage.SignIn != "true" && m_PaySignNum == 0)
                    {
                        m_PaySignNum++;
                        // Calls a method by name on the current Unity Android activity through
                        // JNI, so this works only on Android builds whose activity defines
                        // HWSignIn.
                        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                        jo.Call("HWSignIn");
                        return;
                    }
                    App.MgrPrefab.CreateNumLockView(() =>
                    {
                        FireBaseAnalytic.LogEvent("Pay_Start");
                        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                        jo.Call("HWPay");
                    });


                };

                UIEventListener.Get(_Restore).onClick += (go) =>
                {
                    if (_Waite.activeSelf)
                    {
                        return;
                    }
                    App.MgrAudio.MultPlay("button_press");

                    // _Waite is shown only after the quiz is passed when the quiz is used, so a
                    // closed quiz leaves restore untouched.
                    if (_UseKidLock)
                    {
                        App.MgrPrefab.CreateNumLockView(() =>
                        {
                            _Waite.SetActive(true);
                            App.MgrUnlock.HWCheckRestore();
                        });
                    }
                    else
                    {
                        _Waite.SetActive(true);
                        App.MgrUnlock.HWCheckRestore();
                    }

                };
                break;
        }
    }
}
