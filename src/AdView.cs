/*
 * Builds an ad list from the static Message and stacks one _AdItem per matching ADItemMessages
 * entry under _MoveView, with _AdSpace spacers between them. The app ID list comes from the
 * current store build when Message.Type is 0, or from RandomList otherwise, so the caller must
 * fill Message (and RandomList when used) before this component starts. A single-entry list is
 * shown centered and unscrollable instead. The close button destroys the view on press-down.
 */
using Prime31;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class AdView : MonoBehaviour
{
    public static string AdUrlRoot = "http://ads.example/AD/";
    public static int _MaxNum;

    public static AdMessage Message;
    public static List<int> RandomList;

    public GameObject _Root;
    public GameObject _AdItem;
    public GameObject _AdSpace;
    public GameObject _Close;
    public GameObject _MoveView;

    public UITexture _BG;

    private void Start()
    {
        // Alpha is overwritten on the shared Message before the color is applied, so the alpha
        // that arrived in the data has no effect.
        Message.BGColor.a = 255;
        _BG.color = Message.BGColor;

        Detection.DetectionDeviceModel(_Close, Detection.DeviceType.AdClose);

        // An export type not listed below builds no items.
        if (Message.Type == 0)
        {
            switch (App.MgrConfig._ExportType)
            {
                case ExportType.ApplePay:
                    InitAdItems(Message.AppleList);
                    break;
                case ExportType.GoogleFree:
                case ExportType.GooglePaid:
                    InitAdItems(Message.GoogleList);
                    break;
                case ExportType.AmazonFree:
                case ExportType.AmazonPaid:
                    InitAdItems(Message.AmazonList);
                    break;
                case ExportType.HuaWeiFree:
                case ExportType.HuaWeiPaid:
                    InitAdItems(Message.HuaWeiList);
                    break;
            }
        }
        else
        {
            InitAdItems(RandomList);
        }

        // Acts on press-down rather than on click, then asks Unity to unload unreferenced assets
        // and runs a garbage collection.
        UIEventListener.Get(_Close).onPress = (go, isDown) =>
        {
            if (isDown)
            {
                App.MgrAudio.MultPlay("button_press");
                Destroy(gameObject);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        };
    }

    /// <summary>
    /// Lays items out top-down along negative y; entries equal to this app's own _AppID are skipped
    /// in both paths.
    /// </summary>
    public void InitAdItems(List<int> list)
    {
        // Single entry: if it is this app's own ID nothing is added; otherwise the view is
        // anchored to center and scrolling is disabled before the lookup, so both stay that way
        // even when no ADItemMessages entry matches.
        if (list.Count == 1)
        {
            foreach (var appID in list)
            {
                if (appID == App.MgrConfig._AppID)
                {
                    continue;
                }

                _MoveView.AddComponent<UIAnchor>().side = UIAnchor.Side.Center;
                _MoveView.GetComponent<UIScrollView>().enabled = false;
                foreach (var adMessage in Message.ADItemMessages)
                {
                    if (appID == adMessage.AppID)
                    {
                        var go = NGUITools.AddChild(_MoveView, _AdItem);
                        go.GetComponent<AdItem>().Init(adMessage);
                        go.transform.localPosition = new Vector3(0, 0, 0);
                        return;
                    }
                }
            }

            return;
        }

        // tempStart is the running top edge, and each item is centered half its height below it.
        // Example with two ads 300 high: spacer at -10, ad at -170, spacer at -330, ad at -490,
        // spacer at -650.
        var tempStart = 0;

        var space = NGUITools.AddChild(_MoveView, _AdSpace);
        space.transform.localPosition = new Vector3(0, -10, 0);

        tempStart -= 20;

        foreach (var appID in list)
        {
            if (appID == App.MgrConfig._AppID)
            {
                continue;
            }

            // The inner loop does not stop on a match, so every entry with that AppID adds its own
            // item.
            foreach (var adMessage in Message.ADItemMessages)
            {
                if (appID == adMessage.AppID)
                {
                    var go = NGUITools.AddChild(_MoveView, _AdItem);
                    go.GetComponent<AdItem>().Init(adMessage);
                    // Chinese system languages advance by BigAdTexHeightCn, all others by
                    // BigAdTexHeightEn.
                    if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    {
                        go.transform.localPosition = new Vector3(0, tempStart - adMessage.BigAdTexHeightCn / 2, 0);
                        tempStart -= adMessage.BigAdTexHeightCn;
                    }
                    else
                    {
                        go.transform.localPosition = new Vector3(0, tempStart - adMessage.BigAdTexHeightEn / 2, 0);
                        tempStart -= adMessage.BigAdTexHeightEn;
                    }

                    var space2 = NGUITools.AddChild(_MoveView, _AdSpace);
                    space2.transform.localPosition = new Vector3(0, tempStart - 10, 0);
                    tempStart -= 20;
                }
            }
        }
    }
}
