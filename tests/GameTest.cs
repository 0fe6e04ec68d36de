/*
 * Base for the job tests: Play clears player prefs and level flags, builds the example scene, sets
 * the current level and presses its start button, in that order. The properties reach the player,
 * joystick, camera, talk text and story objects through the kept manager. Tests run serially
 * because the engine's object lists, the clock and GameManagerMaster.instance are static.
 */
using Example;
using Managers;
using Serialized;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts levels on the example's scene, as the game does.
    /// </summary>
    public abstract class GameTest
    {
        protected LevelManager manager;
        protected LevelBehaviours story => manager.lbehaviours;
        protected GameObject player => manager.m_Player;
        protected EasyJoystick joystick => manager.m_Joystick.GetComponent<EasyJoystick>();
        protected GameObject talkPanel => GameManagerMaster.instance.m_TalkPanel;
        protected string talk => talkPanel.transform.GetChild(0).GetComponent<Text>().text;
        protected GameObject camera => manager.m_PlayerCamera;

        protected void Play(int level)
        {
            PlayerPrefs.DeleteAll();
            LevelState.levelUncleared();
            manager = Scene.Build();
            LevelState.CurrentLevel = level;
            // Buttons count from zero, so level 3 presses index 2.
            Scene.LevelButtons(manager)[level - 1]();
        }

        protected static GameObject Child(int level, int child) => LevelUtility.levelSpecificChild(level, child);

        protected static void Near(Vector3 expected, Vector3 actual) =>
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, was {actual}");
    }
}
