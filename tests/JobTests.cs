/*
 * Drives each level job through the game's own code. A test starts a level with Play, calls the
 * trigger, action or utility under test, and advances time with Engine.Step or Engine.Run so
 * coroutines, fades and the level clock move on. It then checks objects, animator flags, texts and
 * level state. Timed checks come in pairs just before and just after the expected moment, for
 * example 1.9 s then 2.1 s, because Run advances in frames of 1/64 s. The fail counter is compared
 * with its value read earlier in the same test, since Play does not clear it.
 */
using System;
using System.IO;
using CameraRelated;
using Example;
using Managers;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Playables;
using Utility;
using Virtual;
using Virtual.AI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test for each job of the game, run as the game runs it.
    /// </summary>
    public class JobTests : GameTest
    {
        [Fact]
        public void StartingALevelPlacesTheFamilyAndStartsTheClock()
        {
            Play(1);
            Transform marks = manager.m_l1PlayerPosition.transform;
            Assert.True(player.activeSelf);
            // Children 0 to 3 of the level 1 mark object hold the starting poses of the player,
            // m_Twin, m_Son and m_Baby, in that order.
            Assert.Equal(marks.GetChild(0).position, player.transform.position);
            Assert.Equal(marks.GetChild(0).rotation, player.transform.rotation);
            Assert.Equal(marks.GetChild(1).position, story.m_Twin.transform.position);
            Assert.Equal(marks.GetChild(2).position, story.m_Son.transform.position);
            Assert.Equal(marks.GetChild(3).position, story.m_Baby.transform.position);
            Assert.True(story.m_Son.GetComponent<Animator>().GetBool("sit"));
            Assert.True(story.m_Twin.GetComponent<Animator>().GetBool("sleep"));
            // GetComponentInChildren(false) finds a Pointer only while its object is active in the
            // hierarchy.
            Assert.Same(story.m_Baby.transform, player.GetComponentInChildren<Pointer>(false).point);
            Assert.Equal("Take twins to their room and put them into sleep!", GameManagerMaster.instance.m_InstructionText.text);
            Assert.Equal("Take twins to their room and put them into sleep!", GameManagerMaster.instance.m_StartInfoText.text);
            Assert.True(manager.m_l1Specifics.activeSelf);
            Assert.True(manager.m_TimerPanel.activeSelf);
            Assert.Same(player.transform, camera.GetComponent<VehicleCamera>().target);
            // A single frame of 1/64 s runs Update once, so the clock text has been written when
            // it is checked.
            Engine.Step(Engine.frame);
            Assert.Equal("4:09", manager.m_TimeText.text);
        }

        /// <summary>
        /// One second is exactly 64 frames because 1/64 is exact as a float.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        [InlineData(7)]
        [InlineData(8)]
        [InlineData(9)]
        [InlineData(10)]
        [InlineData(11)]
        public void EveryLevelStartsFromItsButton(int level)
        {
            Play(level);
            Engine.Run(1f);
            Assert.NotEmpty(GameManagerMaster.instance.m_InstructionText.text);
            Assert.Equal(GameManagerMaster.instance.m_InstructionText.text, GameManagerMaster.instance.m_StartInfoText.text);
            // Each level's button must leave that level's own object active in the hierarchy.
            Assert.True(manager.getLevelSpecifics().activeInHierarchy);
            Assert.Equal("4:09", manager.m_TimeText.text);
        }

        [Fact]
        public void ClockShowsMinutesAndSecondsAndTimesOut()
        {
            Play(4);
            // Step(0f) makes deltaTime 0, so Update rewrites the text without counting down. 250 s
            // is 4 min 10 s, which reads 4:10.
            manager.time = 250f;
            Engine.Step(0f);
            Assert.Equal("4:10", manager.m_TimeText.text);
            int failures = LevelState.getfailCounter();
            // With 0.5 s left, the clock reaches zero about 32 frames into the 64. The timeout
            // then hides the timer, locks the joystick, shows the fail panel and adds one failure.
            manager.time = 0.5f;
            Engine.Run(1f);
            Assert.False(manager.m_TimerPanel.activeSelf);
            Assert.False(joystick.enable);
            Assert.True(GameManagerMaster.instance.m_FailPanel.activeSelf);
            Assert.Equal(failures + 1, LevelState.getfailCounter());
        }

        [Fact]
        public void SuccessEndsTheLevelAndClearsItThreeSecondsLater()
        {
            Play(1);
            player.GetComponent<Animator>().SetBool("walk", true);
            // Three seconds on the clock is less than the five-plus seconds this test runs, so the
            // final isfailed check shows no failure follows a success.
            manager.time = 3f;
            LevelUtility.TriggerSuccess();
            // Run(1.9f) is 121 frames of 1/64 s plus a last frame of about 0.009 s. The end lands
            // between 1.9 and 2.1 s after TriggerSuccess.
            Engine.Run(1.9f);
            Assert.False(manager.islevelEnded);
            Engine.Run(0.2f);
            Assert.True(manager.islevelEnded);
            Assert.False(player.GetComponent<Animator>().GetBool("walk"));
            Assert.False(manager.m_SecondaryHud.activeSelf);
            Assert.NotNull(GameObject.Find("SuccessParticles(Clone)"));
            Assert.Equal(0.2f, manager.m_GameManager.GetComponent<AudioSource>().volume);
            Assert.Same(manager.SuccessAudio, manager.GetComponent<AudioSource>().lastPlayed);
            Assert.False(camera.GetComponent<VehicleCamera>().enabled);
            float distance = Vector3.Distance(camera.transform.position, player.transform.position);
            Vector3 before = camera.transform.position;
            // With the follow camera off, one more frame moves the camera by over 0.01 while its
            // distance to the player holds to 3 decimals, so it circles the player.
            Engine.Step(Engine.frame);
            Assert.True(Vector3.Distance(before, camera.transform.position) > 0.01f);
            Assert.Equal(distance, Vector3.Distance(camera.transform.position, player.transform.position), 3);
            // Clearing comes separately: not yet right after the end, but done once 3 more seconds
            // have run.
            Assert.False(LevelState.levelCleared());
            Engine.Run(3f);
            Assert.True(LevelState.levelCleared());
            Assert.False(GameManagerMaster.instance.isfailed);
        }

        [Fact]
        public void TutorialNotYetPlayedFreezesTheGameAfterTwoSeconds()
        {
            Play(1);
            // The freeze lands between 1.9 and 2.1 s after the coroutine starts.
            manager.StartCoroutine(manager.TutorialWait());
            Engine.Run(1.9f);
            Assert.Equal(1f, Time.timeScale);
            Engine.Run(0.2f);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(joystick.enable);
            string clock = manager.m_TimeText.text;
            // With timeScale 0, each Step sets deltaTime to 0 and Time.time stands still, so two
            // more seconds leave the clock text unchanged.
            Engine.Run(2f);
            Assert.Equal(clock, manager.m_TimeText.text);
        }

        [Fact]
        public void TalkShowsItsTextAtOnceAndThePanelForItsDuration()
        {
            // Only the scene is built here; no level is started.
            manager = Scene.Build();
            // The text is set at once. The panel shows from 2 s to 7 s, and the checks at 2.1, 6.9
            // and 7.1 s straddle both edges.
            LevelUtility.ShowTalk(2f, "Come here!", 5f);
            Assert.Equal("Come here!", talk);
            Assert.False(talkPanel.activeSelf);
            Engine.Run(2.1f);
            Assert.True(talkPanel.activeSelf);
            Engine.Run(4.8f);
            Assert.True(talkPanel.activeSelf);
            Engine.Run(0.2f);
            Assert.False(talkPanel.activeSelf);
            Assert.False(talkPanel.transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void InstructionsGoToTheHudAndTheStartPopUpShows()
        {
            Play(2);
            // With one argument only the HUD text changes and the pop-up keeps level 2's start
            // text; passing true also sets the pop-up text.
            LevelUtility.setInstructions("Find the keys");
            Assert.Equal("Find the keys", GameManagerMaster.instance.m_InstructionText.text);
            Assert.StartsWith("Thomas left main door open", GameManagerMaster.instance.m_StartInfoText.text);
            LevelUtility.setInstructions("Lock the door", true);
            Assert.Equal("Lock the door", GameManagerMaster.instance.m_StartInfoText.text);
            GameManagerMaster.instance.ShowStartPopUp();
            Assert.True(GameManagerMaster.instance.m_StartPopUp.activeSelf);
        }

        [Fact]
        public void MinimapMarkersShowAndHideAfterASecond()
        {
            Play(4);
            GameObject item = Child(4, 3);
            MapMarker marker = item.GetComponent<MapMarker>();
            // isActive follows Show and Hide at once. Hiding the object, disabling the marker and
            // clearing its sprite wait about a second: not done at 0.9 s, done at 1.1 s.
            LevelUtility.ShowOnMiniMap(item);
            Assert.True(marker.isActive);
            LevelUtility.HideFromMiniMap(item);
            Assert.False(marker.isActive);
            Engine.Run(0.9f);
            Assert.True(item.activeSelf);
            Assert.NotNull(marker.markerSprite);
            Engine.Run(0.2f);
            Assert.False(item.activeSelf);
            Assert.False(marker.enabled);
            Assert.Null(marker.markerSprite);

            // Standard error is captured to read the message for an object with no MapMarker. It
            // is restored in finally so a throwing call cannot leave it redirected.
            TextWriter console = Console.Error;
            StringWriter errors = new StringWriter();
            Console.SetError(errors);
            try
            {
                LevelUtility.HideFromMiniMap(story.m_Taxi);
            }
            finally
            {
                Console.SetError(console);
            }
            Assert.Contains("No Map Marker Script on Taxi", errors.ToString());
            // A hide that found no marker leaves the taxi active even after the delay.
            Engine.Run(1.1f);
            Assert.True(story.m_Taxi.activeSelf);
        }

        [Fact]
        public void LevelObjectsAreFoundByLevelAndChild()
        {
            Play(3);
            Assert.Same(manager.m_l3Specifics, LevelUtility.levelSpecific(3));
            Assert.Same(manager.m_l3Specifics.transform.GetChild(2).gameObject, Child(3, 2));
            Assert.Same(Child(3, 2).transform.GetChild(1).gameObject, LevelUtility.levelSpecificChildOfaChild(3, 2, 1));
            // With false, the object becomes the current level object but is set inactive.
            LevelUtility.setCurrentLevelSpecifitcs(manager.m_l5Specifics, false);
            Assert.Same(manager.m_l5Specifics, manager.getLevelSpecifics());
            Assert.False(manager.m_l5Specifics.activeSelf);
            manager.PlayerPosNRot(new Vector3(1f, 2f, 3f), Quaternion.identity);
            Assert.Equal(new Vector3(1f, 2f, 3f), manager.m_PPosition);
        }

        [Fact]
        public void PlayerOneTriggerAtLevelTwoTakesThePlayerInAndSucceeds()
        {
            Play(2);
            // The trigger leaves the player at the pose saved by PlayerPosNRot before hiding it.
            // The Euler value is a 90 degree turn about y.
            manager.PlayerPosNRot(new Vector3(5f, 0f, 5f), Quaternion.Euler(new Vector3(0f, 90f, 0f)));
            story.PlayerOneTrigger();
            Assert.Equal(new Vector3(5f, 0f, 5f), player.transform.position);
            Assert.False(player.activeSelf);
            Assert.True(story.blackScreen.gameObject.activeSelf);
            Assert.False(LevelUtility.levelSpecificChildOfaChild(2, 1, 0).GetComponent<Collider>().enabled);
            Engine.Run(2.1f);
            Assert.True(manager.islevelEnded);
        }

        [Fact]
        public void PlayerTwoTriggerAtLevelFourSeatsTheMotherForTalk()
        {
            Play(4);
            // At level 4 it is the mother, not the player, that moves to the saved position; her
            // agent is both stopped and disabled.
            manager.PlayerPosNRot(new Vector3(3f, 0f, 4f), Quaternion.identity);
            story.PlayerTwoTrigger();
            Assert.Equal(new Vector3(3f, 0f, 4f), story.m_Mother.transform.position);
            Assert.True(story.m_Mother.GetComponent<NavMeshAgent>().isStopped);
            Assert.False(story.m_Mother.GetComponent<NavMeshAgent>().enabled);
            Assert.True(story.m_Mother.GetComponent<Animator>().GetBool("sit"));
            Assert.True(story.m_TalkButton.activeSelf);
        }

        [Fact]
        public void PlayerOneTrigger2AtLevelFourShowsTheNextPoint()
        {
            Play(4);
            // Child 7 and its collider are switched off first, so the checks show the trigger
            // turning both on.
            Child(4, 7).SetActive(false);
            Child(4, 7).GetComponent<BoxCollider>().enabled = false;
            story.PlayerOneTrigger2();
            Assert.True(Child(4, 7).activeSelf);
            Assert.True(Child(4, 7).GetComponent<BoxCollider>().enabled);
        }

        [Fact]
        public void PlayerTwoTrigger2AtLevelThreeSetsTheFollowersApart()
        {
            Play(3);
            story.PlayerTwoTrigger2();
            // The father and mother stop 3 units from their target and the son stops 4 units away.
            Assert.Equal(3f, story.m_Father.GetComponent<NavMeshAgent>().stoppingDistance);
            Assert.Equal(3f, story.m_Mother.GetComponent<NavMeshAgent>().stoppingDistance);
            Assert.Equal(4f, story.m_Son.GetComponent<NavMeshAgent>().stoppingDistance);
            Assert.Equal("Follow Me!", talk);
        }

        [Fact]
        public void PlayerThreeTriggerAtLevelTenMovesToTheGarage()
        {
            Play(10);
            // Child 1 is hidden first so its showing comes from the trigger.
            Child(10, 1).SetActive(false);
            story.PlayerThreeTrigger();
            Assert.False(Child(10, 0).activeSelf);
            Assert.True(Child(10, 1).activeSelf);
            Assert.Equal("May be dad is in garage, go there and find him there!", GameManagerMaster.instance.m_InstructionText.text);
        }

        [Fact]
        public void PlayerFourTriggerAtLevelFourSeatsThePlayer()
        {
            Play(4);
            story.PlayerFourTrigger();
            Assert.False(player.GetComponent<CapsuleCollider>().enabled);
            Assert.False(player.GetComponent<CharacterController>().enabled);
            Assert.False(player.GetComponent<JoystickEvent>().enabled);
            Assert.False(player.GetComponent<Animator>().applyRootMotion);
            Assert.True(player.GetComponent<Animator>().GetBool("sit"));
        }

        /// <summary>
        /// The pick-up point and its collider open, and the talk line is set, with no frames run.
        /// </summary>
        [Fact]
        public void GenericTriggerAtLevelEightOpensThePickUpPoint()
        {
            Play(8);
            story.GenericTrigger();
            Assert.True(story.l8PickUpPoint.gameObject.activeSelf);
            Assert.True(story.l8PickUpPoint.GetComponent<Collider>().enabled);
            Assert.Equal("Leave Trolly and Put Items on Shelf", talk);
        }

        [Fact]
        public void Generic2TriggerAtLevelFiveMovesToTheNextPoint()
        {
            Play(5);
            // Child 4 is hidden first so its showing comes from the trigger.
            Child(5, 4).SetActive(false);
            story.Generic2Trigger();
            Assert.False(Child(5, 2).activeSelf);
            Assert.False(Child(5, 2).GetComponent<Collider>().enabled);
            Assert.True(Child(5, 4).activeSelf);
        }

        [Fact]
        public void ItemActionsPickUpChangeAndPutDown()
        {
            Play(1);
            // Picking up turns off the baby's agent and patrol. Placing shows the first thing of
            // next[0] carrying the placer's item and hides every in-hand item. Setting the baby
            // down makes it sleep, and the level has ended by 2.1 s.
            story.PickUpAction(story.m_Baby);
            Assert.False(story.m_Baby.GetComponent<NavMeshAgent>().enabled);
            Assert.False(story.m_Baby.GetComponent<HumanAIMovement>().isPetrolling);
            story.ItemPlaceAction(story.m_TrollyPlacer);
            Transform first = story.next[0].things[0];
            Assert.True(first.gameObject.activeSelf);
            Assert.Same(first.GetComponent<PickItem>().item, story.m_TrollyPlacer.GetComponent<PickItem>().item);
            Assert.All(player.GetComponent<PlayerController>().m_InHandItems, item => Assert.False(item.activeSelf));
            story.UncarryAction(story.m_Baby);
            Assert.True(story.m_Baby.GetComponent<Animator>().GetBool("sleep"));
            Engine.Run(2.1f);
            Assert.True(manager.islevelEnded);

            // Play builds a new scene, so the second half starts level 2 afresh.
            Play(2);
            // The door is opened by hand so the action's closing of it shows.
            story.m_MainDoor.GetComponent<Animator>().SetBool("open", true);
            story.ItemStatechangeAction(Child(2, 9));
            Assert.False(story.m_MainDoor.GetComponent<Animator>().GetBool("open"));
            Engine.Run(2.1f);
            Assert.True(manager.islevelEnded);
        }

        [Fact]
        public void AnimationActionsRunTheLevelFourStepsInOrder()
        {
            Play(4);
            // The first call sets the wake-up line at once. By 2.1 s the son is awake and heading
            // for child 10 with the joystick locked, and two seconds later the joystick is back.
            story.PerformAnimationAction();
            Assert.Equal("Thomas Wake Up its time to school!", talk);
            Engine.Run(2.1f);
            Assert.False(story.m_Son.GetComponent<Animator>().GetBool("sleep"));
            Assert.Equal(Child(4, 10).transform.position, story.m_Son.GetComponent<NavMeshAgent>().destination);
            Assert.False(joystick.enable);
            Engine.Run(2f);
            Assert.True(joystick.enable);
            // A second call takes the next step: the son is placed on child 10's first child, sits
            // and has his agent disabled.
            story.PerformAnimationAction();
            Transform seat = LevelUtility.levelSpecificChildOfaChild(4, 10, 0).transform;
            Assert.Equal(seat.position, story.m_Son.transform.position);
            Assert.True(story.m_Son.GetComponent<Animator>().GetBool("sit"));
            Assert.False(story.m_Son.GetComponent<NavMeshAgent>().enabled);
        }

        [Fact]
        public void SoundAndTalkButtonOpenDialogsThatCloseIntoTheNextStep()
        {
            Play(1);
            story.PerformAnimationAction();
            GameObject bell = Child(1, 5);
            // The bell is hidden first so its showing comes from the action, which also plays
            // SoundManager's first clip.
            bell.SetActive(false);
            story.ItemStatechangeAction(bell);
            Assert.True(bell.activeSelf);
            Assert.Same(SoundManager.instance.clips[0], SoundManager.instance.GetComponent<AudioSource>().lastPlayed);
            Assert.True(SoundManager.instance.GetComponent<AudioSource>().isPlaying);
            Engine.Run(1.6f);
            Assert.True(talkPanel.activeSelf);
            Assert.Equal(story.dialogs[0].lines[0], talk);
            story.TalkWrapper2();
            Assert.Equal(story.dialogs[0].lines[1], talk);
            Assert.True(player.GetComponent<Animator>().GetBool("talk"));
            story.TalkWrapper();
            Assert.False(talkPanel.activeSelf);
            Assert.False(story.m_TalkButton.activeSelf);
            Assert.False(Child(1, 2).activeSelf);
            Assert.Same(Child(1, 11).transform, player.GetComponentInChildren<Pointer>(false).point);

            Play(4);
            story.PlayerTwoTrigger();
            Assert.True(story.m_TalkButton.activeSelf);
            // At level 4, TalkWrapper first opens the dialog that PlayerTwoTrigger offered, and a
            // later call closes it.
            story.TalkWrapper();
            Assert.True(talkPanel.activeSelf);
            Assert.Equal(story.dialogs[0].lines[0], talk);
            story.TalkWrapper2();
            Assert.Equal(story.dialogs[0].lines[1], talk);
            // The joystick is locked by hand so the check after closing shows TalkWrapper
            // unlocking it.
            joystick.enable = false;
            story.TalkWrapper();
            Assert.False(talkPanel.activeSelf);
            Assert.True(joystick.enable);
            Assert.False(story.m_TalkButton.activeSelf);
            // 1.5 s after closing, the black screen is up and already fading, and the camera sits
            // at the first switch view.
            Engine.Run(1.5f);
            Assert.True(story.blackScreen.gameObject.activeSelf);
            Assert.True(story.blackScreen.alpha < 1f);
            Assert.Equal(camera.GetComponent<VehicleCamera>().cameraSwitchView[0].position, camera.transform.position);
        }

        [Fact]
        public void CutSceneHidesItsObjectsAndRestoresOnlyThoseShown()
        {
            Play(1);
            // GenericTrigger at level 1 hides every CutSceneInvisibles item and starts the first
            // director.
            story.GenericTrigger();
            Assert.All(story.CutSceneInvisibles, kept => Assert.False(kept.item.activeSelf));
            Assert.Equal(PlayState.Playing, manager.GetComponent<CutSceneManager>().directors[0].state);
            // The restore lands between 3.9 and 4.1 s. Afterwards the first item is back, the
            // second is active in the hierarchy and the third stays hidden.
            Engine.Run(3.9f);
            Assert.False(story.CutSceneInvisibles[0].item.activeSelf);
            Engine.Run(0.2f);
            Assert.True(story.CutSceneInvisibles[0].item.activeSelf);
            Assert.True(story.CutSceneInvisibles[1].item.activeInHierarchy);
            Assert.False(story.CutSceneInvisibles[2].item.activeSelf);
            Assert.False(Child(1, 10).activeSelf);
            Assert.False(GameManagerMaster.instance.m_CutSceneCamera.activeSelf);
        }

        [Fact]
        public void CameraFollowsThePlayerAndSwitchesToTheViewPoint()
        {
            Play(7);
            // After one frame the camera sits 4 units behind and 2 above the player; a player at
            // the origin facing +z puts it at (0, 2, -4), within Near's 0.001.
            camera.SetActive(true);
            Engine.Step(Engine.frame);
            Transform target = player.transform;
            Near(target.position - target.forward * 4f + Vector3.up * 2f, camera.transform.position);
            // The trigger locks the joystick, and by 0.3 s the camera is on the player's child at
            // index 6.
            story.Generic2Trigger();
            Assert.False(joystick.enable);
            Engine.Run(0.3f);
            Near(player.transform.GetChild(6).position, camera.transform.position);
        }

        [Fact]
        public void ArrowTurnsToItsTarget()
        {
            Play(5);
            Transform target = Child(5, 9).transform;
            // After one frame the arrow's forward is the unit direction from the arrow to the
            // target; passing false hides the arrow at once.
            CharacterUtil.PlayerArrowToLook(target, true);
            Engine.Step(Engine.frame);
            Transform arrow = player.GetComponentInChildren<Pointer>(false).transform;
            Near((target.position - arrow.position).normalized, arrow.forward);
            CharacterUtil.PlayerArrowToLook(target, false);
            Assert.False(arrow.gameObject.activeSelf);
        }

        [Fact]
        public void LevelFlagsFollowSuccessAndTheNextStart()
        {
            Play(6);
            // 5.1 s covers the end by 2.1 s and clearing 3 s after it. Once the level is cleared
            // no arrow is needed, and PlayerArrowToLook leaves no active Pointer.
            LevelUtility.TriggerSuccess();
            Engine.Run(5.1f);
            Assert.True(LevelState.levelCleared());
            Assert.False(LevelState.isArrowNeeded());
            CharacterUtil.PlayerArrowToLook(story.m_Baby.transform, true);
            Assert.Null(player.GetComponentInChildren<Pointer>(false));
            int failures = LevelState.getfailCounter();
            // The next Play restores the arrow need and resets the cleared flag. Levels 2 and 3
            // each get 0.1 s on the clock and 0.2 s of frames, timing out once each, so the
            // counter rises by 2.
            Play(2);
            Assert.True(LevelState.isArrowNeeded());
            Assert.False(LevelState.levelCleared());
            manager.time = 0.1f;
            Engine.Run(0.2f);
            Play(3);
            manager.time = 0.1f;
            Engine.Run(0.2f);
            Assert.Equal(failures + 2, LevelState.getfailCounter());
        }

        [Fact]
        public void BlackScreenFadesAfterASecondThenHides()
        {
            Play(1);
            // The action shows the black screen and places the taxi, with its car controller on,
            // at level 1's child 1, child 1.
            story.PerformAnimationAction();
            Assert.True(story.blackScreen.gameObject.activeSelf);
            Near(LevelUtility.levelSpecificChildOfaChild(1, 1, 1).transform.position, story.m_Taxi.transform.position);
            Assert.True(story.m_Taxi.GetComponent<RCC_CarControllerV3>().enabled);
            // Image.alpha is linear in Time.time: a fade from 1 to 0 begun at 1 s over 2 s reads 1
            // at 1 s, 1 + (0 - 1) × 0.5 = 0.5 at 2 s, and 0 from 3 s. By 3.1 s the screen is
            // hidden.
            Engine.Run(1f);
            Assert.Equal(1f, story.blackScreen.alpha);
            Engine.Run(1f);
            Assert.Equal(0.5f, story.blackScreen.alpha, 2);
            Engine.Run(1.1f);
            Assert.False(story.blackScreen.gameObject.activeSelf);
            Assert.Equal(0f, story.blackScreen.alpha);
        }
    }
}
