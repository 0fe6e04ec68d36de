/*
 * Xunit facts that drive the game's coroutines and story callbacks in a set order and then check
 * the scene state that results. Each fact starts a level with Play, or builds the scene directly,
 * and calls manager or story methods. It advances simulated time with Engine.Run, or single frames
 * with Engine.Step, and asserts on time scale, joystick, animator flags, active objects, dialog
 * text and NavMeshAgent destinations. The shared fields such as manager, story, player, camera and
 * talk come from GameTest and are read after each step.
 */
using System;
using Example;
using UnityEngine;
using UnityEngine.AI;
using Utility;
using Virtual.AI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the jobs rest on: the tutorial pref, the step order, the level lookups, the
    /// trolley's placements and the dialogs' ends.
    /// </summary>
    public class RuleTests : GameTest
    {
        [Fact]
        public void TutorialPrefZeroFreezesLikeNoPref()
        {
            Play(1);
            // The pref is written before the coroutine starts, so TutorialWait sees 0 and not any
            // value left by an earlier setup.
            PlayerPrefs.SetInt("Tutorial", 0);
            manager.StartCoroutine(manager.TutorialWait());
            Engine.Run(2.1f);
            // After 2.1 seconds the game must still be frozen and the joystick still off.
            Assert.Equal(0f, Time.timeScale);
            Assert.False(joystick.enable);
        }

        [Fact]
        public void TutorialDoneUnfreezesAtOnceAndRestartsTheClockBeforeLevelOne()
        {
            // The scene is built directly instead of through Play, and the time scale is zeroed by
            // hand, so any unfreezing seen afterwards comes from TutorialWait itself.
            manager = Scene.Build();
            Time.timeScale = 0f;
            PlayerPrefs.SetInt("Tutorial", 1);
            manager.StartCoroutine(manager.TutorialWait());
            // The coroutine gets only two single frames, so it must do the unfreeze, the move to
            // the level-one start point and the pop-up without a timed wait.
            Engine.Step(Engine.frame);
            Engine.Step(Engine.frame);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(manager.readytoGo);
            Assert.Equal(manager.m_l1PlayerPosition.transform.position, player.transform.position);
            Assert.True(Managers.GameManagerMaster.instance.m_StartPopUp.activeSelf);
            // The level clock must read below 250 after those two frames.
            Assert.True(manager.time < 250f);
        }

        [Fact]
        public void TutorialPrefOfAnotherValueDoesNothing()
        {
            // A pref of 2 is neither 0 nor 1, so even after three seconds the running game must be
            // left as it was: time scale 1, joystick on and no start pop-up.
            Play(1);
            PlayerPrefs.SetInt("Tutorial", 2);
            manager.StartCoroutine(manager.TutorialWait());
            Engine.Run(3f);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(joystick.enable);
            Assert.False(Managers.GameManagerMaster.instance.m_StartPopUp.activeSelf);
        }

        [Fact]
        public void StepsOutOfOrderDoNothing()
        {
            Play(4);
            // At level four, child 8 is hidden and then given its state-change and uncarry calls
            // out of order, so it stays hidden and the level does not end.
            GameObject item = Child(4, 8);
            item.SetActive(false);
            story.ItemStatechangeAction(item);
            story.UncarryAction(item);
            Engine.Run(2.1f);
            Assert.False(item.activeSelf);
            Assert.False(manager.islevelEnded);

            // Play is called a second time in the same test to switch to level three, where an
            // object named Diaper placed too early must not set the player's make flag.
            Play(3);
            story.ItemPlaceAction(new GameObject("Diaper"));
            Engine.Run(2.1f);
            Assert.False(player.GetComponent<Animator>().GetBool("make"));
            Assert.False(manager.islevelEnded);
        }

        [Fact]
        public void LevelSevenCallsThePoliceAndWatchesTheThiefRun()
        {
            Play(7);
            Engine.Run(5.1f);
            Assert.True(joystick.enable);
            Assert.True(camera.activeSelf);
            story.PerformAnimationAction();
            story.PerformAnimationAction();
            // The second animation call gives the line about the phone, and the third starts the
            // Dial state with the phone flag set.
            Assert.Equal("Phone is still not here I think it is in launch down stairs!", talk);
            story.PerformAnimationAction();
            Animator phone = player.GetComponent<Animator>();
            Assert.True(phone.GetBool("phone"));
            Assert.True(phone.GetCurrentAnimatorStateInfo(0).IsName("Dial"));
            // After 8.1 seconds the phone flag is cleared; two more seconds turn the camera off
            // and send the thief running toward level seven's child 10.
            Engine.Run(8.1f);
            Assert.False(phone.GetBool("phone"));
            Engine.Run(2f);
            Assert.False(camera.activeSelf);
            Assert.True(story.m_Thief.GetComponent<Animator>().GetBool("run"));
            Assert.Equal(Child(7, 10).transform.position, story.m_Thief.GetComponent<NavMeshAgent>().destination);
            // The camera comes back five seconds later, and the level ends 2.1 seconds after that.
            Engine.Run(5f);
            Assert.True(camera.activeSelf);
            Engine.Run(2.1f);
            Assert.True(manager.islevelEnded);
        }

        [Fact]
        public void LevelLookupsOutsideOneToTenGiveNullAndBadChildrenThrow()
        {
            Play(1);
            // Levels count from 1 to 10, so 0 and 11 give null from every lookup, while a valid
            // level with a child or grandchild index past its children throws.
            Assert.Null(LevelUtility.levelSpecific(0));
            Assert.Null(LevelUtility.levelSpecific(11));
            Assert.Null(LevelUtility.levelSpecificChild(11, 0));
            Assert.Null(LevelUtility.levelSpecificChildOfaChild(0, 0, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => LevelUtility.levelSpecificChild(3, 15));
            Assert.Throws<ArgumentOutOfRangeException>(() => LevelUtility.levelSpecificChildOfaChild(3, 0, 4));
        }

        [Fact]
        public void TrolleyTakesTwoPlacementsAndNoThird()
        {
            Play(1);
            Transform[] things = story.next[0].things;
            Virtual.PickItem placer = story.m_TrollyPlacer.GetComponent<Virtual.PickItem>();
            // Two placements turn on the first two trolley things and leave the placer pointing at
            // the second thing and sharing its item.
            story.ItemPlaceAction(story.m_TrollyPlacer);
            story.ItemPlaceAction(story.m_TrollyPlacer);
            Assert.True(things[0].gameObject.activeSelf);
            Assert.True(things[1].gameObject.activeSelf);
            Assert.Same(things[1].gameObject, placer.nextState);
            Assert.Same(things[1].GetComponent<Virtual.PickItem>().item, placer.item);
            things[1].gameObject.SetActive(false);
            // Once the second thing is hidden, a third placement does not turn it back on, and the
            // placer still points at it.
            story.ItemPlaceAction(story.m_TrollyPlacer);
            Assert.False(things[1].gameObject.activeSelf);
            Assert.Same(things[1].gameObject, placer.nextState);
        }

        [Fact]
        public void BottleAtLevelSixHoldsTheBabysHandsOnTheGrips()
        {
            Play(6);
            story.ItemPlaceAction(new GameObject("bottle"));
            GameObject bottle = story.m_Baby.GetComponent<AIController>().m_InHandItems[0];
            Assert.True(bottle.activeSelf);
            Assert.True(story.m_Baby.GetComponent<UseIK>().enabled);
            // One frame is stepped so the IK pass runs before the animator's hand goals are read.
            Engine.Step(Engine.frame);
            Animator animator = story.m_Baby.GetComponent<Animator>();
            Assert.Equal(1f, animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
            Assert.Equal(bottle.transform.GetChild(0).position, animator.GetIKPosition(AvatarIKGoal.LeftHand));
            Assert.Equal(bottle.transform.GetChild(1).position, animator.GetIKPosition(AvatarIKGoal.RightHand));
        }

        /// <summary>
        /// Level one's dialogs are moved on by TalkWrapper calls: dialog 1 gets the mother
        /// standing, dialog 2 shows the talk button and sends her to the baby, and its end hides
        /// the button, says Follow Me! and sends her to the son.
        /// </summary>
        [Fact]
        public void EachDialogEndMovesLevelOneOn()
        {
            Play(1);
            story.PerformAnimationAction();
            story.ItemStatechangeAction(Child(1, 5));
            Engine.Run(1.6f);
            story.TalkWrapper();
            story.TalkWrapper();
            story.PerformAnimationAction();
            Assert.Equal(story.dialogs[1].lines[0], talk);
            Assert.False(story.m_Mother.GetComponent<Animator>().GetBool("sit"));
            story.TalkWrapper();
            story.TalkWrapper2();
            story.TalkWrapper();
            Assert.True(story.m_TalkButton.activeSelf);
            Assert.Equal(story.dialogs[2].lines[0], talk);
            Assert.Equal(story.m_Baby.transform.position, story.m_Mother.GetComponent<NavMeshAgent>().destination);
            story.TalkWrapper();
            story.TalkWrapper();
            Assert.False(story.m_TalkButton.activeSelf);
            Assert.Equal("Follow Me!", talk);
            Assert.Equal(story.m_Son.transform.position, story.m_Mother.GetComponent<NavMeshAgent>().destination);
        }
    }
}
