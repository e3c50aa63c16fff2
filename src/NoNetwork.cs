/*
 * Shows a no-network notice in the system language and locks the scene on start. Its close button
 * either loads the title scene or runs the cancel callback, depending on the mode given to Init,
 * then destroys the notice.
 */
using UnityEngine;

public class NoNetwork : MonoBehaviour
{
    public GameObject _Close;

    public GameObject _Chinese;
    public GameObject _English;
    public GameObject _Japanese;
    public GameObject _Korean;

    private System.Action m_CancelHandle;
    private UnlockView.CloseMode m_CloseMode;

    /// <summary>
    /// Call this before Start runs. Without it the mode stays at the enum default, ReturnTitle, and
    /// the callback stays null.
    /// </summary>
    public void Init(UnlockView.CloseMode closeMode = UnlockView.CloseMode.ReturnTitle,System.Action cancelHandle = null)
    {
        m_CloseMode = closeMode;
        m_CancelHandle = cancelHandle;
    }

    private void Start()
    {
        App.MgrScene.Lock();

        // Chinese variants, Japanese and Korean each get their own panel; every other language
        // shows English.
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
            _Japanese.SetActive(true);
            _Korean.SetActive(false);
            _English.SetActive(false);

        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            _Chinese.SetActive(false);
            _Japanese.SetActive(false);
            _Korean.SetActive(true);
            _English.SetActive(false);

        }
        else
        {
            _Chinese.SetActive(false);
            _Japanese.SetActive(false);
            _Korean.SetActive(false);
            _English.SetActive(true);

        }

        UIEventListener.Get(_Close).onClick += (go) =>
        {
            App.MgrAudio.MultPlay("button_press");
            if (m_CloseMode == UnlockView.CloseMode.ReturnTitle)
            {
                App.MgrLevel.Load("title");
            }
            else
            {
                // In CloseView mode with no callback, closing only destroys the notice.
                if (m_CancelHandle != null)
                {
                    m_CancelHandle();
                }

            }
            Destroy(gameObject);
        };
    }
}
