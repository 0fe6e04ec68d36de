/*
 * Runs one level from the command line. It checks the level and the optional seconds, builds the
 * scene, marks the level current and calls that level's button. It then advances the engine for
 * the given time and prints the HUD texts, the clock, the talk panel and the player position. Bad
 * arguments print the usage and return 2; a run returns 0.
 */
using System;
using System.Globalization;
using Managers;
using UnityEngine;
using Utility;

namespace Example
{
    /// <summary>
    /// Plays the host's part for one level: builds the scene, presses the level's button, runs the
    /// frames and prints what the player would see.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int level = 0;
            float seconds = 3f;
            // Accepts one or two arguments: the level must be 1 to 11, and seconds parse with the
            // invariant culture, so "4 2.5" works under any locale.
            if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out level) || level < 1 || level > 11
                || (args.Length == 2 && !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
            {
                Console.WriteLine("usage: dotnet run --project example -- LEVEL [SECONDS]   (LEVEL 1 to 11, SECONDS default 3)");
                return 2;
            }
            LevelManager manager = Scene.Build();
            LevelState.CurrentLevel = level;
            // Buttons are in level order, so level 11 calls index 10, which is LevelEleven.
            Scene.LevelButtons(manager)[level - 1]();
            Engine.Run(seconds);

            GameObject talk = GameManagerMaster.instance.m_TalkPanel;
            Console.WriteLine("Level " + level + " after " + seconds.ToString(CultureInfo.InvariantCulture) + " s");
            Console.WriteLine("Instruction: " + GameManagerMaster.instance.m_InstructionText.text);
            Console.WriteLine("Start info: " + GameManagerMaster.instance.m_StartInfoText.text);
            Console.WriteLine("Clock: " + manager.m_TimeText.text);
            Console.WriteLine("Talk panel: " + (talk.activeInHierarchy ? "shown" : "hidden")
                + ", text \"" + talk.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text + "\"");
            Console.WriteLine("Player position: " + manager.m_Player.transform.position);
            return 0;
        }
    }
}
