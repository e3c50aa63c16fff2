/*
 * Confirmation dialog that shows the panel for the system language and pauses game time while it
 * is open. Both buttons play a sound, restore the time scale and destroy the dialog; the confirm
 * button also loads the title scene.
 */
using UnityEngine;

public class ConfirmView : MonoBehaviour
{

    public GameObject _Chinese;

    public GameObject _English;

    public GameObject _Japanese;

    public GameObject _Korean;

    public GameObject closeButton;
    public GameObject trueButton;

    void Start()
    {
        // Chinese and ChineseSimplified share the Chinese panel; any language not listed falls
        // back to English.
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
        // Time scale persists across scene loads, so every exit path must set it back to 1 or the
        // next scene starts frozen.
        Time.timeScale = 0;
        UIEventListener.Get(closeButton).onClick += (go) =>
        {
            App.MgrAudio.MultPlay("button_press");
            Time.timeScale = 1;
            Destroy(gameObject);
        };

        UIEventListener.Get(trueButton).onClick += (go) =>
        {
            App.MgrAudio.MultPlay("button_press");
            Time.timeScale = 1;
            App.MgrLevel.Load("title");
            Destroy(gameObject);
        };
    }
}
