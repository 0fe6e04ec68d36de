/*
 * Runs the scripted story steps of each level by reacting to gameplay events such as trigger
 * entries, item pick-ups, placements, drops, state changes, animation cues and closed dialogs.
 * Each public handler first branches on LevelState.CurrentLevel and then, within a level, on the
 * shared step counter actionCount, so the same event does different things depending on how far
 * the level has progressed. Handlers advance actionCount and often call AddDelay, which waits and
 * then calls NextActionAfterDelay to continue the chain. StartCutScene and AfterCutSceneLogic form
 * a pair that hides and then restores the CutSceneInvisibles list around a timeline.
 */
using Managers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using Serialized.Dialog;
using Virtual;
using Virtual.AI;
using UnityEngine.Playables;
using System;

namespace Serialized
{
    /// <summary>
    /// Serializable, so Unity stores its public and [SerializeField] fields inside the component
    /// that holds it. It has no base class and cannot start coroutines itself, so PlayCoroutine
    /// runs them on LevelManager.instance.
    /// </summary>
    [Serializable]
    public class LevelBehaviours
    {
        /// <summary>
        /// m_Taxi is moved to a pose under level 1's child 1 and has its RCC car and AI controllers
        /// switched on in level 1's first animation step. NextActionAfterDelay then hides it five
        /// seconds later.
        /// </summary>
        [Header("Player & AI Related Items")]
        public GameObject m_Taxi;
        public GameObject m_NewReader;
        /// <summary>
        /// The thief has its audio and craft animation switched off and its navmesh agent turned
        /// back on in level 7 step 4, then is sent running to level 7's child 10.
        /// </summary>
        public GameObject m_Thief;
        /// <summary>
        /// These household characters are seated, woken, moved and given destinations by the level
        /// steps, mostly through the shared HumanActions helper or their HumanAIMovement component.
        /// </summary>
        [Header("Home People")]
        public GameObject m_Father;
        public GameObject m_Mother;
        public GameObject m_Baby;
        public GameObject m_Twin;
        /// <summary>
        /// Level 3 switches off m_BabyParticles entries 0 and 1 after the first diaper change, so
        /// that array needs at least two elements.
        /// </summary>
        public GameObject[] m_BabyParticles, m_TwinParticles;
        public GameObject m_Son;
        /// <summary>
        /// In level 2, ItemStatechangeAction closes this door through its DoorManager and then
        /// reports success.
        /// </summary>
        public GameObject m_MainDoor;
        /// <summary>
        /// During level 1 placements, PlaceAndUpdateState retargets the PickItem on this object.
        /// </summary>
        public GameObject m_TrollyPlacer;
        /// <summary>
        /// This field is hidden in the Inspector, but StartCutScene dereferences it without a
        /// check, so it must be assigned before any cut scene starts.
        /// </summary>
        [HideInInspector]
        public CutSceneManager cutSceneManager;
        /// <summary>
        /// Created inline, so the sit, sleep, get-up and wake-up helpers work without any Inspector
        /// setup.
        /// </summary>
        public HumanActions actions = new HumanActions();
        /// <summary>
        /// Each entry pairs an object with preState. StartCutScene fills preState and
        /// AfterCutSceneLogic reads it to decide which objects to show again.
        /// </summary>
        [Header("Objects to Hide for CutScene including UI")]
        public List<StatePreserver> CutSceneInvisibles;
        /// <summary>
        /// The son walks to l5BusPoint in level 5 and to l3Point at level 3 step 0. Level 8's
        /// generic trigger switches on l8PickUpPoint and its collider.
        /// </summary>
        public Transform l5BusPoint, l3Point, l8PickUpPoint;
        /// <summary>
        /// Per-level lists of follow-up objects. PlaceAndUpdateState picks the entries whose level
        /// equals the current level and indexes their things by placingActions.
        /// </summary>
        [Header("Level Related Things")]
        public List<NextItem> next;
        public GameObject m_City;
        [Header("UI")]
        public GameObject m_TalkPanel;
        /// <summary>
        /// Shown only after a dialog is set up without error. Most DialogClosed branches hide it
        /// again.
        /// </summary>
        public GameObject m_TalkButton;
        /// <summary>
        /// Switched on to cover teleports and hidden players. fadeOut fades it out and then
        /// deactivates it.
        /// </summary>
        public Image blackScreen;
        /// <summary>
        /// Selected by dialog. In level 1 the index moves to 1 and then to 2 before each
        /// conversation starts.
        /// </summary>
        public DialogSystem[] dialogs;
        /// <summary>
        /// Current index into dialogs, read by StartDialog and both TalkWrapper methods. A value
        /// past the end of the array throws in those methods.
        /// </summary>
        [HideInInspector]
        public int dialog;
        /// <summary>
        /// Step counter shared by every handler for the current level. Within this class it only
        /// ever goes up by one. It is serialized, so its starting value comes from the stored data.
        /// </summary>
        [SerializeField] int actionCount;

        /// <summary>
        /// This field is private without SerializeField, so Unity does not serialize it and it
        /// starts at 0 when loaded. It indexes things in PlaceAndUpdateState and goes up after each
        /// level 1 placement.
        /// </summary>
        int placingActions;

        /// <summary>
        /// Handles the first player trigger for the current level. Levels without a branch here
        /// ignore it.
        /// </summary>
        public void PlayerOneTrigger()
        {
            if (LevelState.CurrentLevel == 1)
            {
                // In level 1 this switches the vehicle camera view before reporting the step as
                // done.
                lManager().m_PlayerCamera.GetComponent<CameraRelated.VehicleCamera>().CamSwitch();
                LevelUtility.TriggerSuccess();
            }
            else if (LevelState.CurrentLevel == 2)
            {
                // Puts the player at the manager's stored pose, covers the screen and hides the
                // player. It then switches off the collider at level 2 path (1, 0) so that object
                // raises no further physics events, and ends the level directly through Success.
                CharacterUtil.player().transform.SetPositionAndRotation(lManager().m_PPosition, lManager().m_PRotation);
                blackScreen.gameObject.SetActive(true);
                CharacterUtil.player().SetActive(false);
                LevelUtility.levelSpecificChildOfaChild(2, 1, 0).GetComponent<Collider>().enabled = false;
                LevelManager.instance.Success();
            }
            else if (LevelState.CurrentLevel == 3)
            {
                // The talk starts 0.2 s out and lasts 2 s. The 3 s delay then reaches
                // NextActionAfterDelay with whatever actionCount holds, which is 0 before the baby
                // is picked up, so the step 0 setup runs.
                LevelUtility.ShowTalk(0.2f, "Stop it Thomas and go to your room!", 2f);
                LevelUtility.levelSpecificChild(3, 14).gameObject.SetActive(false);
                AddDelay(3f);
            }
            else if (LevelState.CurrentLevel == 4)
            {
                m_Father.transform.position = LevelManager.instance.m_PPosition;
                m_Father.transform.rotation = LevelManager.instance.m_PRotation;
                // The agent is stopped while it is still enabled, because Unity accepts isStopped
                // only on an active agent. Disabling it afterwards stops the agent from moving the
                // father's transform away from the seat pose that SitDown uses.
                m_Father.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
                m_Father.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                actions.SitDown(m_Father, 0);
            }
            else if (LevelState.CurrentLevel == 9 )
            {
                // Uses the same cover-and-hide sequence as the other level 9 triggers, but this
                // one ends the level through Success.
                LevelManager.instance.m_Player.transform.position = LevelManager.instance.m_PPosition;
                LevelManager.instance.m_Player.transform.rotation = LevelManager.instance.m_PRotation;
                blackScreen.gameObject.SetActive(true);
                LevelManager.instance.m_Player.gameObject.SetActive(false);
                LevelManager.instance.Success();
            }
        }

        /// <summary>
        /// Handles the second player trigger. Each level branch switches its own level-specific
        /// children on or off.
        /// </summary>
        public void PlayerTwoTrigger()
        {
            if (LevelState.CurrentLevel == 1)
            {
                // The greeting appears 0.5 s after the trigger and stays for 5 s.
                LevelUtility.ShowTalk(0.5f, "Sir! Welcome to Hotel Grand, Let me show you way to your new office. Follow Me!", 5f);
            }
            else if (LevelState.CurrentLevel == 2)
            {
                // Unlike PlayerOneTrigger's level 2 branch, this one hides the player without
                // ending the level. It switches off the collider at m_l2Specifics child 1, child
                // 1.
                LevelManager.instance.m_Player.transform.position = LevelManager.instance.m_PPosition;
                LevelManager.instance.m_Player.transform.rotation = LevelManager.instance.m_PRotation;
                blackScreen.gameObject.SetActive(true);
                LevelManager.instance.m_Player.gameObject.SetActive(false);
                LevelManager.instance.m_l2Specifics
                    .transform.GetChild(1).transform.GetChild(1).gameObject.GetComponent<Collider>().enabled = false;
            }
            if (LevelState.CurrentLevel == 4)
            {
                // Seats the mother the same way PlayerOneTrigger seats the father. It then calls
                // Initialize on the dialogs array and shows the talk button.
                m_Mother.transform.position = LevelManager.instance.m_PPosition;
                m_Mother.transform.rotation = LevelManager.instance.m_PRotation;
                m_Mother.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
                m_Mother.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                actions.SitDown(m_Mother, 0);
                dialogs.Initialize();
                m_TalkButton.SetActive(true);
            }
            else if (LevelState.CurrentLevel == 5)
            {
                // Level 5's objects are passed along a chain: GenericTrigger swaps child 2 for 3,
                // Generic2Trigger swaps child 2 for 4, and PlayerFourTrigger swaps child 0 for 1.
                // This trigger hides 1 and 5, removes 5's collider and shows 6. PlayerTwoTrigger2
                // then swaps 6 for 7, and PlayerOneTrigger2 hides 7 and succeeds.
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(1).gameObject.SetActive(false);
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(5).gameObject.SetActive(false);
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(5).gameObject.GetComponent<Collider>().enabled = false;
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(6).gameObject.SetActive(true);
            }
            else if(LevelState.CurrentLevel == 6)
            {
                // Swaps level 6 child 0 for child 1 and posts the next instruction. The fridge
                // door coroutine runs on the manager, which owns it.
                LevelManager.instance.m_l6Specifics
                    .transform.GetChild(0).gameObject.SetActive(false);
                LevelManager.instance.m_l6Specifics
                    .transform.GetChild(1).gameObject.SetActive(true);
                LevelManager.instance.gameManagerMaster.setInstructions("Place Ketchup on table and take pan to cook!");
                LevelManager.instance.StartCoroutine(LevelManager.instance.CloseFridgeDoor());
            }
            else if (LevelState.CurrentLevel == 8)
            {
                // Hides level 8 child 0 and shows child 1.
                LevelManager.instance.m_l8Specifics
                    .transform.GetChild(0).gameObject.SetActive(false);
                LevelManager.instance.m_l8Specifics
                    .transform.GetChild(1).gameObject.SetActive(true);
            }
            else if (LevelState.CurrentLevel == 9 )
            {
                // Covers the screen and hides the player without ending the level.
                LevelManager.instance.m_Player.transform.position = LevelManager.instance.m_PPosition;
                LevelManager.instance.m_Player.transform.rotation = LevelManager.instance.m_PRotation;
                blackScreen.gameObject.SetActive(true);
                LevelManager.instance.m_Player.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Handles the second variant of the first player trigger. Levels 2 and 10 play cut scene
        /// (0, 0) and level 6 plays director 1, clip 1, both through StartCutScene so the hidden
        /// objects can be restored afterwards.
        /// </summary>
        public void PlayerOneTrigger2()
        {
            if (LevelState.CurrentLevel == 2 || LevelState.CurrentLevel == 10)
            {
                StartCutScene(0, 0);
            }
            else if (LevelState.CurrentLevel == 4)
            {
                // The BoxCollider is enabled before the object is activated, so the collider is
                // already on in the first frame the object appears.
                LevelManager.instance.m_l4Specifics.
                    transform.GetChild(7).gameObject.GetComponent<BoxCollider>().enabled = true;
                LevelManager.instance.m_l4Specifics.
                    transform.GetChild(7).gameObject.SetActive(true);
            }
            else if (LevelState.CurrentLevel == 5)
            {
                // Hides level 5 child 7, which PlayerTwoTrigger2 revealed, and ends the level.
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(7).gameObject.SetActive(false);
                LevelManager.instance.Success();
            }
            else if (LevelState.CurrentLevel == 6)
            {
                StartCutScene(1, 1);
            }
        }

        /// <summary>
        /// Handles the second variant of the second player trigger.
        /// </summary>
        public void PlayerTwoTrigger2()
        {
            if (LevelState.CurrentLevel == 3)
            {
                // stoppingDistance sets how far from its destination each agent halts: 3 units for
                // the father and mother, 4 for the son.
                m_Father.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 3;
                m_Mother.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 3;
                m_Son.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 4;
                LevelUtility.ShowTalk(0.1f, "Follow Me!", 2f);
            }
            else if (LevelState.CurrentLevel == 4)
            {
                // Hides level 4 child 3 and shows child 4.
                LevelManager.instance.m_l4Specifics.
                    transform.GetChild(3).gameObject.SetActive(false);
                LevelManager.instance.m_l4Specifics.
                    transform.GetChild(4).gameObject.SetActive(true);
            }
            else if(LevelState.CurrentLevel == 5)
            {
                // Hides level 5 child 6, which PlayerTwoTrigger showed, and disables its collider.
                // It then reveals child 7, which PlayerOneTrigger2 uses to finish the level.
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(6).gameObject.SetActive(false);
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(6).gameObject.GetComponent<Collider>().enabled = false;
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(7).gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Handles the third player trigger.
        /// </summary>
        public void PlayerThreeTrigger()
        {
            if (LevelState.CurrentLevel == 2)
            {
                // Covers the screen and hides the player. It then switches off the collider at
                // m_l2Specifics child 1, child 2.
                LevelManager.instance.m_Player.transform.position = LevelManager.instance.m_PPosition;
                LevelManager.instance.m_Player.transform.rotation = LevelManager.instance.m_PRotation;
                blackScreen.gameObject.SetActive(true);
                LevelManager.instance.m_Player.SetActive(false);
                LevelManager.instance.m_l2Specifics
                    .transform.GetChild(1).transform.GetChild(2).gameObject.GetComponent<Collider>().enabled = false;
            }
            else if (LevelState.CurrentLevel == 4)
            {
                // Seats the player. The capsule collider, the CharacterController and the joystick
                // handler are disabled and root motion is turned off, so physics, input and the
                // sit animation cannot move the player from the stored pose.
                LevelManager.instance.m_Player.transform.position = LevelManager.instance.m_PPosition;
                LevelManager.instance.m_Player.transform.rotation = LevelManager.instance.m_PRotation;
                LevelManager.instance.m_Player.GetComponent<CapsuleCollider>().enabled = false;
                LevelManager.instance.m_Player.GetComponent<CharacterController>().enabled = false;
                LevelManager.instance.m_Player.GetComponent<JoystickEvent>().enabled = false;
                LevelManager.instance.m_Player.GetComponent<Animator>().applyRootMotion = false;
                LevelManager.instance.m_Player.GetComponent<Animator>().SetBool("sit", true);
            }
            else if (LevelState.CurrentLevel == 7 )
            {
                // Hides level 7 child 0 and shows child 1.
                LevelManager.instance.m_l7Specifics
                    .transform.GetChild(0).gameObject.SetActive(false);
                LevelManager.instance.m_l7Specifics
                    .transform.GetChild(1).gameObject.SetActive(true);
            }
            else if (LevelState.CurrentLevel == 9)
            {
                // Covers the screen at the stored pose. Unlike the other level 9 triggers, this
                // one leaves the player active.
                LevelManager.instance.m_Player.transform.position = LevelManager.instance.m_PPosition;
                LevelManager.instance.m_Player.transform.rotation = LevelManager.instance.m_PRotation;
                blackScreen.gameObject.SetActive(true);
            }
            else if (LevelState.CurrentLevel == 10)
            {
                // Swaps level 10 child 0 for child 1 and posts the garage instruction.
                LevelManager.instance.m_l10Specifics
                    .transform.GetChild(0).gameObject.SetActive(false);
                LevelManager.instance.m_l10Specifics
                    .transform.GetChild(1).gameObject.SetActive(true);
                LevelManager.instance.gameManagerMaster.setInstructions("May be dad is in garage, go there and find him there!");
            }
        }

        /// <summary>
        /// Handles the fourth player trigger.
        /// </summary>
        public void PlayerFourTrigger()
        {
            if (LevelState.CurrentLevel == 2)
            {
                // Covers the screen and hides the player, then switches off the collider at
                // m_l2Specifics child 1, child 3. PlayerTwoTrigger and PlayerThreeTrigger do the
                // same for children 1 and 2.
                LevelManager.instance.m_Player.transform.position = LevelManager.instance.m_PPosition;
                LevelManager.instance.m_Player.transform.rotation = LevelManager.instance.m_PRotation;
                blackScreen.gameObject.SetActive(true);
                LevelManager.instance.m_Player.gameObject.SetActive(false);
                LevelManager.instance.m_l2Specifics.
                    transform.GetChild(1).transform.GetChild(3).gameObject.GetComponent<Collider>().enabled = false;
            }
            else if (LevelState.CurrentLevel == 4)
            {
                // Seats the player with the same component shutdown as PlayerThreeTrigger's level
                // 4 branch.
                LevelManager.instance.m_Player.transform.position = LevelManager.instance.m_PPosition;
                LevelManager.instance.m_Player.transform.rotation = LevelManager.instance.m_PRotation;
                LevelManager.instance.m_Player.GetComponent<CapsuleCollider>().enabled = false;
                LevelManager.instance.m_Player.GetComponent<CharacterController>().enabled = false;
                LevelManager.instance.m_Player.GetComponent<JoystickEvent>().enabled = false;
                LevelManager.instance.m_Player.GetComponent<Animator>().applyRootMotion = false;
                LevelManager.instance.m_Player.GetComponent<Animator>().SetBool("sit", true);
            }
            else if (LevelState.CurrentLevel == 5)
            {
                // Starts level 5's chain by swapping child 0 for child 1 and posting the garage
                // instruction.
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(0).gameObject.SetActive(false);
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(1).gameObject.SetActive(true);
                LevelManager.instance.gameManagerMaster.setInstructions("May be dad is in garage, go there and find him there!");
            }
            else if (LevelState.CurrentLevel == 9 )
            {
                // Covers the screen and hides the player without ending the level.
                LevelManager.instance.m_Player.transform.position = LevelManager.instance.m_PPosition;
                LevelManager.instance.m_Player.transform.rotation = LevelManager.instance.m_PRotation;
                blackScreen.gameObject.SetActive(true);
                LevelManager.instance.m_Player.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Handles the generic trigger.
        /// </summary>
        public void GenericTrigger()
        {
            if (LevelState.CurrentLevel == 1)
            {
                // Starts cut scene (0, 0). When it ends, AfterCutSceneLogic reaches
                // ChangeObjectState, which swaps level 1 child 10 for child 3.
                StartCutScene(0, 0);
            }
            else if (LevelState.CurrentLevel == 2 || LevelState.CurrentLevel == 10)
            {
                // The arrow target always comes from level 2's specifics because the index is
                // fixed at 2, even when the current level is 10.
                CharacterUtil.PlayerArrowToLook(LevelUtility.levelSpecific(2).transform.GetChild(4).transform, true);
                LevelUtility.ShowTalk(0.1f, "Hey You Stop!", 2f);
            }
            else if (LevelState.CurrentLevel == 3)
            {
                // Swaps level 3 child 7 for child 8, closes the filling panel and posts the picnic
                // instruction.
                LevelManager.instance.m_l3Specifics
                    .transform.GetChild(7).gameObject.SetActive(false);
                LevelManager.instance.m_l3Specifics
                    .transform.GetChild(8).gameObject.SetActive(true);
                LevelManager.instance.m_FillingPanel.SetActive(false);
                LevelManager.instance.gameManagerMaster.setInstructions("Take Car to Picnic Point!");
            }
            else if (LevelState.CurrentLevel == 4)
            {
                LevelUtility.ShowTalk(0.1f, "Leave Trolly and Put Items on Shelf", 3f);
                // Removes level 4 child 3 from the minimap when the player is told to leave the
                // trolley.
                LevelUtility.HideFromMiniMap(LevelUtility.levelSpecific(4).transform.GetChild(3).gameObject);
            }
            else if (LevelState.CurrentLevel == 5)
            {
                // Swaps level 5 child 2 for child 3 and records child 1's first child as the
                // manager's m_Fire.
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(2).gameObject.SetActive(false);   
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(3).gameObject.SetActive(true);
                LevelManager.instance.m_Fire = LevelManager.instance.m_l5Specifics
                    .transform.GetChild(1).transform.GetChild(1).gameObject;
            }
            else if (LevelState.CurrentLevel == 6)
            {
                // Points the arrow at level 6 child 4 and shows child 1 with a warning line.
                CharacterUtil.PlayerArrowToLook(LevelUtility.levelSpecific(6).transform.GetChild(4).transform, true);
                LevelUtility.levelSpecific(6).transform.GetChild(1).gameObject.SetActive(true);
                LevelUtility.ShowTalk(0.1f, "Hey What are you doing, Stop!", 2f);
            }
            else if (LevelState.CurrentLevel == 8)
            {
                LevelUtility.ShowTalk(0.1f, "Leave Trolly and Put Items on Shelf", 3f);
                // Enables the pick-up point and its collider together.
                l8PickUpPoint.gameObject.SetActive(true);
                l8PickUpPoint.gameObject.GetComponent<Collider>().enabled = true;
            }
            else if (LevelState.CurrentLevel == 9 )
            {
                LevelUtility.ShowTalk(0.1f, "Follow Me!", 2f);
                // Points the player's arrow at level 9 child 4 while the follow line is shown.
                CharacterUtil.PlayerArrowToLook(LevelManager.instance.m_l9Specifics
                     .transform.GetChild(4).transform, true);
            }
        }

        /// <summary>
        /// Handles the second generic trigger.
        /// </summary>
        public void Generic2Trigger()
        {
            if (LevelState.CurrentLevel == 2)
            {
                LevelUtility.TriggerSuccess();
            }
            else if (LevelState.CurrentLevel == 3)
            {
                // Freezes input by disabling the joystick and stopping the player's JoystickEvent.
                // After 0.2 s the camera targets the father and uses his child 6 as its first
                // switch view. DialogClosed for level 3 turns the joystick back on.
                lManager().m_Joystick.GetComponent<EasyJoystick>().enable = false;
                CharacterUtil.player().GetComponent<JoystickEvent>().Stop();
                PlayCoroutine(CameraSwitch(0.2f, m_Father, m_Father.transform.GetChild(6).transform));
            }
            else if (LevelState.CurrentLevel == 4)
            {
                // Shows the first child of level 4 child 1.
                LevelManager.instance.m_l4Specifics.
                    transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (LevelState.CurrentLevel == 5)
            {
                // Hides level 5 child 2 and disables its collider, then shows child 4.
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(2).gameObject.SetActive(false);
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(2).gameObject.GetComponent<Collider>().enabled = false;
                LevelManager.instance.m_l5Specifics
                    .transform.GetChild(4).gameObject.SetActive(true);
            }
            else if (LevelState.CurrentLevel == 6)
            {
                LevelUtility.TriggerSuccess();
            }
            else if (LevelState.CurrentLevel == 7)
            {
                // Works like the level 3 branch, but the camera targets the player and uses the
                // player's own child 6. DialogClosed for level 7 unlocks the joystick.
                lManager().m_Joystick.GetComponent<EasyJoystick>().enable = false;
                CharacterUtil.player().GetComponent<JoystickEvent>().Stop();
                PlayCoroutine(CameraSwitch(0.2f, CharacterUtil.player(), CharacterUtil.player().transform.GetChild(6).transform));
            }
            else if (LevelState.CurrentLevel == 10)
            {
                // Hides level 10 child 2 and ends the level.
                LevelManager.instance.m_l10Specifics
                    .transform.GetChild(2).gameObject.SetActive(false);
                LevelManager.instance.Success();
            }
        }

        /// <summary>
        /// Hides every CutSceneInvisibles item and plays timeline cutScene on director director.
        /// AfterCutSceneLogic must run afterwards to bring the items back.
        /// </summary>
        public void StartCutScene(int director, int cutScene)
        {
            // Visibility is recorded in a separate pass before anything is hidden.
            // activeInHierarchy also reflects parent objects, so hiding inside the same loop could
            // make a child of an already hidden entry record false and stay hidden afterwards.
            for (int i = 0; i < CutSceneInvisibles.Count; i++)
            {
                if (CutSceneInvisibles[i].item.activeInHierarchy)
                {
                    CutSceneInvisibles[i].preState = true;
                }
                else
                {
                    CutSceneInvisibles[i].preState = false;
                }

            }
            for (int i = 0; i < CutSceneInvisibles.Count; i++)
            {
                CutSceneInvisibles[i].item.SetActive(false);
            }
            cutSceneManager.PlayFromTimelines(director, cutScene);
        }

        /// <summary>
        /// Shows again only the items recorded as active, so anything that was hidden before the
        /// cut scene stays hidden. An item that was switched on itself but sat under an inactive
        /// parent recorded false, so it is left switched off.
        /// </summary>
        public void AfterCutSceneLogic()
        {
            for (int i = 0; i < CutSceneInvisibles.Count; i++)
            {
                if (CutSceneInvisibles[i].preState)
                {
                    CutSceneInvisibles[i].item.SetActive(true);
                }
            }
            // Level-specific follow-up runs only after the objects have been restored.
            ChangeObjectState();
        }

        /// <summary>
        /// Pauses camera movement in every level. It then applies level 1's object swap (child 10
        /// off, child 3 on) or ends level 4.
        /// </summary>
        public void ChangeObjectState()
        {
            GameManagerMaster.instance.PauseCamMovement();

            if (LevelState.CurrentLevel == 1)
            {
                lManager().m_l1Specifics.transform.GetChild(10).gameObject.SetActive(false);
                lManager().m_l1Specifics.transform.GetChild(3).gameObject.SetActive(true);
            }
            else if (LevelState.CurrentLevel == 4)
            {
                LevelUtility.TriggerSuccess();
            }
        }

        /// <summary>
        /// This is the continuation that AddDelay schedules. Each call resumes the current level at
        /// the step held in actionCount, so the order in which handlers raise the counter and
        /// schedule delays defines each level's script.
        /// </summary>
        public void NextActionAfterDelay()
        {
            if (LevelState.CurrentLevel == 1)
            {
                // Reached 5 s after level 1's first animation step, once the player has been
                // placed beside the taxi.
                m_Taxi.SetActive(false);
            }
            else if (LevelState.CurrentLevel == 2)
            {
                if (actionCount == 2)
                {
                    LevelUtility.ShowTalk(2.3f, "Thomas: Follow me!", 2f);
                    actionCount++;
                    AddDelay(2.5f);
                }
                else if (actionCount == 3)
                {
                    // The son is moved back 1 unit on z before getting up. He then walks to level
                    // 2 child 7 with a stopping distance of 2.
                    Vector3 position = m_Son.transform.position;
                    position.z -= 1;
                    m_Son.transform.position = position;
                    actions.GetUp(m_Son);
                    m_Son.GetComponent<HumanAIMovement>().setDestination(LevelUtility.levelSpecificChild(2, 7).transform, 2f);
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 3)
            {
                if (actionCount == 0)
                {
                    // Ends the son's anger animation. It then arms the baby's pick marker (child
                    // 6) so that picking the baby leads to level 3 child 3, and sends the son to
                    // l3Point.
                    m_Son.GetComponent<Animator>().SetBool("anger", false);
                    m_Baby.transform.GetChild(6).GetComponent<PickItem>().nextState = LevelUtility.levelSpecificChild(3, 3).gameObject;
                    m_Baby.transform.GetChild(6).gameObject.SetActive(true);
                    m_Baby.transform.GetChild(6).GetComponent<MapMarker>().isActive = true;
                    // The baby's height is replaced by the player's, so LookAt turns the player
                    // only around the vertical axis. For example, a baby at (4, 0.3, 7) and a
                    // player at height 1 give a look target of (4, 1, 7).
                    Vector3 babyV = m_Baby.transform.position;
                    babyV.y = CharacterUtil.player().transform.position.y;
                    CharacterUtil.player().transform.LookAt(babyV);
                    m_Son.GetComponent<HumanAIMovement>().setDestination(l3Point);
                    LevelUtility.ShowTalk(5f, "Look at, what two of you have done!", 4f);
                }
                else if (actionCount == 2)
                {
                    // Step 2 runs after the first diaper is placed. It switches the baby's audio
                    // clip and particles off, arms the twin's pick marker toward level 3 child 11
                    // and moves to step 3.
                    CharacterUtil.PlayerArrowToLook(m_Twin.transform, true);
                    m_Baby.GetComponent<AudioSource>().clip = SoundManager.instance.clips[1];
                    LevelUtility.ShowTalk(0.2f, "Now its twin's turn to change diaper", 3f);
                    actions.GetUp(m_Baby);
                    m_BabyParticles[0].SetActive(false);
                    m_BabyParticles[1].SetActive(false);
                    m_Twin.transform.GetChild(6).GetComponent<PickItem>().nextState = LevelUtility.levelSpecificChild(3, 11).gameObject;
                    m_Twin.transform.GetChild(6).gameObject.SetActive(true);
                    m_Twin.transform.GetChild(6).GetComponent<MapMarker>().isActive = true;
                    // The baby is set down 1 unit along x and 2 along z from level 3 child 3. For
                    // example, a child at (10, 0, 5) puts the baby at (11, 0, 7).
                    Vector3 babyPosition = LevelUtility.levelSpecificChild(3, 3).transform.position;
                    babyPosition.z += 2f;
                    babyPosition.x += 1f;
                    m_Baby.transform.position = babyPosition;
                    m_Baby.GetComponent<HumanAIMovement>().PetrollingSetUp();
                    m_Baby.GetComponent<HumanAIMovement>().isPetrolling = false;
                    m_Baby.GetComponent<HumanAIMovement>().PetrollingSetUp();
                    m_Baby.GetComponent<HumanAIMovement>().isPetrolling = false;
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 4)
            {
                // Level 4 runs in this order: PerformAnimationAction takes 0 to 1, this branch
                // takes 1 to 2 and 2 to 3, PerformAnimationAction takes 3 to 4,
                // ItemStatechangeAction takes 4 to 5 and 5 to 6, this branch takes 6 to 7, and
                // UncarryAction ends the level at 7.
                if (actionCount == 1)
                {
                    LevelUtility.ShowTalk(0.1f, "Ok!", 1f);
                    actions.WakeUp(m_Son);
                    // The son is placed at level 4 child 1 shifted by (0, -0.7, 0.5) and turned to
                    // face the player. He is then sent to child 10.
                    Vector3 sonPosition = LevelUtility.levelSpecificChild(4, 1).transform.position;
                    sonPosition.z += 0.5f;
                    sonPosition.y -= 0.7f;
                    m_Son.transform.position = sonPosition;
                    m_Son.transform.LookAt(CharacterUtil.player().transform.position);
                    m_Son.GetComponent<HumanAIMovement>().ActivateAI();
                    m_Son.GetComponent<HumanAIMovement>().setDestination(LevelUtility.levelSpecificChild(4, 10).transform);
                    // The joystick stays locked for the 2 s delay. The step 2 branch that this
                    // delay reaches unlocks it.
                    lManager().m_Joystick.GetComponent<EasyJoystick>().enable = false;
                    AddDelay(2f);
                    actionCount++;
                }
                else if (actionCount == 2)
                {
                    lManager().m_Joystick.GetComponent<EasyJoystick>().enable = true;
                    actionCount++;
                }
                else if (actionCount == 6)
                {
                    // Ends the player's craft animation and shows level 4 child 7. UncarryAction
                    // then waits for step 7.
                    CharacterUtil.player().GetComponent<Animator>().SetBool("craft", false);
                    LevelUtility.levelSpecificChild(4, 7).SetActive(true);
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 5)
            {
                // Any delay that ends in level 5 finishes the level. The son shows his first
                // in-hand item, heads to l5BusPoint with a stopping distance of 3, and success is
                // reported.
                m_Son.GetComponent<AIController>().m_InHandItems[0].SetActive(true);
                m_Son.GetComponent<HumanAIMovement>().setDestination(l5BusPoint, 3f);
                LevelUtility.TriggerSuccess();
            }
            else if (LevelState.CurrentLevel == 6)
            {
                LevelUtility.TriggerSuccess();
            }
            else if (LevelState.CurrentLevel == 7)
            {
                // Level 7's PerformAnimationAction at step 2 schedules 8 s to reach step 3. Step 3
                // ends the call and waits 2 s. Step 4 locks input, swaps to child 1's view and
                // lets the thief run for 5 s. Step 5 restores the player camera and succeeds.
                if (actionCount == 3)
                {
                    LevelUtility.ShowTalk(0.1f, "Officer: Miss! Dispatch is on the way to your house!", 3f);
                    CharacterUtil.player().GetComponent<Animator>().SetBool("phone", false);
                    AddDelay(2f);
                    actionCount++;
                }
                else if (actionCount == 4)
                {
                    lManager().m_Joystick.GetComponent<EasyJoystick>().enable = false;
                    LevelUtility.levelSpecificChild(7, 1).SetActive(true);
                    lManager().m_PlayerCamera.SetActive(false);
                    // Level 7 child 8 is shown. The thief's navmesh agent is re-enabled before he
                    // is given a destination and made to run.
                    LevelUtility.levelSpecificChild(7, 8).gameObject.SetActive(true);
                    m_Thief.GetComponent<AudioSource>().enabled = false;
                    m_Thief.GetComponent<Animator>().SetBool("craft", false);
                    m_Thief.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
                    m_Thief.GetComponent<HumanAIMovement>().setDestination(LevelUtility.levelSpecificChild(7, 10).transform, 3f);
                    m_Thief.GetComponent<HumanAIMovement>().Run();
                    AddDelay(5f);
                    actionCount++;
                }
                else if (actionCount == 5)
                {
                    lManager().m_PlayerCamera.SetActive(true);
                    LevelUtility.levelSpecificChild(7, 1).SetActive(false);
                    LevelUtility.TriggerSuccess();

                }
                else
                {
                    // Any other step value, including values left after step 5, only restores the
                    // joystick and the player camera and hides child 1.
                    lManager().m_Joystick.GetComponent<EasyJoystick>().enable = true;
                    lManager().m_PlayerCamera.SetActive(true);
                    LevelUtility.levelSpecificChild(7, 1).SetActive(false);
                }
            }
        }

        public void HideTalk()
        {
            m_TalkPanel.transform.GetChild(0).gameObject.SetActive(false);
            m_TalkPanel.SetActive(false);
        }

        /// <summary>
        /// Shorthand for the LevelManager singleton, used throughout the level steps.
        /// </summary>
        public LevelManager lManager()
        {
            return LevelManager.instance;
        }

        /// <summary>
        /// Points place's PickItem at the object with index placingActions in the current level's
        /// next-item list, refreshes it and has the player re-check its next state. If several
        /// entries share the current level, each is applied in list order and the last one wins.
        /// things must hold more than placingActions elements or the indexing throws.
        /// </summary>
        public void PlaceAndUpdateState(GameObject place, List<NextItem> nextItems)
        {
            for (int i = 0; i < nextItems.Count; i++)
            {
                if (nextItems[i].level == LevelState.CurrentLevel)
                {
                    place.GetComponent<PickItem>().nextState = nextItems[i]
                        .things[placingActions].gameObject;
                    place.GetComponent<PickItem>().isNextState = true;
                    place.GetComponent<PickItem>().UpdateNextState();
                    // The player controller re-checks only after place's PickItem has been
                    // updated, so it sees the new target.
                    CharacterUtil.player().GetComponent<PlayerController>().UpdateNext = false;
                    CharacterUtil.player().GetComponent<PlayerController>().checkNextState();
                    // The item is copied only when the new target has its own PickItem. Otherwise
                    // place keeps its previous item.
                    if (nextItems[i].things[placingActions].gameObject.GetComponent<PickItem>() != null)
                    {
                        place.GetComponent<PickItem>().item = nextItems[i]
                            .things[placingActions].gameObject.GetComponent<PickItem>().item;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the coroutine on LevelManager.instance, so it stops if that manager's object is
        /// disabled or destroyed.
        /// </summary>
        public void PlayCoroutine(IEnumerator coroutineToPlay)
        {
            LevelManager.instance.StartCoroutine(coroutineToPlay);
        }

        /// <summary>
        /// Levels 1 and 2 switch off the picked character's navmesh agent and patrol flag, because
        /// an enabled agent keeps moving its transform. Level 3 does the same to m_Baby once, at
        /// step 0, and moves to step 1.
        /// </summary>
        public void PickUpAction(GameObject item)
        {
            if (LevelState.CurrentLevel == 1)
            {
                item.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                item.GetComponent<HumanAIMovement>().isPetrolling = false;
            }
            else if (LevelState.CurrentLevel == 2)
            {
                item.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                item.GetComponent<HumanAIMovement>().isPetrolling = false;
            }
            else if (LevelState.CurrentLevel == 3)
            {
                if (actionCount == 0)
                {
                    m_Baby.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    m_Baby.GetComponent<HumanAIMovement>().isPetrolling = false;
                    actionCount++;
                }
            }
        }

        public void ItemStatechangeAction(GameObject Item)
        {
            if (LevelState.CurrentLevel == 1)
            {
                // Reached after level 1's first animation step raises the counter to 1. It shows
                // Item, plays sound 0 and moves to step 2, after which PerformAnimationAction and
                // DialogClosed take over.
                if (actionCount == 1)
                {
                    Item.SetActive(true);
                    SoundManager.instance.PlaySound(0);
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 2)
            {
                // Closes the main door and ends level 2 on any state change.
                m_MainDoor.GetComponent<DoorSystem.DoorManager>().ManullayCloseDoor();
                LevelUtility.TriggerSuccess();
            }
            else if (LevelState.CurrentLevel == 4)
            {
                // Step 4 only reveals Item. Step 5 also swaps its children and starts the craft
                // animation, then schedules step 6 of NextActionAfterDelay.
                if (actionCount == 4)
                {
                    Item.SetActive(true);
                    actionCount++;
                }
                else if (actionCount == 5)
                {
                    Item.SetActive(true);
                    // The player's in-hand item in slot 3 and Item get the same swap: child 0
                    // hidden, child 1 and its first child shown. This keeps the held copy and the
                    // world copy matching.
                    CharacterUtil.player().GetComponent<PlayerController>().m_InHandItems[3].transform.GetChild(0).gameObject.SetActive(false);
                    CharacterUtil.player().GetComponent<PlayerController>().m_InHandItems[3].transform.GetChild(1).gameObject.SetActive(true);
                    CharacterUtil.player().GetComponent<PlayerController>().m_InHandItems[3].transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
                    Item.transform.GetChild(0).gameObject.SetActive(false);
                    Item.transform.GetChild(1).gameObject.SetActive(true);
                    Item.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
                    CharacterUtil.player().GetComponent<Animator>().SetBool("craft", true);
                    actionCount++;
                    AddDelay(2f);
                }
            }
        }

        public void ItemPlaceAction(GameObject Item)
        {
            if (LevelState.CurrentLevel == 1)
            {
                // Only two placements count in level 1. With placingActions at 0 the trolley
                // placer is pointed at things[0], at 1 it is pointed at things[1], and from 2 on
                // nothing happens.
                if (placingActions >= 0 && placingActions <= 1)
                {
                    PlaceAndUpdateState(m_TrollyPlacer, next);
                    placingActions++;
                }
            }
            else if (LevelState.CurrentLevel == 3)
            {
                // The first diaper at step 2 plays the make trigger and schedules
                // NextActionAfterDelay, which hands over to the twin and moves to step 3. A diaper
                // at step 3 finishes the level. The name comparison is exact and case-sensitive.
                if (Item.name.Equals("Diaper"))
                {
                    if (actionCount == 2)
                    {
                        CharacterUtil.player().GetComponent<Animator>().SetTrigger("make");
                        AddDelay(2f);
                    }
                    else if (actionCount == 3)
                    {
                        LevelUtility.TriggerSuccess();
                    }
                }
            }
            else if (LevelState.CurrentLevel == 5)
            {
                // Any placement in level 5 schedules the delay that ends the level in
                // NextActionAfterDelay.
                AddDelay(2f);
            }
            else if (LevelState.CurrentLevel == 6)
            {
                if (Item.name.Equals("bottle"))
                {
                    // Shows the baby's first in-hand item and points the baby's IK hand targets at
                    // its children 0 and 1. It then starts IK and schedules level 6's success.
                    GameObject bottle = m_Baby.GetComponent<AIController>().m_InHandItems[0];
                    bottle.SetActive(true);
                    m_Baby.GetComponent<UseIK>().enabled = true;
                    m_Baby.GetComponent<UseIK>().m_LeftHPosition = bottle.transform.GetChild(0).transform;
                    m_Baby.GetComponent<UseIK>().m_RightHPosition = bottle.transform.GetChild(1).transform;
                    m_Baby.GetComponent<UseIK>().StartIK();
                    AddDelay(2f);
                }
            }
            else if (LevelState.CurrentLevel == 8)
            {
                // In level 8 any placement ends the level.
                LevelUtility.TriggerSuccess();
            }
            else if (LevelState.CurrentLevel == 9)
            {
                // In level 9 any placement ends the level.
                LevelUtility.TriggerSuccess();
            }
        }

        /// <summary>
        /// Handles an animation cue for the current level, branching on step where the level has
        /// several.
        /// </summary>
        public void PerformAnimationAction()
        {
            if (LevelState.CurrentLevel == 1)
            {
                if (actionCount == 0)
                {
                    // The player is hidden and the screen blacked out while the taxi and the
                    // player are moved to the poses at level 1 child 1's children 1 and 0. fadeOut
                    // then reveals the scene, and the 5 s delay hides the taxi.
                    CharacterUtil.player().SetActive(false);
                    blackScreen.gameObject.SetActive(true);
                    m_Taxi.transform.SetPositionAndRotation(LevelUtility.levelSpecificChildOfaChild(1, 1, 1).transform.position,
                        LevelUtility.levelSpecificChildOfaChild(1, 1, 1).transform.rotation);
                    CharacterUtil.player().transform.SetPositionAndRotation(LevelUtility.levelSpecificChildOfaChild(1, 1, 0).transform.position,
                        LevelUtility.levelSpecificChildOfaChild(1, 1, 0).transform.rotation);
                    CharacterUtil.player().SetActive(true);
                    CharacterUtil.PlayerArrowToLook(LevelUtility.levelSpecificChild(1, 3).transform, true);
                    PlayCoroutine(fadeOut());
                    m_Taxi.GetComponent<RCC_CarControllerV3>().enabled = true;
                    m_Taxi.GetComponent<RCC_AICarController>().enabled = true;
                    AddDelay(5f);
                    actionCount++;
                }
                else if (actionCount == 2)
                {
                    // The mother gets up, is moved 0.5 units back on z and faces the player before
                    // dialog 1 starts. DialogClosed at step 3 moves on to dialog 2.
                    actions.GetUp(m_Mother);
                    Vector3 motherPosition = m_Mother.transform.position;
                    motherPosition.z -= 0.5f;
                    m_Mother.transform.position = motherPosition;
                    m_Mother.transform.LookAt(CharacterUtil.player().transform);
                    dialog = 1;
                    StartDialog(CharacterUtil.player(), m_Mother);
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 2)
            {
                // Starts the craft animation and schedules a delay without raising the counter.
                // NextActionAfterDelay acts in level 2 only when the counter is 2 or 3.
                CharacterUtil.player().GetComponent<Animator>().SetBool("craft", true);
                AddDelay(2f);
            }
            else if (LevelState.CurrentLevel == 3)
            {
                if (actionCount == 3)
                {
                    // The son's AI is stopped and he is placed at level 3 child 6 shifted by (0,
                    // 0.7, 1) with a yaw of 90 degrees. He is then put to sleep.
                    m_Son.GetComponent<HumanAIMovement>().DeactivateAI();
                    Vector3 pos = LevelUtility.levelSpecificChild(3, 6).transform.position;
                    pos.z += 1;
                    pos.y += 0.7f;
                    m_Son.transform.position = pos;
                    m_Son.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                    actions.Sleep(m_Son, 0);
                    AddDelay(2f);
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 4)
            {
                if (actionCount == 0)
                {
                    LevelUtility.ShowTalk(0.1f, "Thomas Wake Up its time to school!", 2f);
                    AddDelay(2f);
                    actionCount++;
                }
                else if (actionCount == 3)
                {
                    // The son's AI is stopped and he is seated at the pose of the first child of
                    // level 4 child 10, the place he was sent to in step 1.
                    Debug.Log(LevelUtility.levelSpecificChildOfaChild(4, 10, 0).name);
                    m_Son.GetComponent<HumanAIMovement>().DeactivateAI();
                    m_Son.transform.position = LevelUtility.levelSpecificChildOfaChild(4, 10, 0).transform.position;
                    m_Son.transform.rotation = LevelUtility.levelSpecificChildOfaChild(4, 10, 0).transform.rotation;
                    actions.SitDown(m_Son, 0);
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 5)
            {
                LevelUtility.ShowTalk(0.1f, "Bag is not here, find it in another room!", 2f);
            }
            else if (LevelState.CurrentLevel == 6)
            {
                // Shows the line once, 3.3 s out, by moving past step 0.
                if (actionCount == 0)
                {
                    LevelUtility.ShowTalk(3.3f, "Seems like nothing is missing. OK come with me, i am going to show you way to the kitchen!", 3f);
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 7)
            {
                // The first two cues show hints and raise the counter, so the phone call at the
                // third cue happens at step 2.
                if (actionCount == 0)
                {
                    LevelUtility.ShowTalk(0.3f, "Phone is not here I think it is up stairs!", 4f);
                    actionCount++;
                }
                else if (actionCount == 1)
                {
                    LevelUtility.ShowTalk(0.3f, "Phone is still not here I think it is in launch down stairs!", 4f);
                    actionCount++;
                }
                else if (actionCount == 2)
                {
                    // Raises the phone flag and plays the Dial state directly. The talk starts 4.2
                    // s out, and the 8 s delay reaches step 3 of NextActionAfterDelay, which
                    // clears the flag.
                    CharacterUtil.player().GetComponent<Animator>().SetBool("phone", true);
                    CharacterUtil.player().GetComponent<Animator>().Play("Dial");
                    LevelUtility.ShowTalk(4.2f, "Hello Officer! I am Emma from Mr. Rufus's Home, someone is trying to break into house. Help Us!", 4f);
                    AddDelay(8f);
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 8)
            {
                // Sets the son's stopping distance to 1.5 so he follows closely.
                LevelUtility.ShowTalk(0.3f, "Boy come with me, your mother is looking for you!", 3f);
                m_Son.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 1.5f;
            }
            else if (LevelState.CurrentLevel == 9 )
            {
                LevelUtility.ShowTalk(0.1f, "Tab is not here, may be it is somewhere in the launch!", 4f);
            }
            else if (LevelState.CurrentLevel == 10)
            {
                if (actionCount == 0)
                {
                    // The mother faces the player and the arrow points at level 10 child 5. The
                    // joystick is unlocked once at step 0.
                    m_Mother.transform.LookAt(CharacterUtil.player().transform);
                    LevelUtility.ShowTalk(0.1f, "Thank you for your help, These are my twins and my elder boy is in his room. You can eat anything from kitchen and I have to go now.", 3f);
                    CharacterUtil.PlayerArrowToLook(LevelUtility.levelSpecificChild(10,5).transform, true);
                    lManager().m_Joystick.GetComponent<EasyJoystick>().enable = true;
                    actionCount++;
                }
            }
        }

        /// <summary>
        /// Handles a carried item being put down, by item name and level.
        /// </summary>
        public void UncarryAction(GameObject Item)
        {
            if (LevelState.CurrentLevel == 1)
            {
                // Putting the baby down in level 1 puts it to sleep and ends the level.
                if (Item.name.Equals("Baby"))
                {
                    actions.Sleep(m_Baby, 0);
                    LevelUtility.TriggerSuccess();
                }
            }
            else if (LevelState.CurrentLevel == 2)
            {
                // Either twin can go down first. The first drop at step 0 only raises the counter.
                // A drop at step 1 removes two minimap markers, reveals level 2 child 9 and asks
                // the player to lock the door.
                if (Item.name.Equals("Twin"))
                {
                    CharacterUtil.PlayerArrowToLook(m_Baby.transform, true);
                    if (actionCount == 0)
                    {
                        actionCount++;
                    }
                    else if (actionCount == 1)
                    {
                        LevelUtility.HideFromMiniMap(LevelUtility.levelSpecificChild(2, 7).gameObject);
                        LevelUtility.HideFromMiniMap(LevelUtility.levelSpecificChild(2, 8).gameObject);
                        LevelUtility.levelSpecificChild(2, 9).gameObject.SetActive(true);
                        CharacterUtil.PlayerArrowToLook(LevelUtility.levelSpecificChild(2, 9).transform, true);
                        LevelUtility.ShowTalk(0.2f, "Lock the door so that babies cannot go outside again!", 5f);
                    }
                }
                else if (Item.name.Equals("Baby"))
                {
                    // Dropping the baby also arms the twin's pick marker toward level 2 child 8
                    // and turns the twin's audio on.
                    CharacterUtil.PlayerArrowToLook(m_Twin.transform, true);
                    m_Twin.GetComponent<AudioSource>().enabled = true;
                    m_Twin.transform.GetChild(6).GetComponent<PickItem>().nextState = LevelUtility.levelSpecificChild(2, 8).gameObject;
                    m_Twin.transform.GetChild(6).gameObject.SetActive(true);
                    m_Twin.transform.GetChild(6).GetComponent<MapMarker>().isActive = true;
                    LevelUtility.HideFromMiniMap(LevelUtility.levelSpecificChild(2, 7).gameObject);
                    if (actionCount == 0)
                    {
                        actionCount++;
                    }
                    else if (actionCount == 1)
                    {
                        LevelUtility.HideFromMiniMap(LevelUtility.levelSpecificChild(2, 7).gameObject);
                        LevelUtility.HideFromMiniMap(LevelUtility.levelSpecificChild(2, 8).gameObject);
                        LevelUtility.levelSpecificChild(2, 9).gameObject.SetActive(true);
                        CharacterUtil.PlayerArrowToLook(LevelUtility.levelSpecificChild(2, 9).transform, true);
                        LevelUtility.ShowTalk(0.2f, "Lock the door so that babies cannot go outside again!", 5f);
                    }
                }
            }
            else if (LevelState.CurrentLevel == 3)
            {
                // At step 1 the picked-up baby is seated with its agent off, and the player is
                // told to find a diaper.
                if (actionCount == 1)
                {
                    m_Baby.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    m_Baby.GetComponent<HumanAIMovement>().isPetrolling = false;
                    actions.SitDown(m_Baby, 2);
                    LevelUtility.ShowTalk(1f, "Now find diaper in the room and change his diaper!", 2f);
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 4)
            {
                Debug.Log(actionCount);
                // Only the drop made after step 6's craft sequence ends level 4.
                if (actionCount == 7)
                {
                    LevelUtility.TriggerSuccess();
                }
            }
        }

        /// <summary>
        /// Locks the joystick while the player animates, then plays anim after the given delay. It
        /// waits twice the length reported for layer 0's current state, unlocks the joystick and
        /// continues with NextActionAfterDelay. For example, a reported 1.5 s gives a 3 s wait.
        /// </summary>
        IEnumerator PlayAnimation(float delay,GameObject Person, string anim)
        {
            if (Person.gameObject.CompareTag("Player"))
            {
                LevelManager.instance.m_Joystick.GetComponent<EasyJoystick>().enable = false;
            }
            yield return new WaitForSeconds(delay);
            Person.GetComponent<Animator>().Play(anim);
            float waittime = Person.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
            yield return new WaitForSeconds(waittime * 2f);
            if (Person.gameObject.CompareTag("Player"))
            {
                LevelManager.instance.m_Joystick.GetComponent<EasyJoystick>().enable = true;
            }
            NextActionAfterDelay();
        }

        /// <summary>
        /// Used by AddDelay. After the wait it resumes the current level at the current step.
        /// </summary>
        public IEnumerator AddingDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            NextActionAfterDelay(); 
        }

        /// <summary>
        /// Waits, then retargets the player camera and calls CamSwitch. With a null switchPoint the
        /// first switch view is left unchanged and only the target changes.
        /// </summary>
        IEnumerator CameraSwitch(float delay, GameObject Person, Transform switchPoint = null)
        {
            yield return new WaitForSeconds(delay);
            if (switchPoint != null)
            {
                lManager().m_PlayerCamera.GetComponent<CameraRelated.VehicleCamera>().cameraSwitchView[0] = switchPoint;
            }
            lManager().m_PlayerCamera.GetComponent<CameraRelated.VehicleCamera>().target = Person.transform;
            lManager().m_PlayerCamera.GetComponent<CameraRelated.VehicleCamera>().CamSwitch();
        }

        /// <summary>
        /// Holds the black screen for 1 s, fades its alpha to 0 over 2 s, then deactivates it after
        /// a further 2 s.
        /// </summary>
        public IEnumerator fadeOut()
        {
            blackScreen.gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            // The last argument makes the fade ignore time scale, while the WaitForSeconds calls
            // use scaled time.
            blackScreen.CrossFadeAlpha(0f, 2f, true);
            yield return new WaitForSeconds(2f);
            blackScreen.gameObject.SetActive(false);
        }

        IEnumerator PlayerTalk()
        {
            yield return new WaitForSeconds(2f);
            LevelUtility.ShowTalk(0.3f, "Ok, Let me check what's going on.",3f);
        }

        /// <summary>
        /// The two waits add up to 5 s before success is reported.
        /// </summary>
        IEnumerator NextAction()
        {
            yield return new WaitForSeconds(3f);
            yield return new WaitForSeconds(2f);
            LevelUtility.TriggerSuccess();
        }

        /// <summary>
        /// Advances the current dialog with option 0. TalkWrapper2 passes option 1. Neither checks
        /// the dialog index.
        /// </summary>
        public void TalkWrapper()
        {
            dialogs[dialog].Dialog(0);
        }

        public void TalkWrapper2()
        {
            dialogs[dialog].Dialog(1);
        }

        /// <summary>
        /// Any exception raised while setting up the dialog, such as a dialog index outside
        /// dialogs, is logged and swallowed. The talk button is shown only if setup finished.
        /// </summary>
        public void StartDialog(GameObject firstPerson,GameObject secondPerson)
        {
            try
            {
                dialogs[dialog].InitateDialog(m_TalkPanel, m_TalkButton, firstPerson.GetComponent<Animator>(), secondPerson.GetComponent<Animator>());
                m_TalkButton.SetActive(true);
            }
            catch(Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        /// <summary>
        /// Handles the end of a conversation, branching on level and, in levels 1 and 2, on step.
        /// </summary>
        public void DialogClosed()
        {
            
            if (LevelState.CurrentLevel == 1)
            {
                // After the first level 1 conversation at step 2, hides level 1 child 2 and points
                // the arrow at child 11 without raising the counter.
                if (actionCount == 2)
                {
                    m_TalkButton.SetActive(false);
                    LevelUtility.levelSpecificChild(1, 2).SetActive(false);
                    CharacterUtil.PlayerArrowToLook(LevelUtility.levelSpecificChild(1, 11).transform, true);
                }
                else if (actionCount == 3)
                {
                    // At step 3 the mother heads to the baby and dialog 2 starts with her speaking
                    // first. The counter moves to 4 so the next close takes the follow branch.
                    m_TalkButton.SetActive(false);
                    m_Mother.GetComponent<HumanAIMovement>().setDestination(m_Baby.transform, 3f);
                    dialog = 2;
                    StartDialog(m_Mother, CharacterUtil.player());
                    CharacterUtil.PlayerArrowToLook(LevelUtility.levelSpecificChild(1, 4).transform, true);
                    actionCount++;
                }
                else if (actionCount == 4)
                {
                    // The last level 1 conversation sends the mother toward the son and moves to
                    // step 5.
                    m_TalkButton.SetActive(false);
                    LevelUtility.ShowTalk(0.1f, "Follow Me!", 2f);
                    m_Mother.GetComponent<HumanAIMovement>().setDestination(m_Son.transform, 3f);
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 2)
            {
                if (actionCount == 0)
                {
                    // Closes the talk UI, sends the mother to level 2 child 4 and points the arrow
                    // at the baby. This takes step 0 to 1.
                    m_TalkButton.SetActive(false);
                    m_TalkPanel.SetActive(false);
                    m_Mother.GetComponent<HumanAIMovement>().setDestination(LevelUtility.levelSpecificChild(2,4).transform);
                    CharacterUtil.PlayerArrowToLook(m_Baby.transform, true);
                    actionCount++;
                }
            }
            else if (LevelState.CurrentLevel == 3)
            {
                // Unlocks input locked by Generic2Trigger, points the camera at the father again
                // without changing its switch view, and ends level 3.
                lManager().m_Joystick.GetComponent<EasyJoystick>().enable = true;
                m_TalkButton.SetActive(false);
                PlayCoroutine(CameraSwitch(0.1f, m_Father, null));
                LevelUtility.TriggerSuccess();
            }
            else if (LevelState.CurrentLevel == 4)
            {
                // Unlocks input and fades in from black while the camera view switches.
                lManager().m_Joystick.GetComponent<EasyJoystick>().enable = true;
                m_TalkButton.SetActive(false);
                blackScreen.gameObject.SetActive(true);
                PlayCoroutine(fadeOut());
                LevelManager.instance.m_PlayerCamera.GetComponent<CameraRelated.VehicleCamera>().CamSwitch();
            }
            else if (LevelState.CurrentLevel == 7)
            {
                // Unlocks input, points the camera back at the player and ends level 7.
                lManager().m_Joystick.GetComponent<EasyJoystick>().enable = true;
                m_TalkButton.SetActive(false);
                PlayCoroutine(CameraSwitch(0.1f, CharacterUtil.player(), null));
                LevelUtility.TriggerSuccess();
            }
        }
        /// <summary>
        /// In level 1 this starts the conversation at the current dialog index, with the mother
        /// speaking first.
        /// </summary>
        public void AfterSoundPlayed()
        {
            if (LevelState.CurrentLevel == 1)
            {
                StartDialog(m_Mother, CharacterUtil.player());
            }
        }

        public void AIMeetDestination()
        {
        }

        /// <summary>
        /// Schedules NextActionAfterDelay after delay seconds of scaled time. If several delays are
        /// pending, each one calls it and sees actionCount as it stands when that delay ends.
        /// </summary>
        public void AddDelay(float delay)
        {
            PlayCoroutine(AddingDelay(delay));
        }
    }
}
