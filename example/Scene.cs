/*
 * Builds the whole scene in code and returns its LevelManager. It fills per-level markers and
 * object groups by reflection, then adds the player with hand items and an arrow, the family
 * members and the thief, the HUD that GameManagerMaster owns, sound, camera, cut scenes and
 * dialogs. Small helpers make named objects, optionally with blank children, and each later lookup
 * by child index relies on the counts made here. LevelButtons lists the manager's eleven level
 * methods for Program to call after Build.
 */
using System;
using System.Collections.Generic;
using CameraRelated;
using Managers;
using Serialized;
using Serialized.Dialog;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Playables;
using UnityEngine.UI;
using Virtual;
using Virtual.AI;

namespace Example
{
    /// <summary>
    /// The host's part: builds in code the scene the engine would load, with the objects that
    /// LevelManager's and LevelBehaviours' fields name. Blank objects stand for art.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Clears the engine stand-in, builds a fresh scene and runs its first frame, so every
        /// Awake and Start has run, as before a level button can be pressed.
        /// </summary>
        public static LevelManager Build()
        {
            Engine.Reset();
            GameObject managerObject = new GameObject("LevelManager");
            LevelManager manager = managerObject.AddComponent<LevelManager>();
            managerObject.AddComponent<AudioSource>();
            LevelBehaviours story = manager.lbehaviours;

            // Only levels 1 to 10 get markers. The field names are built from the number, so level
            // 3 sets m_l3PlayerPosition and m_l3Specifics; a missing field makes GetField return
            // null and SetValue throw.
            for (int level = 1; level <= 10; level++)
            {
                typeof(LevelManager).GetField("m_l" + level + "PlayerPosition").SetValue(manager, Positions(level));
                typeof(LevelManager).GetField("m_l" + level + "Specifics").SetValue(manager, LevelObjects(level));
            }

            // Seven blank children; child 0 is where the craft and the in-hand items hang.
            GameObject player = Make("Player", null, 0f, 0f, 7);
            player.tag = "Player";
            player.AddComponent<Animator>();
            player.AddComponent<CapsuleCollider>();
            player.AddComponent<CharacterController>();
            player.AddComponent<JoystickEvent>();
            GameObject craft = Make("Craft", player.transform.GetChild(0));
            Make("Raw", craft.transform);
            Make("Tool", Make("Crafted", craft.transform).transform);
            // In-hand items in index order: 0 Bag, 1 Bottle, 2 Diaper, 3 Craft.
            player.AddComponent<PlayerController>().m_InHandItems = new[]
            {
                Make("Bag", player.transform.GetChild(0)), Make("Bottle", player.transform.GetChild(0)),
                Make("Diaper", player.transform.GetChild(0)), craft
            };
            // The arrow starts hidden; CharacterUtil still finds its Pointer because it also
            // searches inactive children.
            GameObject arrow = Make("Arrow", player.transform);
            arrow.AddComponent<Pointer>();
            arrow.SetActive(false);
            manager.m_Player = player;

            // All six people share these two points, at x -5 and 5 with z 5, and patrol between
            // them.
            Transform[] patrol = { Make("Patrol A", null, -5f, 5f).transform, Make("Patrol B", null, 5f, 5f).transform };
            story.m_Father = Person("Father", patrol);
            story.m_Mother = Person("Mother", patrol);
            story.m_Son = Person("Son", patrol);
            // Baby and Twin also get a pick point on child 6.
            story.m_Baby = Pickable(Person("Baby", patrol));
            story.m_Twin = Pickable(Person("Twin", patrol));
            story.m_Thief = Person("Thief", patrol);
            story.m_Baby.AddComponent<UseIK>().enabled = false;

            // Child 0 of the panel holds the Text that DialogSystem writes and Program prints.
            GameObject talkPanel = Make("TalkPanel");
            Make("TalkText", talkPanel.transform).AddComponent<Text>();
            talkPanel.SetActive(false);
            story.m_TalkPanel = talkPanel;
            story.m_TalkButton = Make("TalkButton");
            story.m_TalkButton.SetActive(false);
            GameObject blackScreen = Make("BlackScreen");
            story.blackScreen = blackScreen.AddComponent<Image>();
            blackScreen.SetActive(false);

            GameObject gameManager = Make("GameManager");
            gameManager.AddComponent<AudioSource>();
            // The same panel object is given both to the level story and to the HUD owner.
            GameManagerMaster master = gameManager.AddComponent<GameManagerMaster>();
            master.m_TalkPanel = talkPanel;
            master.m_InstructionText = Make("Instruction").AddComponent<Text>();
            master.m_StartInfoText = Make("StartInfo").AddComponent<Text>();
            master.m_StartPopUp = Make("StartPopUp");
            master.m_StartPopUp.SetActive(false);
            master.m_FailPanel = Make("FailPanel");
            master.m_FailPanel.SetActive(false);
            master.m_CutSceneCamera = Make("CutSceneCamera");
            // There is only one player, so getPlayer(0) is the only index that works.
            gameManager.AddComponent<PlayerSwitching>().players = new[] { player };
            gameManager.AddComponent<MovieMakerWithPlayerSwtiching>();
            manager.m_GameManager = gameManager;

            GameObject sound = Make("SoundManager");
            sound.AddComponent<AudioSource>();
            // Clip 0 lasts 1.5 s and clip 1 lasts 2 s, so PlaySound(1) calls AfterSoundPlayed two
            // seconds later.
            sound.AddComponent<SoundManager>().clips = new[] { new AudioClip("DoorBell", 1.5f), new AudioClip("BabyCry", 2f) };

            // VehicleCamera moves this object on each late update to the target's position, minus
            // forward times 4, plus 2 up. For a target at the origin facing +z, that is (0, 2,
            // -4).
            GameObject camera = Make("PlayerCamera", null, 0f, -4f);
            VehicleCamera follow = camera.AddComponent<VehicleCamera>();
            follow.target = player.transform;
            // Used only after CamSwitch, when the camera sits at (0, 0, 10) and looks at the
            // player.
            follow.cameraSwitchView = new[] { Make("CameraView", null, 0f, 10f).transform };
            RotateAroundObject orbit = camera.AddComponent<RotateAroundObject>();
            orbit.axis = Vector3.up;
            orbit.angle = 1f;
            orbit.enabled = false;
            manager.m_PlayerCamera = camera;

            manager.m_Joystick = Make("Joystick");
            manager.m_Joystick.AddComponent<EasyJoystick>();
            story.m_Taxi = Make("Taxi");
            story.m_Taxi.AddComponent<RCC_CarControllerV3>().enabled = false;
            story.m_Taxi.AddComponent<RCC_AICarController>().enabled = false;
            story.m_MainDoor = Make("MainDoor");
            story.m_MainDoor.AddComponent<Animator>();
            story.m_MainDoor.AddComponent<DoorSystem.DoorManager>();
            story.m_TrollyPlacer = Make("TrollyPlacer");
            story.m_TrollyPlacer.AddComponent<PickItem>();
            // One placement list, for level 1, with two hidden things that each hold their own
            // item.
            story.next = new List<NextItem> { new NextItem { level = 1, things = new[] { Placed("Trolly Milk"), Placed("Trolly Bread") } } };

            GameObject hud = Make("Hud");
            GameObject hidden = Make("Hint");
            hidden.SetActive(false);
            // preState stays false here; the list mixes a shown object, its shown child and an
            // already hidden one.
            story.CutSceneInvisibles = new List<StatePreserver>
            {
                new StatePreserver { item = hud }, new StatePreserver { item = Make("HudButton", hud.transform) },
                new StatePreserver { item = hidden }
            };
            CutSceneManager cutScenes = managerObject.AddComponent<CutSceneManager>();
            // Two directors and two timelines, so PlayFromTimelines accepts index 0 or 1 for each;
            // the timelines last 4 and 3 seconds.
            cutScenes.directors = new[] { Make("Director 1").AddComponent<PlayableDirector>(), Make("Director 2").AddComponent<PlayableDirector>() };
            cutScenes.timelines = new[] { new PlayableAsset { name = "Arrival", duration = 4d }, new PlayableAsset { name = "Kitchen", duration = 3d } };
            Animator mother = story.m_Mother.GetComponent<Animator>(), sitter = player.GetComponent<Animator>();
            // The first animator passed speaks as speaker 0 in DialogSystem.Dialog, the second as
            // speaker 1.
            story.dialogs = new[]
            {
                Dialog(mother, sitter, "The baby will not stop crying.", "Let me see to her."),
                Dialog(sitter, mother, "You must be the new sitter.", "Yes, nice to meet you.", "Come in, please."),
                Dialog(mother, sitter, "The twins sleep upstairs.", "I will look after them.")
            };
            foreach (DialogSystem said in story.dialogs)
            {
                said.talkPanel = talkPanel;
                said.talkButton = story.m_TalkButton;
            }

            story.m_BabyParticles = new[] { Hidden("Baby Smell"), Hidden("Baby Flies") };
            story.m_TwinParticles = new[] { Hidden("Twin Smell"), Hidden("Twin Flies") };
            story.l5BusPoint = Make("BusPoint", null, 30f, -10f).transform;
            story.l3Point = Make("SonRoomPoint", null, 12f, 8f).transform;
            GameObject pickUp = Make("PickUpPoint", null, 40f, -5f);
            pickUp.AddComponent<BoxCollider>().enabled = false;
            pickUp.SetActive(false);
            story.l8PickUpPoint = pickUp.transform;
            story.m_City = Make("City");

            manager.SuccessAudio = new AudioClip("Success", 2f);
            manager.crySound = new AudioClip("Cry", 3f);
            manager.SuccessParticles = Make("SuccessParticles");
            manager.m_TrollyParticles = Make("TrollyParticles");
            manager.m_SecondaryHud = Make("SecondaryHud");
            manager.m_FillingPanel = Make("FillingPanel");
            manager.m_RunButton = Make("RunButton");
            manager.m_TimerPanel = Make("TimerPanel");
            // The clock text is a child of the hidden timer panel, yet Program still reads it.
            manager.m_TimeText = Make("TimeText", manager.m_TimerPanel.transform).AddComponent<Text>();
            manager.m_TimerPanel.SetActive(false);

            // Stepping last means every field above is already set when Awake and Start run.
            Engine.Step(Engine.frame);
            return manager;
        }

        /// <summary>
        /// What the level buttons call, level 1 first.
        /// </summary>
        public static Action[] LevelButtons(LevelManager manager)
        {
            // There are eleven entries, although Build fills markers for only ten levels; the
            // index is the level minus 1.
            return new Action[]
            {
                manager.LevelOne, manager.LevelTwo, manager.LevelThree, manager.LevelFour, manager.LevelFive, manager.LevelSix,
                manager.LevelSeven, manager.LevelEight, manager.LevelNine, manager.LevelTen, manager.LevelEleven
            };
        }

        /// <summary>
        /// Sets the world position to the parent's position plus (x, 0, z). Each blank child i is
        /// named after the object and offset by (0.1 i, 0, 0.5), so Make("A", null, 0, 0, 3) gives
        /// A 0, A 1 and A 2 at x 0, 0.1 and 0.2, z 0.5.
        /// </summary>
        static GameObject Make(string name, Transform parent = null, float x = 0f, float z = 0f, int blankChildren = 0)
        {
            GameObject made = new GameObject(name);
            made.transform.SetParent(parent);
            made.transform.position = (parent == null ? Vector3.zero : parent.position) + new Vector3(x, 0f, z);
            for (int i = 0; i < blankChildren; i++)
            {
                Make(name + " " + i, made.transform, 0.1f * i, 0.5f);
            }
            return made;
        }

        static GameObject Hidden(string name)
        {
            GameObject hidden = Make(name);
            hidden.SetActive(false);
            return hidden;
        }

        /// <summary>
        /// Child k stands k units to the right and faces 45k degrees about y.
        /// </summary>
        static GameObject Positions(int level)
        {
            // The marker sits at x 10 per level; level 2's child 3 is at (23, 0, 1), turned 135
            // degrees.
            GameObject marker = Make("Level " + level + " Positions", null, 10f * level, 0f);
            for (int k = 0; k < 4; k++)
            {
                Make(marker.name + " " + k, marker.transform, k, 1f).transform.rotation = Quaternion.Euler(new Vector3(0f, 45f * k, 0f));
            }
            return marker;
        }

        static GameObject LevelObjects(int level)
        {
            // Fifteen children at x offsets 0 to 14, each with a map marker and four blank
            // children that carry colliders; the group starts hidden.
            GameObject root = Make("Level " + level, null, 10f * level, 20f);
            for (int i = 0; i < 15; i++)
            {
                GameObject child = Make("Level " + level + " Object " + i, root.transform, i, 0f, 4);
                child.AddComponent<BoxCollider>();
                child.AddComponent<MapMarker>().markerSprite = new Sprite();
                for (int j = 0; j < 4; j++)
                {
                    child.transform.GetChild(j).gameObject.AddComponent<BoxCollider>();
                }
            }
            root.SetActive(false);
            return root;
        }

        /// <summary>
        /// A family member, or the thief: in-hand item 0 has a left and a right grip.
        /// </summary>
        static GameObject Person(string name, Transform[] patrol)
        {
            // Placed at z 3 with seven blank children, because Pickable needs child 6; the audio
            // source starts disabled.
            GameObject person = Make(name, null, 0f, 3f, 7);
            person.AddComponent<Animator>();
            person.AddComponent<AudioSource>().enabled = false;
            person.AddComponent<NavMeshAgent>();
            person.AddComponent<HumanAIMovement>().petrolPoints = patrol;
            // Two blank children serve as the grips; the held item starts hidden.
            GameObject held = Make(name + " Holds", person.transform.GetChild(0), 0f, 0f, 2);
            held.SetActive(false);
            person.AddComponent<AIController>().m_InHandItems = new[] { held };
            return person;
        }

        /// <summary>
        /// Child 6 is what the player picks the child up by.
        /// </summary>
        static GameObject Pickable(GameObject child)
        {
            // The PickItem's item points back to the person object itself.
            GameObject pick = child.transform.GetChild(6).gameObject;
            pick.AddComponent<PickItem>().item = child;
            pick.AddComponent<MapMarker>();
            pick.SetActive(false);
            return child;
        }

        /// <summary>
        /// The placed marker is hidden, while its item is a separate object at the origin.
        /// </summary>
        static Transform Placed(string name)
        {
            GameObject placed = Hidden(name);
            placed.AddComponent<PickItem>().item = Make(name + " Item");
            return placed.transform;
        }

        static DialogSystem Dialog(Animator first, Animator second, params string[] lines)
        {
            // Lines stay in the order given, one per press.
            return new DialogSystem { lines = lines, first = first, second = second };
        }
    }
}
