using UnityEngine;

/// <summary>
/// One promoted app in AdView's list: its picture, as tall as AdView spaces it.
/// </summary>
public class AdItem : MonoBehaviour
{
    public UITexture _Tex;

    public void Init(ADItemMessage item)
    {
        // Chinese and Simplified Chinese use the Cn height, and every other language uses En.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            _Tex.height = item.BigAdTexHeightCn;
        }
        else
        {
            _Tex.height = item.BigAdTexHeightEn;
        }
    }
}
