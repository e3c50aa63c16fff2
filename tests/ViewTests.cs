// The no-network notice, the confirm dialog and the promoted-apps list.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ViewTests : TestBase
{
    // ---- the no-network notice ----

    [Theory]
    [InlineData(UnlockView.CloseMode.ReturnTitle)]
    [InlineData(UnlockView.CloseMode.CloseView)]
    public void NoNetworkCloseFollowsItsMode(UnlockView.CloseMode mode)
    {
        bool handled = false;
        var view = Views.NoNetwork(mode, () => handled = true);
        Engine.Step();
        Host.Tap(view._Close);
        Engine.Run(0.1f);
        // ReturnTitle loads the title without calling the handler, while CloseView calls the
        // handler and loads nothing.
        Assert.Equal(mode == UnlockView.CloseMode.ReturnTitle, Engine.Log.Contains("[scene] load title"));
        Assert.Equal(mode == UnlockView.CloseMode.CloseView, handled);
        Assert.False(view);
    }

    // ---- the confirm dialog ----

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ConfirmPausesAndBothButtonsResume(bool confirm)
    {
        var view = Views.ConfirmView();
        Engine.Step();
        // The dialog pauses the game while open, and either button sets the time scale back to 1
        // on the tap itself, before any frame runs.
        Assert.Equal(0, Time.timeScale);
        Host.Tap(confirm ? view.trueButton : view.closeButton);
        Assert.Equal(1, Time.timeScale);
        Engine.Run(0.1f);
        Assert.False(view);
        Assert.Equal(confirm, Engine.Log.Contains("[scene] load title"));
    }

    // ---- the promoted apps ----

    /// <summary>
    /// Opens the list; app n has pictures n x 100 high in English and n x 10 in Chinese. This app
    /// is app 1 (App.MgrConfig's default).
    /// </summary>
    static AdView Open(int type, params int[] randomList)
    {
        // The background colour is given alpha 0, yet AdViewIsOpaqueAndCloses expects the view to
        // draw it at alpha 1.
        var message = new AdMessage { Type = type, BGColor = new Color32(10, 20, 30, 0) };
        message.AppleList.AddRange(new[] { 2, 3 });
        message.GoogleList.AddRange(new[] { 3, 4 });
        message.AmazonList.AddRange(new[] { 4, 5 });
        message.HuaWeiList.AddRange(new[] { 5, 6 });
        for (int id = 1; id <= 6; id++)
        {
            // Each app's picture heights are derived from its ID, so a list of heights shows which
            // apps appear and in what order.
            message.ADItemMessages.Add(new ADItemMessage { AppID = id, BigAdTexHeightEn = id * 100, BigAdTexHeightCn = id * 10 });
        }
        AdView.Message = message;
        AdView.RandomList = new List<int>(randomList);
        var view = Views.AdView();
        Engine.Step();
        return view;
    }

    static int[] Heights(AdView view)
    {
        // The heights come back in child order, which is the order the apps are laid out.
        return view._MoveView.GetComponentsInChildren<AdItem>().Select(item => item._Tex.height).ToArray();
    }

    [Theory]
    [InlineData(SystemLanguage.English, new[] { -10f, -120f, -230f, -390f, -550f }, new[] { 200, 300 })]
    [InlineData(SystemLanguage.ChineseSimplified, new[] { -10f, -30f, -50f, -75f, -100f }, new[] { 20, 30 })]
    public void AppsStackDownWithSpacersAndOwnAppLeftOut(SystemLanguage language, float[] ys, int[] heights)
    {
        Application.systemLanguage = language;
        // App 1 is this app, so the random list 2, 1, 3 shows only apps 2 and 3. Each step down is
        // half the picture height plus 10: English 200 gives -10, -120, -230, then 300 gives -390,
        // -550; Chinese 20 and 30 give steps of 20 and 25.
        var view = Open(1, 2, 1, 3);
        var t = view._MoveView.transform;
        Assert.Equal(ys, Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).localPosition.y));
        Assert.Equal(heights, Heights(view));
        // The system language is global, so it is set back for the tests that follow.
        Application.systemLanguage = SystemLanguage.English;
    }

    [Theory]
    [InlineData(0, ExportType.ApplePay, new[] { 200, 300 })]
    [InlineData(0, ExportType.GooglePaid, new[] { 300, 400 })]
    [InlineData(0, ExportType.AmazonFree, new[] { 400, 500 })]
    [InlineData(0, ExportType.HuaWeiFree, new[] { 500, 600 })]
    [InlineData(1, ExportType.ApplePay, new[] { 600, 200 })]
    public void TypeZeroShowsTheStoreListElseTheRandomList(int type, ExportType store, int[] heights)
    {
        App.MgrConfig._ExportType = store;
        // Type 0 ignores the random list 6, 2 and uses the export store's list, such as 3, 4 for
        // Google. Type 1 uses the random list in its given order, giving 600 then 200.
        Assert.Equal(heights, Heights(Open(type, 6, 2)));
    }

    [Theory]
    [InlineData(3, 1)]
    [InlineData(1, 0)]
    public void ASingleAppIsCentredWithoutScrolling(int app, int shown)
    {
        // App 3 gives one item, which is anchored at the origin with scrolling turned off. App 1
        // is this app, so nothing is shown and scrolling stays on.
        var view = Open(1, app);
        Assert.Equal(shown, view._MoveView.transform.childCount);
        Assert.Equal(shown == 1, view._MoveView.GetComponent<UIAnchor>() != null);
        Assert.Equal(shown == 0, view._MoveView.GetComponent<UIScrollView>().enabled);
        if (shown == 1)
        {
            Assert.Equal(Vector3.zero, view._MoveView.transform.GetChild(0).localPosition);
        }
    }

    [Fact]
    public void AdViewIsOpaqueAndCloses()
    {
        var view = Open(1, 2, 3);
        Assert.Equal(1f, view._BG.color.a);
        Host.Tap(view._Close);
        // Tapping close plays the button sound, and the view is gone after one step.
        Assert.Contains("[sound] play button_press", Engine.Log);
        Engine.Step();
        Assert.False(view);
    }
}
