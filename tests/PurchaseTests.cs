// The purchase screen for each store, the adult gate and the unlock check. The
// store stand-ins answer unpaid; only the paid tests here make them answer paid.
using System;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PurchaseTests : TestBase, IDisposable
{
    public void Dispose()
    {
        // Both paid answers are static and survive the test that sets them, so they are cleared
        // here to keep every later test on the unpaid path.
        StoreKit.paidProduct = GoogleIAB.paidProduct = null;
        // These product IDs are static fields of UnlockView, so they are cleared after each test
        // along with the paid answers.
        UnlockView.ProductID = UnlockView.GooglePlayID = null;
    }

    /// <summary>
    /// The store type is set before the view is built, then the engine steps once so the test sees
    /// the view after its first frame.
    /// </summary>
    static UnlockView Open(ExportType store, Action cancelHandle = null)
    {
        App.MgrConfig._ExportType = store;
        var view = App.MgrPrefab.CreateUnlockView(UnlockView.CloseMode.CloseView, cancelHandle);
        Engine.Step();
        return view;
    }

    /// <summary>
    /// Reads the open gate's sum and taps the answer that equals it (or another one).
    /// </summary>
    static void Answer(bool right)
    {
        // One engine step runs before the gate's labels are read, since the two addends are only
        // parsed after that step.
        var gate = Object.FindObjectOfType<NumLockView>();
        Engine.Step();
        var sum = (int.Parse(gate._AddNum1.text) + int.Parse(gate._AddNum2.text)).ToString();
        // The predicate matches a label whose text equals the sum when right is true, and one that
        // differs when right is false. With labels 7, 9, 12 and a sum of 9, right picks index 1
        // and wrong picks index 0.
        var i = Array.FindIndex(gate._AnsNums, l => (l.text == sum) == right);
        // The button is taken at the same index as its label, so this relies on _Anses and
        // _AnsNums being in the same order.
        Host.Tap(gate._Anses[i]);
        Engine.Run(0.7f);
    }

    // ---- each store ----

    [Fact]
    public void AppleGetAndRestoreAnswerUnpaid()
    {
        var view = Open(ExportType.ApplePay);
        // On the Apple store the restore button shows and the later button is hidden; the Amazon
        // test expects the reverse.
        Assert.True(view._Restores[0].activeSelf);
        Assert.False(view._Laters[0].activeSelf);

        Host.Tap(view._Get);
        // With the kid lock off, Get starts the purchase straight away and no gate appears.
        Assert.Null(Object.FindObjectOfType<NumLockView>());
        Assert.Contains("[analytics] Pay_Start", Engine.Log);
        Assert.Contains("[store] apple purchase com.example.game.full: failed, not paid", Engine.Log);

        Host.Tap(view._Restore);
        Assert.Contains("[store] apple restore: nothing to restore", Engine.Log);
        Assert.False(view._Waite.activeSelf);
        // Unity's bool conversion is false for a destroyed object, so this checks the screen stays
        // open after both unpaid answers.
        Assert.True(view);
    }

    [Fact]
    public void AppleKidLockPutsGetBehindTheGate()
    {
        var view = Open(ExportType.ApplePay);
        // The kid lock is switched on after the view opens but before the tap, so Get shows the
        // gate and Pay_Start is not logged until the gate is answered.
        view._UseKidLock = true;
        Host.Tap(view._Get);
        Assert.DoesNotContain("[analytics] Pay_Start", Engine.Log);
        Answer(true);
        Assert.Contains("[store] apple purchase com.example.game.full: failed, not paid", Engine.Log);
    }

    [Fact]
    public void GoogleGetGoesThroughTheGateAndRestoreFindsNothing()
    {
        var view = Open(ExportType.GoogleFree);
        Host.Tap(view._Get);
        Assert.DoesNotContain("[analytics] Pay_Start", Engine.Log);
        Answer(true);
        Assert.Contains("[store] google purchase com.example.game.full: failed, not paid", Engine.Log);

        // The overlay is a busy flag with no timeout: the failed answer must clear it.
        Host.Tap(view._Restore);
        Assert.False(view._Waite.activeSelf);
        Host.Tap(view._Restore);
        // Two inventory lines show that the second tap was not swallowed by a busy overlay left
        // over from the first.
        Assert.Equal(2, Engine.Log.Count(l => l == "[store] google inventory: nothing owned"));
    }

    [Fact]
    public void AmazonGetOpensTheStorePageAndLaterCloses()
    {
        bool closed = false;
        // The cancel handler records whether closing the screen went through the caller's
        // callback.
        var view = Open(ExportType.AmazonFree, () => closed = true);
        Assert.False(view._Restores[0].activeSelf);
        Assert.True(view._Laters[0].activeSelf);

        Host.Tap(view._Get);
        Answer(true);
        Assert.Contains("[url] " + App.MgrConfig._StoreUrlAmazon, Engine.Log);

        // Amazon hides restore and shows later, so this tap runs the close path: the callback
        // runs, the view is destroyed and gestures come back on.
        Host.Tap(view._Restore);
        // Unity destroys objects at the end of the frame, so one step is needed before the view
        // reads as gone.
        Engine.Step();
        Assert.True(closed);
        Assert.False(view);
        Assert.True(FingerGestures.Instance.enabled);
    }

    [Fact]
    public void HuaweiFirstGetOnlySignsInThenPaysThroughTheGate()
    {
        var view = Open(ExportType.HuaWeiFree);
        Host.Tap(view._Get);
        Assert.Contains("[store] huawei sign-in: no account", Engine.Log);
        // A failed sign-in is stored as the string "false" and does not open the gate.
        Assert.Equal("false", App.MgrData._HWMessage.SignIn);
        Assert.Null(Object.FindObjectOfType<NumLockView>());
        // Repeat taps are blocked for 0.5 s.
        Host.Tap(view._Get);
        Assert.Null(Object.FindObjectOfType<NumLockView>());

        // 0.6 s is past the 0.5 s block, so the next tap gets through to the gate.
        Engine.Run(0.6f);
        Host.Tap(view._Get);
        Answer(true);
        Assert.Contains("[store] huawei pay: failed, not paid", Engine.Log);

        Host.Tap(view._Restore);
        Assert.Contains("[store] huawei restore: nothing to restore", Engine.Log);
        Assert.False(view._Waite.activeSelf);
    }

    [Fact]
    public void ConfirmedPurchaseUnlocksSelectAndTrial()
    {
        // The select scene is loaded first so its locks and car colours can be checked once the
        // purchase is confirmed.
        App.MgrLevel.Load("select");
        Engine.Run(0.1f);
        var select = Object.FindObjectOfType<SelectManage>();
        GoogleIAB.paidProduct = "com.example.game.full";
        var view = Open(ExportType.GoogleFree);
        Host.Tap(view._Get);
        Answer(true);

        Assert.Contains("[store] google purchase com.example.game.full: paid", Engine.Log);
        Assert.False(view);
        Assert.True(FingerGestures.Instance.enabled);
        Assert.All(select.m_Locks, l => Assert.False(l.activeSelf));
        // Unlocked cars are drawn in plain white.
        Assert.All(select.m_Cars, c => Assert.Equal(Color.white, c.color));

        // After the purchase, the trial's lock event no longer opens a purchase screen.
        new GameObject("Trial").AddComponent<MS_EXP>().LockEvent();
        Assert.Null(Object.FindObjectOfType<UnlockView>());
    }

    [Fact]
    public void AppleRestoreFindsAPaidPurchase()
    {
        StoreKit.paidProduct = "full";
        var view = Open(ExportType.ApplePay);
        Host.Tap(view._Restore);
        Engine.Step();
        Assert.False(view);
        // After a restored purchase, the unlock check reports unlocked.
        Assert.True(App.MgrUnlock.CheckUnlock(null));
    }

    [Fact]
    public void TrialLockOpensThePurchaseScreenThatReturnsToTheTitle()
    {
        new GameObject("Trial").AddComponent<MS_EXP>().LockEvent();
        var view = Object.FindObjectOfType<UnlockView>();
        Engine.Step();
        Host.Tap(view._Close);
        Engine.Run(0.1f);
        // Assert.Single requires exactly one title load, so closing this screen must not load the
        // title twice.
        Assert.Single(Engine.Log, "[scene] load title");
    }

    // ---- the adult gate ----

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void GateRunsTheHandlerOnlyForTheRightSum(bool right, int runs)
    {
        int passed = 0;
        var gate = App.MgrPrefab.CreateNumLockView(() => passed++);
        Answer(right);
        // The right sum runs the handler once and a wrong one never runs it; the gate is destroyed
        // in both cases.
        Assert.Equal(runs, passed);
        Assert.False(gate);
    }

    [Fact]
    public void GateCloseJustCloses()
    {
        bool passed = false;
        var gate = App.MgrPrefab.CreateNumLockView(() => passed = true);
        Engine.Step();
        Host.Tap(gate._Close);
        // A full second gives the close time to finish, so the handler check and the destroy check
        // both see its end state.
        Engine.Run(1);
        Assert.False(passed);
        Assert.False(gate);
    }

    [Fact]
    public void GateShowsThreeDifferentAnswersOneRight()
    {
        // Fifty gates are made so that the random sums and answers are checked over many draws.
        var gates = Scenes.Many(50, i => App.MgrPrefab.CreateNumLockView(null));
        Engine.Step();
        foreach (var gate in gates)
        {
            var shown = gate._AnsNums.Select(l => int.Parse(l.text)).ToArray();
            Assert.Equal(3, shown.Distinct().Count());
            // Exactly one of the three shown answers equals the sum of the two addends.
            Assert.Single(shown, int.Parse(gate._AddNum1.text) + int.Parse(gate._AddNum2.text));
        }
    }

    // ---- the unlock check ----

    [Fact]
    public void PlayViewOpensThePurchaseScreenWhenNotBought()
    {
        Views.PlayView();
        // The screen must not open at 2.9 s and must be open by 3.1 s, which pins its delay to
        // between those times.
        Engine.Run(2.9f);
        Assert.Null(Object.FindObjectOfType<UnlockView>());
        Engine.Run(0.2f);
        var view = Object.FindObjectOfType<UnlockView>();
        Assert.Contains("[log]  lost control", Engine.Log);
        Assert.False(FingerGestures.Instance.enabled);

        Host.Tap(view._Close);
        Engine.Step();
        Assert.Contains("[log]  rest control !", Engine.Log);
        Assert.False(view);
        Assert.True(FingerGestures.Instance.enabled);
        // Closing this screen keeps the player in place, unlike the trial lock, which returns to
        // the title.
        Assert.DoesNotContain("[scene] load title", Engine.Log);
    }

    [Fact]
    public void PlayViewOpensNothingWhenBought()
    {
        // The saved "Unlock" flag counts as bought, and 3.5 s runs well past the 3 s point where
        // the screen would otherwise open.
        PlayerPrefs.SetInt("Unlock", 1);
        Views.PlayView();
        Engine.Run(3.5f);
        Assert.Null(Object.FindObjectOfType<UnlockView>());
        Assert.DoesNotContain("[log]  lost control", Engine.Log);
    }
}
