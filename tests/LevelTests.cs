// The five levels, their trial lock and the score screen; then the rules they rest on:
// steering, catching, ramming and the bandit's engine sound.
using System;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : TestBase, IDisposable
{
    /// <summary>
    /// xUnit makes a fresh instance for each test and disposes it afterwards, so clearing the paid
    /// product here keeps a purchase made by Buy from carrying into the next test.
    /// </summary>
    public void Dispose()
    {
        StoreKit.paidProduct = null;
    }

    /// <summary>
    /// Buys the full version through the Apple store's restore, as a paying player would.
    /// </summary>
    static void Buy()
    {
        // The export type and the product are both set before Restore is called. Any test that
        // skips Buy plays unbought, which is how TrialEndsAtTheStartOfTheChase finds IsUnlock
        // still false.
        App.MgrConfig._ExportType = ExportType.ApplePay;
        StoreKit.paidProduct = "full";
        App.MgrUnlock.Restore();
    }

    /// <summary>
    /// A state of the level's police vehicle (_ControlState or _DriveState), whatever its type.
    /// </summary>
    static string State(string property)
    {
        // Uses reflection to take the first MonoBehaviour on the police object that has a public
        // property of this name, so one helper serves whichever vehicle component the level uses.
        // First throws if no component has the property.
        var vehicle = Scenes.Current.Police.GetComponents<MonoBehaviour>().First(m => m.GetType().GetProperty(property) != null);
        // ToString on the value gives the member name, for example "PlayerControl", which is what
        // the tests compare against.
        return vehicle.GetType().GetProperty(property).GetValue(vehicle).ToString();
    }

    /// <summary>
    /// Rams the bandit vehicle as the player's run does: into its range, then into its body.
    /// </summary>
    static void Ram(float after)
    {
        // Entering the inductor comes first and is followed by half a second of play. Only then
        // must the body accept the police, or the assert fails. The after argument sets how long
        // play runs after the hit: 6.5 s lets the bandit recover, while 0.3 s or 2 s stops partway
        // through the sequence.
        Level lv = Scenes.Current;
        Host.Enter(lv.Inductor, lv.Police);
        Engine.Run(0.5f);
        Assert.True(Host.Enter(lv.Body, lv.Police));
        Engine.Run(after);
    }

    /// <summary>
    /// Counts only exact matches, so "[sound] play crash_car_hard" is not counted as a plain
    /// crash_car_ line.
    /// </summary>
    static int Count(string line)
    {
        return Engine.Log.Count(l => l == line);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void LevelPlaysThroughToTheScore(int level)
    {
        // Levels 1 and 5 have no trial lock: unbought, PlayLevel still gets past the start trigger.
        if (level >= 2 && level <= 4) Buy();
        // What the last level counted must not carry over.
        App.MgrData.fryNumber = 7;
        // Both counters start at 7. After two steps the assert further down expects 0, which only
        // holds if loading the level resets them.
        App.MgrData.bossNumber = 7;
        SceneManager.LoadScene("e_" + level);
        Level lv = Scenes.Current;
        float startX = lv.Police.transform.position.x;
        Engine.Step();
        Engine.Step();
        // The scene number must equal the level, and both catch counters must be back at zero.
        Assert.Equal(new[] { level, 0, 0 }, new[] { App.MgrData.sceneNumber, App.MgrData.bossNumber, App.MgrData.fryNumber });

        // After 9.5 s the intro still holds control, and it must have driven the vehicle more than
        // one unit to the right.
        Engine.Run(9.5f);
        Assert.Equal("SystemControl", State("_ControlState"));
        Assert.True(lv.Police.transform.position.x > startX + 1);

        string atFirstFry = null;
        // Records the control state at the moment the first fry is clicked. The assert that
        // follows requires PlayerControl, so PlayLevel may only catch the fry after the intro has
        // handed over control.
        UIEventListener.Get(lv.Fry[0]).onClick += go => atFirstFry = State("_ControlState");
        Assert.True(Player.PlayLevel());

        Assert.Equal("PlayerControl", atFirstFry);
        // A full run catches three fry and one boss. It plays two ordinary crash_car_ sounds plus
        // exactly one crash_car_hard, sends one end event for this level and loads the score scene
        // once.
        Assert.Equal(3, App.MgrData.fryNumber);
        Assert.Equal(1, App.MgrData.bossNumber);
        Assert.Equal(2, Engine.Log.Count(l => l.StartsWith("[sound] play crash_car_") && l != "[sound] play crash_car_hard"));
        Assert.Equal(1, Count("[sound] play crash_car_hard"));
        Assert.Equal(1, Count("[analytics] End_E0" + level));
        Assert.Equal(1, Count("[scene] load e_score"));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void TrialEndsAtTheStartOfTheChase(int level)
    {
        SceneManager.LoadScene("e_" + level);
        // No purchase screen exists one second in. It only comes up at the start trigger, where
        // PlayLevel meets it.
        Engine.Run(1);
        Assert.Null(Object.FindObjectOfType<UnlockView>());

        // PlayLevel meets the purchase screen at the start trigger and closes it.
        Assert.False(Player.PlayLevel());
        // PlayLevel returns false here. The purchase view is gone, the title is loaded once and
        // has its manager, and nothing has been unlocked.
        Assert.Null(Object.FindObjectOfType<UnlockView>());
        Assert.Equal(1, Count("[scene] load title"));
        Assert.NotNull(Object.FindObjectOfType<TitleManage>());
        Assert.False(App.MgrUnlock.IsUnlock);
    }

    [Theory]
    [InlineData(1, 3, 1)]
    [InlineData(3, 0, 1)]
    [InlineData(5, 2, 0)]
    public void ScoreShowsWhatWasCaught(int level, int fry, int boss)
    {
        App.MgrData.sceneNumber = level;
        App.MgrData.fryNumber = fry;
        App.MgrData.bossNumber = boss;
        SceneManager.LoadScene("e_score");
        var score = Object.FindObjectOfType<ScoreSceneManages>();
        // Steps frame by frame until the score screen logs End_Score, with a limit of 600 frames
        // so the loop cannot run forever.
        for (int i = 0; i < 600 && !Engine.Log.Contains("[analytics] End_Score"); i++) Engine.Step();

        // One badge always shows, plus one if any fry was caught and one if the boss was caught.
        // For example, (1, 3, 1) gives 3, while (3, 0, 1) and (5, 2, 0) each give 2.
        int badges = 1 + (fry > 0 ? 1 : 0) + (boss > 0 ? 1 : 0);
        Assert.Equal(badges, score.badge.Count(b => b.activeSelf));
        Assert.True(score.badge[badges - 1].activeSelf);
        // Plate i shows this level's dinosaur when i is less than fry, and shows its sign
        // otherwise. With fry = 2, plates 0 and 1 show the dinosaur and every later plate shows a
        // sign. No plate ever shows more than one dinosaur.
        for (int i = 0; i < score.dinosaurPlate.Length; i++)
        {
            DinosaurPlate plate = score.dinosaurPlate[i];
            Assert.Equal(i < fry, plate.dinosaurs[level - 1].activeSelf);
            Assert.Equal(i >= fry, plate.sign.activeSelf);
            Assert.Equal(i < fry ? 1 : 0, plate.dinosaurs.Count(d => d.activeSelf));
        }
        // The boss body for this level appears only if the boss was caught, and catch_prisoner
        // then plays once. The boss shadow's alpha is 0 after a catch and 1 without one, checked
        // to two decimals.
        Assert.Equal(boss > 0, score.BossBody[level - 1].activeSelf);
        Assert.Equal(boss > 0 ? 1 : 0, score.BossBody.Count(b => b.activeSelf));
        Assert.Equal(boss > 0 ? 1 : 0, Count("[sound] play catch_prisoner"));
        Assert.Equal(boss > 0 ? 0 : 1, score.BossShadow[level - 1].GetComponent<SpriteRenderer>().color.a, 2);

        // Half a second later the score screen has moved on to vehicle select, loaded exactly
        // once.
        Engine.Run(0.5f);
        Assert.Equal(1, Count("[scene] load select"));
        Assert.NotNull(Object.FindObjectOfType<SelectManage>());
    }

    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    [InlineData(4)]
    public void PoliceVehicleSteersAndBrakesByTouch(int level)
    {
        Buy();
        SceneManager.LoadScene("e_" + level);
        Level lv = Scenes.Current;
        var body = lv.Police.GetComponent<Rigidbody2D>();
        Engine.Run(9.5f);
        // Touches at dx pixels beside the police vehicle, then reads back the drive state that
        // results.
        Func<float, string> touch = dx =>
        {
            Host.Touch(Host.Beside(lv.Police, dx));
            return State("_DriveState");
        };

        // The intro drives the vehicle itself: touches are ignored.
        Assert.Equal("RightMove", touch(-200));
        Host.Lift(Vector2.zero);
        Assert.Equal("RightMove", State("_DriveState"));

        // Entering the StartFollow trigger hands control to the player.
        Host.Enter(lv.StartFollow, lv.Police);
        Assert.Equal("PlayerControl", State("_ControlState"));
        // Zeroing the velocity means the touch side alone decides the result: touching to the
        // right gives RightMove, and lifting gives Inertia.
        body.velocity = Vector2.zero;
        Assert.Equal("RightMove", touch(200));
        Host.Lift(Vector2.zero);
        Assert.Equal("Inertia", State("_DriveState"));
        // At a speed of 2 to the left, both sides simply steer, because the speed is below the
        // braking threshold.
        body.velocity = new Vector2(-2, 0);
        Assert.Equal("LeftMove", touch(-200));
        Assert.Equal("RightMove", touch(200));
        Host.Lift(Vector2.zero);

        // Against a motion of 3 or more a touch brakes, and lifting leaves the brake on.
        body.velocity = new Vector2(3, 0);
        Assert.Equal("Brake", touch(-200));
        Host.Lift(Vector2.zero);
        Assert.Equal("Brake", State("_DriveState"));
        // Moving left at 3, a left touch goes with the motion and steers, while a right touch goes
        // against it and brakes.
        body.velocity = new Vector2(-3, 0);
        Assert.Equal("LeftMove", touch(-200));
        Assert.Equal("Brake", touch(200));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void FryAndBossAreCaughtOnce(int level)
    {
        SceneManager.LoadScene("e_" + level);
        Level lv = Scenes.Current;
        Engine.Run(1);

        // The fry takes one tap only. The second tap is refused and the count stays at 1.
        Assert.True(Host.Tap(lv.Fry[0]));
        Assert.False(Host.Tap(lv.Fry[0]));
        Assert.Equal(1, App.MgrData.fryNumber);

        // In its vehicle, and while it is getting out, the boss cannot be caught.
        Assert.True(Host.Tap(lv.Boss));
        // The first two rams each get 6.5 s to play out. The third stops 0.3 s after the hit,
        // while the boss is getting out. A tap then still returns true, but bossNumber stays 0.
        Ram(6.5f);
        Ram(6.5f);
        Ram(0.3f);
        Assert.True(Host.Tap(lv.Boss));
        Assert.Equal(0, App.MgrData.bossNumber);
        // Three seconds later the boss can be caught once, and only once.
        Engine.Run(3);
        Assert.True(Host.Tap(lv.Boss));
        Assert.False(Host.Tap(lv.Boss));
        Assert.Equal(1, App.MgrData.bossNumber);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void BanditFleesTwiceAndStopsAtTheThirdRam(int level)
    {
        SceneManager.LoadScene("e_" + level);
        Level lv = Scenes.Current;
        // Found before anything runs, while the object is still active, so it can be checked after
        // it is switched off.
        var trigger = GameObject.Find("ShowPointTrigger");
        Engine.Run(1);

        for (int i = 1; i <= 2; i++)
        {
            Ram(6.5f);
            // After each of the first two rams, the ShowPointTrigger sits 30 units to the right of
            // ShowPoint1, then ShowPoint2, to three decimals. It stays active and so does the
            // bandit's body.
            Assert.Equal(GameObject.Find("ShowPoint" + i).transform.position.x + 30, trigger.transform.position.x, 3);
            Assert.True(trigger.activeSelf);
            Assert.True(lv.Body.activeSelf);
        }

        // On the third approach, entering the inductor alone takes control away from the player.
        Host.Enter(lv.Inductor, lv.Police);
        Assert.Equal("SystemControl", State("_ControlState"));
        Engine.Run(0.5f);
        // Control is still with the system one second after the body is hit, and is back with the
        // player by 1.2 s, coasting. At that point the trigger and the body are off and the bandit
        // has no horizontal speed.
        Host.Enter(lv.Body, lv.Police);
        Engine.Run(1);
        Assert.Equal("SystemControl", State("_ControlState"));
        Engine.Run(0.2f);
        Assert.Equal("PlayerControl", State("_ControlState"));
        Assert.Equal("Inertia", State("_DriveState"));
        Assert.False(trigger.activeSelf);
        Assert.False(lv.Body.activeSelf);
        Assert.Equal(0, lv.Bandit.GetComponent<Rigidbody2D>().velocity.x);
        // Six seconds later the trigger is still off and the boss can be caught.
        Engine.Run(6);
        Assert.False(trigger.activeSelf);
        Assert.True(Host.Tap(lv.Boss));
        Assert.Equal(1, App.MgrData.bossNumber);
    }

    [Theory]
    [InlineData(1, "npc_car_engine_high_speed")]
    [InlineData(3, "npc_snowmobile_engine_high_speed")]
    [InlineData(4, "npc_boat_engine_idle")]
    public void BanditEngineSoundFollowsItsVisibility(int level, string engine)
    {
        SceneManager.LoadScene("e_" + level);
        Level lv = Scenes.Current;
        GameObject view = lv.Bandit.transform.Find("BanditView").gameObject;
        // Twelve seconds is enough for the intro to end before visibility is tested.
        Engine.Run(12);

        // Showing the bandit's view makes the engine loop the newest log line, and hiding it makes
        // the stop the newest.
        Host.Show(view);
        Assert.Equal("[sound] loop " + engine, Engine.Log.Last());
        Assert.True(App.MgrAudio.IsPlaying(engine));
        Host.Hide(view);
        Assert.Equal("[sound] stop " + engine, Engine.Log.Last());
        Assert.False(App.MgrAudio.IsPlaying(engine));

        // After the first ram, hiding and showing the view again still leaves the engine playing.
        Host.Show(view);
        Ram(6.5f);
        Host.Hide(view);
        Host.Show(view);
        Assert.True(App.MgrAudio.IsPlaying(engine));
        // After the second ram, and two seconds past the third, the engine is silent.
        Ram(6.5f);
        Ram(2);
        Assert.False(App.MgrAudio.IsPlaying(engine));
        // Once the engine has stopped, a hide followed by a show adds no log line and does not
        // restart the sound.
        int mark = Engine.Log.Count;
        Host.Hide(view);
        Host.Show(view);
        Assert.Equal(mark, Engine.Log.Count);
        Assert.False(App.MgrAudio.IsPlaying(engine));
    }
}
