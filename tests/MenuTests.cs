// The title, the vehicle select and the Home button.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : TestBase
{
    [Theory]
    [InlineData(SystemLanguage.ChineseSimplified, "TitleCn")]
    [InlineData(SystemLanguage.Japanese, "TitleJa")]
    [InlineData(SystemLanguage.Korean, "TitleKo")]
    [InlineData(SystemLanguage.English, "TitleEn")]
    public void TitleShowsTheSystemLanguage(SystemLanguage language, string shown)
    {
        // Set before the title loads. It is put back to English at the end of the test so that
        // later tests see that language.
        Application.systemLanguage = language;
        SceneManager.LoadScene("title");
        Engine.Step();
        var title = Object.FindObjectOfType<TitleManage>();
        // Of the four title objects, only the one whose name matches the expected value may be
        // active.
        foreach (var go in new[] { title.m_ChineseTitle, title.m_EnglishTitle, title._JapaneseTitle, title._KoreanTitle })
        {
            Assert.Equal(go.name == shown, go.activeSelf);
        }
        Application.systemLanguage = SystemLanguage.English;
    }

    [Fact]
    public void PlayLoadsSelectOnce()
    {
        SceneManager.LoadScene("title");
        // Within two seconds the title starts the logo music and plays the play_button sound.
        Engine.Run(2);
        Assert.Contains("[sound] loop bgm_logo", Engine.Log);
        Assert.Contains("[sound] play play_button", Engine.Log);

        var play = GameObject.Find("Play");
        Assert.True(Host.Tap(play));
        Assert.Contains("[sound] play press", Engine.Log);
        // A second tap on Play is refused. After 1.5 s select has been loaded exactly once and its
        // manager exists.
        Assert.False(Host.Tap(play));
        Engine.Run(1.5f);
        Assert.Single(Engine.Log, "[scene] load select");
        Assert.NotNull(Object.FindObjectOfType<SelectManage>());
    }

    [Theory]
    [InlineData(1, "select_car")]
    [InlineData(2, "select_car")]
    [InlineData(3, "player_snowmobile_engine_power_up")]
    [InlineData(4, "player_boat_engine_power_up")]
    [InlineData(5, "select_submarine")]
    public void EachVehicleLoadsItsLevelOnce(int car, string sound)
    {
        SceneManager.LoadScene("select");
        Engine.Run(0.5f);
        // Not wired yet during the transition.
        Host.Tap(GameObject.Find("Button" + car));
        // The test waits another half second before the tap that has to count.
        Engine.Run(0.5f);

        // This tap is accepted and plays this vehicle's sound. After it, every one of the five
        // buttons refuses, including the one just pressed.
        Assert.True(Host.Tap(GameObject.Find("Button" + car)));
        Assert.Contains("[sound] play " + sound, Engine.Log);
        for (int i = 1; i <= 5; i++)
        {
            Assert.False(Host.Tap(GameObject.Find("Button" + i)));
        }
        Engine.Run(1.5f);
        // The only level ever loaded is the one for the chosen vehicle.
        Assert.Equal(new[] { "[scene] load e_" + car }, Engine.Log.FindAll(l => l.StartsWith("[scene] load e_")));
    }

    [Fact]
    public void InnerCarsShowLockedUntilBought()
    {
        // Loads through the level manager rather than SceneManager, then runs 0.1 s before
        // checking.
        App.MgrLevel.Load("select");
        Engine.Run(0.1f);
        var select = Object.FindObjectOfType<SelectManage>();
        Assert.All(select.m_Locks, l => Assert.True(l.activeSelf));
        var grey = new Color(0.5f, 0.5f, 0.5f, 1f);
        for (int i = 0; i < 5; i++)
        {
            // Every lock shows. Cars 2 to 4 (indices 1 to 3) are tinted grey at 0.5, while the
            // first and last stay white.
            Assert.Equal(i >= 1 && i <= 3 ? grey : Color.white, select.m_Cars[i].color);
        }
    }

    [Fact]
    public void HomeUnlocksThenLoadsOnASecondTap()
    {
        SceneManager.LoadScene("e_1");
        var home = Scenes.Current.Home.GetComponent<Home>();
        Engine.Step();

        // The first tap only unlocks the button, clearing _Lock and playing button_press.
        Host.Tap(home.gameObject);
        Assert.False(home._Lock);
        Assert.Contains("[sound] play button_press", Engine.Log);
        Engine.Run(0.2f);
        // Within 0.5 s of the first tap a tap is ignored.
        Host.Tap(home.gameObject);
        Assert.DoesNotContain("[sound] play button_confirm", Engine.Log);

        // By now 0.7 s have passed since the first tap, so this tap confirms. Half a second later
        // select is loaded exactly once.
        Engine.Run(0.5f);
        Host.Tap(home.gameObject);
        Assert.Contains("[sound] play button_confirm", Engine.Log);
        Engine.Run(0.5f);
        Assert.Single(Engine.Log, "[scene] load select");
    }

    [Fact]
    public void HomeLocksAgainAfterTwoSeconds()
    {
        SceneManager.LoadScene("e_1");
        var home = Scenes.Current.Home.GetComponent<Home>();
        Engine.Step();

        Host.Tap(home.gameObject);
        // Two seconds with no second tap puts the lock back on.
        Engine.Run(2.1f);
        Assert.True(home._Lock);
        // After relocking, this tap only unlocks again, so select does not load within the next
        // second.
        Host.Tap(home.gameObject);
        Assert.False(home._Lock);
        Engine.Run(1);
        Assert.DoesNotContain("[scene] load select", Engine.Log);
    }
}
