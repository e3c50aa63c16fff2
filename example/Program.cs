// Starts the game at the title scene and plays it as a player would: Play, the vehicle given as the
// first word (1 to 5), that level to the score screen, and back at select. A second word sets the
// phone's language (English, Chinese, Japanese, Korean, ...).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        int level = args.Length > 0 ? int.Parse(args[0]) : 1;
        if (args.Length > 1) Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[1], true);
        Scenes.Register();
        SceneManager.LoadScene("title");
        Player.Play(level);
    }
}
