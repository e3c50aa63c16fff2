// The host's prefabs for the views the game has but none of its scripts builds: what Unity would
// instantiate from the prefab files. Each makes just the objects and components the view's fields
// use; tappable ones have a collider. There is no art: textures and labels are blank widgets.
using UnityEngine;

public static class Views
{
    public static ConfirmView ConfirmView()
    {
        var view = Scenes.Obj("ConfirmView").AddComponent<ConfirmView>();
        view._Chinese = Scenes.Sprite("Chinese", view.gameObject);
        view._English = Scenes.Sprite("English", view.gameObject);
        view._Japanese = Scenes.Sprite("Japanese", view.gameObject);
        view._Korean = Scenes.Sprite("Korean", view.gameObject);
        view.closeButton = Scenes.Solid("Close", view.gameObject);
        view.trueButton = Scenes.Solid("True", view.gameObject);
        return view;
    }

    public static NoNetwork NoNetwork(UnlockView.CloseMode closeMode, System.Action cancelHandle)
    {
        var view = Scenes.Obj("NoNetwork").AddComponent<NoNetwork>();
        view._Close = Scenes.Solid("Close", view.gameObject);
        view._Chinese = Scenes.Sprite("Chinese", view.gameObject);
        view._English = Scenes.Sprite("English", view.gameObject);
        view._Japanese = Scenes.Sprite("Japanese", view.gameObject);
        view._Korean = Scenes.Sprite("Korean", view.gameObject);
        view.Init(closeMode, cancelHandle);
        return view;
    }

    /// <summary>
    /// The promoted-apps list; its caller sets AdView.Message and AdView.RandomList first.
    /// </summary>
    public static AdView AdView()
    {
        var go = Scenes.Obj("AdView");
        go.AddComponent<UIPanel>();
        go.AddComponent<FixAdView>();
        var view = go.AddComponent<AdView>();
        view._Root = Scenes.Obj("Root", go);
        view._BG = Scenes.Obj("BG", view._Root).AddComponent<UITexture>();
        view._Close = Scenes.Solid("Close", view._Root, 460, 860);
        view._MoveView = Scenes.Obj("MoveView", view._Root);
        view._MoveView.AddComponent<UIScrollView>();

        view._AdItem = Scenes.Prefab("AdItem");
        view._AdItem.AddComponent<AdItem>()._Tex = Scenes.Obj("Tex", view._AdItem).AddComponent<UITexture>();
        view._AdSpace = Scenes.Prefab("AdSpace");
        view._AdSpace.AddComponent<UITexture>();
        return view;
    }

    public static PlayView PlayView()
    {
        return Scenes.Obj("PlayView").AddComponent<PlayView>();
    }
}
