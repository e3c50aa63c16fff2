// A player's run through the game, on the host's scene table: what Main does, and what the tests
// start from.
using UnityEngine;

public static class Player
{
    public static void Say(string what)
    {
        Engine.Print("[player] " + what);
    }

    /// <summary>
    /// From the title: Play, the vehicle of the given level, then that level.
    /// </summary>
    public static void Play(int level)
    {
        Engine.Run(3);
        Say("taps Play");
        Host.Tap(GameObject.Find("Play"));
        Engine.Run(3);
        Say("taps vehicle " + level);
        Host.Tap(GameObject.Find("Button" + level));
        Engine.Run(2);
        PlayLevel();
    }

    /// <summary>
    /// Plays the loaded level through its triggers: takes control, steers, taps the fry, rams the
    /// bandit vehicle three times, taps the boss and drives to the end, then waits out the score
    /// screen. Returns false when the trial lock stopped the run (it then closes the purchase
    /// screen, which goes back to the title).
    /// </summary>
    public static bool PlayLevel()
    {
        Level lv = Scenes.Current;
        Engine.Run(10);
        Say("reaches the start of the chase");
        Host.Enter(lv.StartFollow, lv.Police);
        Engine.Run(0.5f);
        UnlockView unlock = Object.FindObjectOfType<UnlockView>();
        if (unlock != null)
        {
            Say("meets the trial lock: the full version is not bought; closes the purchase screen");
            Host.Tap(unlock._Close);
            Engine.Run(1);
            return false;
        }

        Say("drives right");
        Vector2 ahead = Host.Beside(lv.Police, 200);
        Host.Touch(ahead);
        Engine.Run(1);
        Host.Lift(ahead);

        foreach (GameObject fry in lv.Fry)
        {
            Say("taps " + fry.name);
            Host.Tap(fry);
            Engine.Run(2);
        }

        GameObject view = lv.Bandit.transform.Find("BanditView").gameObject;
        Host.Show(view);
        for (int i = 1; i <= 3; i++)
        {
            Say("rams the bandit vehicle, " + i + " of 3");
            Host.Enter(lv.Inductor, lv.Police);
            Engine.Run(0.5f);
            Host.Enter(lv.Body, lv.Police);
            Engine.Run(i < 3 ? 6.5f : 3);
        }
        Host.Hide(view);

        Say("taps the boss");
        Host.Tap(lv.Boss);
        Engine.Run(3);

        Say("drives to the end");
        Host.Enter(lv.SystemMove, lv.Police);
        Engine.Run(1);
        Host.Enter(lv.EndFollow, lv.Police);
        Engine.Run(14);
        return true;
    }
}
