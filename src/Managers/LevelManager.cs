/*
 * Sets up each scripted level and runs the shared countdown that ends it in failure or success. To
 * start a level, a public level method activates the player and moves the player and the family
 * characters to child transforms of that level's position object. It then sets their poses, audio
 * and AI, points the guide arrow, shows the instruction text and starts the timer through
 * StartTime. Update counts the time field down each frame and fails the level through the game
 * manager at zero, while Success runs successWait, which stops input, switches to an orbiting
 * camera and marks the level cleared. Start must run before any level method, because it fetches
 * the game manager components those methods use.
 */
using UnityEngine;
using Utility;
using CameraRelated;
using Serialized;
using System.Collections;
using Virtual;

namespace Managers
{
    public class LevelManager : MonoBehaviour
    {

        
        /// <summary>
        /// Static handle set in Awake to the first LevelManager that wakes, so other scripts can
        /// reach this component without a scene reference.
        /// </summary>
        [HideInInspector]
        public static LevelManager instance;
        /// <summary>
        /// Holds the family character objects, the city object and the particle arrays that the
        /// level methods move and toggle; its cutSceneManager is filled in Start from this
        /// GameObject.
        /// </summary>
        [Header("Level One Items")]
        public LevelBehaviours lbehaviours=new LevelBehaviours();
        /// <summary>
        /// Each level's position object is read by child index: child 0 places the player, child 1
        /// the twin (levels one to six) or the mother (the later levels), child 2 the son and child
        /// 3 the baby, so its children must stay in that order.
        /// </summary>
        public GameObject m_l1PlayerPosition;
        /// <summary>
        /// Handed to LevelUtility.setCurrentLevelSpecifitcs when level one starts; TutorialWait
        /// also checks whether it is active, and LevelEleven aims the arrow at its child 6.
        /// </summary>
        public GameObject m_l1Specifics;
        [Header("Level Two Items")]
        public GameObject m_l2PlayerPosition;
        public GameObject m_l2Specifics;
        [Header("Level Three Items")]
        public GameObject m_l3PlayerPosition;
        public GameObject m_l3Specifics;
        [Header("Level Four Items")]
        public GameObject m_l4PlayerPosition;
        public GameObject m_l4Specifics;
        [Header("Level Five Items")]
        public GameObject m_l5PlayerPosition;
        public GameObject m_l5Specifics;
        [Header("Level Six Items")]
        public GameObject m_l6PlayerPosition;
        public GameObject m_l6Specifics;
        [Header("Level Seven Items")]
        public GameObject m_l7PlayerPosition;
        public GameObject m_l7Specifics;
        [Header("Level Eight Items")]
        public GameObject m_l8PlayerPosition;
        public GameObject m_l8Specifics;
        [Header("Level Nine Items")]
        public GameObject m_l9PlayerPosition;
        public GameObject m_l9Specifics;
        [Header("Level Ten Items")]
        public GameObject m_l10PlayerPosition;
        public GameObject m_l10Specifics;

        /// <summary>
        /// Activated at the start of every level and repositioned there; successWait also stops its
        /// JoystickEvent and uses its position for the success effect.
        /// </summary>
        public GameObject m_Player;

        [Header("Others")]
        public GameObject m_GameManager;
        /// <summary>
        /// Input is switched off through the EasyJoystick component's enable flag rather than by
        /// deactivating this object, so the object can stay active while input is blocked.
        /// </summary>
        public GameObject m_Joystick;
        public GameObject m_TrollyParticles;
        /// <summary>
        /// Must carry VehicleCamera and RotateAroundObject components, because successWait hands
        /// the vehicle camera's target to the orbit script and swaps which one is enabled.
        /// </summary>
        public GameObject m_PlayerCamera;
        [HideInInspector]
        public string m_CarName = string.Empty;
        /// <summary>
        /// Played once at full volume by this object's AudioSource when a level is won; this
        /// GameObject therefore needs an AudioSource.
        /// </summary>
        public AudioClip SuccessAudio;
        /// <summary>
        /// Swapped into the twin's and baby's AudioSource in level three before those sources are
        /// enabled.
        /// </summary>
        public AudioClip crySound;
        /// <summary>
        /// Optional; successWait checks it for null before spawning it.
        /// </summary>
        public GameObject SuccessParticles;
        public GameObject m_SecondaryHud;
        /// <summary>
        /// Shown by StartTime and hidden by Update once the time runs out.
        /// </summary>
        public GameObject m_TimerPanel;
        public GameObject m_FillingPanel;
        public GameObject m_RunButton;
        /// <summary>
        /// Receives the remaining time as minutes and two-digit seconds on each frame while the
        /// countdown runs.
        /// </summary>
        public UnityEngine.UI.Text m_TimeText;
        /// <summary>
        /// Shared helper that the level methods use to put a character into its sitting or sleeping
        /// pose.
        /// </summary>
        private HumanActions action = new HumanActions();

        [HideInInspector]
        public GameObject m_Fire;
        [HideInInspector]
        public GameObject CLevelSpecifics;

        [HideInInspector]
        public const int PLAYER = 10;
        [HideInInspector]
        public int m_CurrentCarCounter;

        [HideInInspector]
        public int m_totalKill;
        /// <summary>
        /// Gates the countdown in Update: StartTime and TutorialWait set it, and successWait and
        /// the timeout clear it.
        /// </summary>
        [HideInInspector]
        public bool readytoGo;
        /// <summary>
        /// Set only by successWait, after its first two-second wait.
        /// </summary>
        [HideInInspector]
        public bool islevelEnded;
        [HideInInspector]
        public bool isSpawning;
        [HideInInspector]
        public bool CarDestroyCounter;
        [HideInInspector]
        public bool arrowcall;
        [HideInInspector]
        public bool countSpecificCar;
        [HideInInspector]
        public bool called;

        /// <summary>
        /// Remaining level time in seconds; 250 shows as 4:10. StartTime does not reset it, so the
        /// countdown carries on from whatever value it already holds.
        /// </summary>
        [HideInInspector]
        public float time = 250.0f;
        [HideInInspector]
        public int tempLevel;

        [HideInInspector]
        public Vector3 m_PPosition;
        [HideInInspector]
        public Quaternion m_PRotation;
        [HideInInspector]
        public Transform ManagerArrow;
 
        [HideInInspector]
        public GameManagerMaster gameManagerMaster;
        /// <summary>
        /// Fetched from the game manager in Start; every level method calls its SetUpNewPlayer as
        /// one of its final steps.
        /// </summary>
        MovieMakerWithPlayerSwtiching moviemaker;
        /// <summary>
        /// Runs before Start, so instance is set before any other script's Start can read it.
        /// </summary>
        private void Awake()
        {
            // Destroy(this) removes only this component from a second LevelManager; its GameObject
            // stays in the scene.
            if (instance == null)
            {
                //if not, set instance to this
                instance = this;
            }
            //If instance already exists and it's not this:
            else if (instance != this)
            {
                //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a LevelManager.
                Destroy(this);
            }
        }
        /// <summary>
        /// Must complete before any level method runs, since those methods call moviemaker and the
        /// rest of the code reads gameManagerMaster; this assumes m_GameManager carries both
        /// components.
        /// </summary>
        void Start()
        {
            gameManagerMaster = m_GameManager.GetComponent<GameManagerMaster>();
            lbehaviours.cutSceneManager = gameObject.GetComponent<CutSceneManager>();
            moviemaker = m_GameManager.GetComponent<MovieMakerWithPlayerSwtiching>();
        }

        /// <summary>
        /// The countdown ticks only while readytoGo is true and time is above zero. Example: time
        /// 125.7 gives minutes 2 and seconds floor(5.7) = 5, so the label shows 2:05.
        /// </summary>
        void Update()
        {
            if (readytoGo == true && time > 0)
            {
                // Time.deltaTime is scaled, so while Tutorial has set timeScale to zero the
                // countdown does not move.
                time -= Time.deltaTime;
                var minutes = Mathf.FloorToInt(time / 60);
                var seconds = Mathf.FloorToInt(time - minutes * 60);
                string niceTime = string.Format("{0:0}:{1:00}", minutes, seconds);
                m_TimeText.text = niceTime;
            }
            else if(time<=0f)
            {

                // This branch runs on every frame once time is at or below zero, whether or not
                // readytoGo was set, so failwindow and the panel hide repeat each frame.
                readytoGo = false;
                failwindow();
                m_TimerPanel.SetActive(false);
            }
        }
        /// <summary>
        /// Shared order used by every level method: request the arrow, let PlayerSwitching pick
        /// player 0, activate and place the player, place and pose the family, aim the arrow, show
        /// the instruction, register the level's specifics, start the timer and set up the movie
        /// maker.
        /// </summary>
        public void LevelOne()
        {
            LevelState.makeArrowNeeded();
            //first make necessary adjustments
            m_GameManager.GetComponent<PlayerSwitching>().getPlayer(0);
            m_Player.SetActive(true);

            //now set positions
            m_Player.transform.position = m_l1PlayerPosition.transform.position;
            // Position and rotation come from child 0 of the level's position object, which
            // decides where the player finally stands.
            m_Player.transform.SetPositionAndRotation(m_l1PlayerPosition.transform.GetChild(0).transform.position, m_l1PlayerPosition.transform.GetChild(0).transform.rotation);
            lbehaviours.m_Son.transform.SetPositionAndRotation(m_l1PlayerPosition.transform.GetChild(2).transform.position, m_l1PlayerPosition.transform.GetChild(2).transform.rotation);
            action.SitDown(lbehaviours.m_Son, 0);
            lbehaviours.m_Baby.transform.SetPositionAndRotation(m_l1PlayerPosition.transform.GetChild(3).transform.position, m_l1PlayerPosition.transform.GetChild(3).transform.rotation);
            //babySound
            lbehaviours.m_Baby.GetComponent<AudioSource>().enabled = true;
            // Child 6 of the baby is its pick-up point: its PickItem gets the next state object
            // for this level, then it is switched on and shown on the map.
            lbehaviours.m_Baby.transform.GetChild(6).GetComponent<PickItem>().nextState = LevelUtility.levelSpecificChild(1, 9).gameObject;
            lbehaviours.m_Baby.transform.GetChild(6).gameObject.SetActive(true);
            lbehaviours.m_Baby.transform.GetChild(6).GetComponent<MapMarker>().isActive =true;
            // After being placed, the baby starts the patrol behaviour from its AI movement
            // component.
            lbehaviours.m_Baby.GetComponent<Virtual.AI.HumanAIMovement>().PetrollingSetUp();
            lbehaviours.m_Twin.transform.SetPositionAndRotation(m_l1PlayerPosition.transform.GetChild(1).transform.position, m_l1PlayerPosition.transform.GetChild(1).transform.rotation);
            action.Sleep(lbehaviours.m_Twin, 0);
            lbehaviours.m_Mother.SetActive(false);

            // Points the player's guide arrow at the baby, the first goal of this level.
            CharacterUtil.ArrowToLook(m_Player, lbehaviours.m_Baby.transform, true);
            LevelUtility.setInstructions("Take twins to their room and put them into sleep!",true);
            LevelUtility.setCurrentLevelSpecifitcs(m_l1Specifics, true);
            StartTime();
            moviemaker.SetUpNewPlayer();
        }
        /// <summary>
        /// Same setup as level one, except that the twin and the baby are sent walking to two of
        /// level two's specific children and the main door is opened through its DoorManager.
        /// </summary>
        public void LevelTwo()
        {
            LevelState.makeArrowNeeded();
            //first make necessary adjustments
            m_GameManager.GetComponent<PlayerSwitching>().getPlayer(0);
            m_Player.SetActive(true);

            //now set positions
            m_Player.transform.position = m_l2PlayerPosition.transform.position;
            m_Player.transform.SetPositionAndRotation(m_l2PlayerPosition.transform.GetChild(0).transform.position, m_l2PlayerPosition.transform.GetChild(0).transform.rotation);
            lbehaviours.m_Son.transform.SetPositionAndRotation(m_l2PlayerPosition.transform.GetChild(2).transform.position, m_l2PlayerPosition.transform.GetChild(2).transform.rotation);
            action.SitDown(lbehaviours.m_Son, 2);
            lbehaviours.m_Twin.transform.SetPositionAndRotation(m_l2PlayerPosition.transform.GetChild(1).transform.position, m_l2PlayerPosition.transform.GetChild(1).transform.rotation);
            //twin movement
            lbehaviours.m_Twin.GetComponent<AudioSource>().enabled = true;
            // Sends the twin toward child 4 of the level two specifics; the baby is sent to child
            // 5 a few lines below.
            lbehaviours.m_Twin.GetComponent<Virtual.AI.HumanAIMovement>().setDestination(LevelUtility.levelSpecificChild(2, 4).transform);
            lbehaviours.m_Baby.transform.SetPositionAndRotation(m_l2PlayerPosition.transform.GetChild(3).transform.position, m_l2PlayerPosition.transform.GetChild(3).transform.rotation);
            lbehaviours.m_Baby.transform.GetChild(6).GetComponent<PickItem>().nextState = LevelUtility.levelSpecificChild(2, 7).gameObject;
            lbehaviours.m_Baby.transform.GetChild(6).gameObject.SetActive(true);
            lbehaviours.m_Baby.transform.GetChild(6).GetComponent<MapMarker>().isActive = true;
            lbehaviours.m_Baby.GetComponent<Virtual.AI.HumanAIMovement>().setDestination(LevelUtility.levelSpecificChild(2, 5).transform);
            CharacterUtil.ArrowToLook(m_Player, lbehaviours.m_Baby.transform, true);
            LevelUtility.setInstructions("Thomas left main door open! babies has gone outside! catch them", true);
            LevelUtility.setCurrentLevelSpecifitcs(m_l2Specifics, true);
            StartTime();
            lbehaviours.m_Mother.SetActive(false);
            // Opens the main door from code so that the door is already open when the level
            // starts.
            lbehaviours.m_MainDoor.GetComponent<DoorSystem.DoorManager>().ManullayOpenDoor();
            moviemaker.SetUpNewPlayer();
        }
        //level3
        public void LevelThree()
        {
            LevelState.makeArrowNeeded();
            //first make necessary adjustments
            m_GameManager.GetComponent<PlayerSwitching>().getPlayer(0);
            m_Player.SetActive(true);

            //now set positions
            m_Player.transform.position = m_l3PlayerPosition.transform.position;
            m_Player.transform.SetPositionAndRotation(m_l3PlayerPosition.transform.GetChild(0).transform.position, m_l3PlayerPosition.transform.GetChild(0).transform.rotation);
            lbehaviours.m_Mother.SetActive(false);
            lbehaviours.m_Twin.transform.SetPositionAndRotation(m_l3PlayerPosition.transform.GetChild(1).transform.position, m_l3PlayerPosition.transform.GetChild(1).transform.rotation);
            action.SitDown(lbehaviours.m_Twin, 2);
            // The clip is assigned before the AudioSource is enabled, so enabling it works on
            // crySound instead of the clip the source had before.
            lbehaviours.m_Twin.GetComponent<AudioSource>().clip = crySound;
            lbehaviours.m_Twin.GetComponent<AudioSource>().enabled = true;
            lbehaviours.m_Son.transform.SetPositionAndRotation(m_l3PlayerPosition.transform.GetChild(2).transform.position, m_l3PlayerPosition.transform.GetChild(2).transform.rotation);
            // Sets the anger bool and also plays the anger state directly, so the son starts in
            // that state at once rather than waiting for a transition.
            lbehaviours.m_Son.GetComponent<Animator>().SetBool("anger", true);
            lbehaviours.m_Son.GetComponent<Animator>().Play("anger");
            lbehaviours.m_Baby.transform.SetPositionAndRotation(m_l3PlayerPosition.transform.GetChild(3).transform.position, m_l3PlayerPosition.transform.GetChild(3).transform.rotation);
            action.SitDown(lbehaviours.m_Baby, 2);
            lbehaviours.m_Baby.GetComponent<AudioSource>().clip = crySound;
            lbehaviours.m_Baby.GetComponent<AudioSource>().enabled = true;
            CharacterUtil.ArrowToLook(m_Player, lbehaviours.m_Baby.transform, true);
            lbehaviours.m_City.SetActive(false);
            // Both arrays must hold at least two entries, because indices 0 and 1 are switched on
            // directly.
            lbehaviours.m_BabyParticles [0].SetActive(true);
            lbehaviours.m_BabyParticles[1].SetActive(true);
            lbehaviours.m_TwinParticles[0].SetActive(true);
            lbehaviours.m_TwinParticles[1].SetActive(true);
            LevelUtility.setInstructions("Change twin's diaper! Thomas is very upset due to diaper's smell!", true);
            LevelUtility.setCurrentLevelSpecifitcs(m_l3Specifics, true);
            StartTime();
            lbehaviours.m_Mother.SetActive(false);
            moviemaker.SetUpNewPlayer();
        }
        /// <summary>
        /// Every family member except the mother starts asleep, and the arrow points at child 1 of
        /// the level four specifics instead of at a character.
        /// </summary>
        public void LevelFour()
        {
            LevelState.makeArrowNeeded();
            //first make necessary adjustments
            m_GameManager.GetComponent<PlayerSwitching>().getPlayer(0);
            m_Player.SetActive(true);
            //now set positions
            m_Player.transform.position = m_l4PlayerPosition.transform.position;
            m_Player.transform.SetPositionAndRotation(m_l4PlayerPosition.transform.GetChild(0).transform.position, m_l4PlayerPosition.transform.GetChild(0).transform.rotation);
            lbehaviours.m_Twin.transform.SetPositionAndRotation(m_l4PlayerPosition.transform.GetChild(1).transform.position, m_l4PlayerPosition.transform.GetChild(1).transform.rotation);
            action.Sleep(lbehaviours.m_Twin, 0);
            lbehaviours.m_Mother.SetActive(false);
            lbehaviours.m_Son.transform.SetPositionAndRotation(m_l4PlayerPosition.transform.GetChild(2).transform.position, m_l4PlayerPosition.transform.GetChild(2).transform.rotation);
            action.Sleep(lbehaviours.m_Son, 0);
            lbehaviours.m_Baby.transform.SetPositionAndRotation(m_l4PlayerPosition.transform.GetChild(3).transform.position, m_l4PlayerPosition.transform.GetChild(3).transform.rotation);
            action.Sleep(lbehaviours.m_Baby, 0);
            CharacterUtil.ArrowToLook(m_Player, LevelUtility.levelSpecificChild(4, 1).transform, true);
            lbehaviours.m_City.SetActive(false);
            LevelUtility.setInstructions("Time to Wake Up Thomas for School, Wake Him Up and prepare breakfast for him!", true);
            LevelUtility.setCurrentLevelSpecifitcs(m_l4Specifics, true);
            StartTime();
             moviemaker.SetUpNewPlayer();
        }
        /// <summary>
        /// Like level four, but the son is placed without a sleep pose, and the arrow aims at child
        /// 1 of the level five specifics.
        /// </summary>
        public void LevelFive()
        {
            LevelState.makeArrowNeeded();
            //first make necessary adjustments
            m_GameManager.GetComponent<PlayerSwitching>().getPlayer(0);
            m_Player.SetActive(true);
            //now set positions
            m_Player.transform.position = m_l5PlayerPosition.transform.position;
            m_Player.transform.SetPositionAndRotation(m_l5PlayerPosition.transform.GetChild(0).transform.position, m_l5PlayerPosition.transform.GetChild(0).transform.rotation);
            lbehaviours.m_Twin.transform.SetPositionAndRotation(m_l5PlayerPosition.transform.GetChild(1).transform.position, m_l5PlayerPosition.transform.GetChild(1).transform.rotation);
            action.Sleep(lbehaviours.m_Twin, 0);
            lbehaviours.m_Mother.SetActive(false);
            lbehaviours.m_Son.transform.SetPositionAndRotation(m_l5PlayerPosition.transform.GetChild(2).transform.position, m_l5PlayerPosition.transform.GetChild(2).transform.rotation);
            lbehaviours.m_Baby.transform.SetPositionAndRotation(m_l5PlayerPosition.transform.GetChild(3).transform.position, m_l5PlayerPosition.transform.GetChild(3).transform.rotation);
            action.Sleep(lbehaviours.m_Baby, 0);
            CharacterUtil.ArrowToLook(m_Player, LevelUtility.levelSpecificChild(5,1).transform, true);
            lbehaviours.m_City.SetActive(false);
            LevelUtility.setInstructions("Thomas's School Bus has arrived, give him bag and send him to school!", true);
            LevelUtility.setCurrentLevelSpecifitcs(m_l5Specifics, true);
            StartTime();
            moviemaker.SetUpNewPlayer();
        }
        /// <summary>
        /// The son is placed and then deactivated, so he is not in this level. The baby's pick-up
        /// point is switched on with child 1 of the level six specifics as its next state.
        /// </summary>
        public void LevelSix()
        {
            LevelState.makeArrowNeeded();
            //first make necessary adjustments
            m_GameManager.GetComponent<PlayerSwitching>().getPlayer(0);
            m_Player.SetActive(true);
            //now set positions
            m_Player.transform.position = m_l6PlayerPosition.transform.position;
            m_Player.transform.SetPositionAndRotation(m_l6PlayerPosition.transform.GetChild(0).transform.position, m_l6PlayerPosition.transform.GetChild(0).transform.rotation);
            lbehaviours.m_Twin.transform.SetPositionAndRotation(m_l6PlayerPosition.transform.GetChild(1).transform.position, m_l6PlayerPosition.transform.GetChild(1).transform.rotation);
            action.Sleep(lbehaviours.m_Twin, 0);
            lbehaviours.m_Mother.SetActive(false);
            lbehaviours.m_Son.transform.SetPositionAndRotation(m_l6PlayerPosition.transform.GetChild(2).transform.position, m_l6PlayerPosition.transform.GetChild(2).transform.rotation);
            lbehaviours.m_Son.SetActive(false);
            lbehaviours.m_Baby.transform.SetPositionAndRotation(m_l6PlayerPosition.transform.GetChild(3).transform.position, m_l6PlayerPosition.transform.GetChild(3).transform.rotation);
            lbehaviours.m_Baby.GetComponent<AudioSource>().enabled = true;
            CharacterUtil.ArrowToLook(m_Player, lbehaviours.m_Baby.transform, true);
            lbehaviours.m_Baby.transform.GetChild(6).gameObject.SetActive(true);
            // The next state is assigned after the pick-up object has been activated, in the
            // reverse order of levels one and two.
            lbehaviours.m_Baby.transform.GetChild(6).gameObject.GetComponent<PickItem>().nextState = LevelUtility.levelSpecificChild(6, 1).gameObject;
            lbehaviours.m_Baby.transform.GetChild(6).gameObject.GetComponent<MapMarker>().isActive = true;
            lbehaviours.m_City.SetActive(false);
            LevelUtility.setInstructions("Harry has awaken. Bring him to launch and feed him!", true);
            LevelUtility.setCurrentLevelSpecifitcs(m_l6Specifics, true);
            StartTime();
            moviemaker.SetUpNewPlayer();
        }
        //mobile police

        public void LevelSeven()
        {
            LevelState.makeArrowNeeded();
            //first make necessary adjustments
            m_GameManager.GetComponent<PlayerSwitching>().getPlayer(0);
            m_Player.SetActive(true);
            //now set positions
            m_Player.transform.position = m_l7PlayerPosition.transform.position;
            m_Player.transform.SetPositionAndRotation(m_l7PlayerPosition.transform.GetChild(0).transform.position, m_l7PlayerPosition.transform.GetChild(0).transform.rotation);
            lbehaviours.m_Mother.transform.SetPositionAndRotation(m_l7PlayerPosition.transform.GetChild(1).transform.position, m_l7PlayerPosition.transform.GetChild(1).transform.rotation);
            lbehaviours.m_Mother.SetActive(false);
            lbehaviours.m_Son.transform.SetPositionAndRotation(m_l7PlayerPosition.transform.GetChild(2).transform.position, m_l7PlayerPosition.transform.GetChild(2).transform.rotation);
            lbehaviours.m_Son.SetActive(false);
            lbehaviours.m_Baby.transform.SetPositionAndRotation(m_l7PlayerPosition.transform.GetChild(3).transform.position, m_l7PlayerPosition.transform.GetChild(3).transform.rotation);
            lbehaviours.m_Baby.GetComponent<Virtual.AI.HumanAIMovement>().PetrollingSetUp();
            // Run is called on the twin before PetrollingSetUp, unlike the other patrol setups.
            lbehaviours.m_Twin.GetComponent<Virtual.AI.HumanAIMovement>().Run();
            lbehaviours.m_Twin.GetComponent<Virtual.AI.HumanAIMovement>().PetrollingSetUp();
            CharacterUtil.ArrowToLook(m_Player,LevelUtility.levelSpecificChild(7, 3).transform, true);
            // Input and the player camera are switched off while child 1 of the level seven
            // specifics is shown; the AddDelay call below is handed five seconds.
            m_Joystick.GetComponent<EasyJoystick>().enable = false;
            LevelUtility.levelSpecificChild(7, 1).SetActive(true);
            m_PlayerCamera.SetActive(false);
            lbehaviours.AddDelay(5f);
            LevelUtility.setInstructions("Someone is trying to break into house, find mobile in the house and Call Police!", true);
            LevelUtility.setCurrentLevelSpecifitcs(m_l7Specifics, true);
            StartTime();
            moviemaker.SetUpNewPlayer();
        }

        /// <summary>
        /// The mother is placed and hidden, the baby and the twin patrol with their audio on, and
        /// the arrow points at child 1 of the level eight specifics.
        /// </summary>
        public void LevelEight()
        {
            LevelState.makeArrowNeeded();
            //first make necessary adjustments
            m_GameManager.GetComponent<PlayerSwitching>().getPlayer(0);
            m_Player.SetActive(true);
            //now set positions
            m_Player.transform.position = m_l8PlayerPosition.transform.position;
            m_Player.transform.SetPositionAndRotation(m_l8PlayerPosition.transform.GetChild(0).transform.position, m_l8PlayerPosition.transform.GetChild(0).transform.rotation);
            lbehaviours.m_Mother.transform.SetPositionAndRotation(m_l8PlayerPosition.transform.GetChild(1).transform.position, m_l8PlayerPosition.transform.GetChild(1).transform.rotation);
            lbehaviours.m_Mother.SetActive(false);
            lbehaviours.m_Son.transform.SetPositionAndRotation(m_l8PlayerPosition.transform.GetChild(2).transform.position, m_l8PlayerPosition.transform.GetChild(2).transform.rotation);
            lbehaviours.m_Baby.transform.SetPositionAndRotation(m_l8PlayerPosition.transform.GetChild(3).transform.position, m_l8PlayerPosition.transform.GetChild(3).transform.rotation);
            lbehaviours.m_Baby.GetComponent<Virtual.AI.HumanAIMovement>().PetrollingSetUp();
            lbehaviours.m_Baby.GetComponent<AudioSource>().enabled = true;
            lbehaviours.m_Baby.GetComponent<Virtual.AI.HumanAIMovement>().PetrollingSetUp();
            lbehaviours.m_Twin.GetComponent<Virtual.AI.HumanAIMovement>().PetrollingSetUp();
            lbehaviours.m_Twin.GetComponent<AudioSource>().enabled = true;
            lbehaviours.m_Twin.GetComponent<Virtual.AI.HumanAIMovement>().PetrollingSetUp();
            CharacterUtil.ArrowToLook(m_Player,LevelUtility.levelSpecificChild(8, 1).transform, true);
            lbehaviours.m_City.SetActive(false);
            LevelUtility.setInstructions("Thomas has arrived from school, Take his bag and place it in his room", true);
            LevelUtility.setCurrentLevelSpecifitcs(m_l8Specifics, true);
            StartTime();
            moviemaker.SetUpNewPlayer();
        }
        /// <summary>
        /// The mother is hidden before she is moved; the son sits, while the baby and the twin
        /// patrol with audio on, and the twin is also set running.
        /// </summary>
        public void LevelNine()
        {
            LevelState.makeArrowNeeded();
            //first make necessary adjustments
            m_GameManager.GetComponent<PlayerSwitching>().getPlayer(0);
            m_Player.SetActive(true);
            //now set positions
            m_Player.transform.position = m_l9PlayerPosition.transform.position;
            m_Player.transform.SetPositionAndRotation(m_l9PlayerPosition.transform.GetChild(0).transform.position, m_l9PlayerPosition.transform.GetChild(0).transform.rotation);
            lbehaviours.m_Mother.SetActive(false);
            lbehaviours.m_Mother.transform.SetPositionAndRotation(m_l9PlayerPosition.transform.GetChild(1).transform.position, m_l9PlayerPosition.transform.GetChild(1).transform.rotation);
            lbehaviours.m_Son.transform.SetPositionAndRotation(m_l9PlayerPosition.transform.GetChild(2).transform.position, m_l9PlayerPosition.transform.GetChild(2).transform.rotation);
            action.SitDown(lbehaviours.m_Son, 2);
            lbehaviours.m_Baby.transform.SetPositionAndRotation(m_l9PlayerPosition.transform.GetChild(3).transform.position, m_l9PlayerPosition.transform.GetChild(3).transform.rotation);
            lbehaviours.m_Baby.GetComponent<AudioSource>().enabled = true;
            lbehaviours.m_Baby.GetComponent<Virtual.AI.HumanAIMovement>().PetrollingSetUp();
            lbehaviours.m_Twin.GetComponent<Virtual.AI.HumanAIMovement>().PetrollingSetUp();
            lbehaviours.m_Twin.GetComponent<AudioSource>().enabled = true;
            lbehaviours.m_Twin.GetComponent<Virtual.AI.HumanAIMovement>().Run();
            CharacterUtil.ArrowToLook(m_Player, LevelUtility.levelSpecificChild(9, 1).transform, true);
            lbehaviours.m_City.SetActive(false);
            LevelUtility.setInstructions("Thomas cannot find his tab, look around and find it!", true);
            LevelUtility.setCurrentLevelSpecifitcs(m_l9Specifics, true);
            StartTime();
            moviemaker.SetUpNewPlayer();
        }
        /// <summary>
        /// The mother stays active and walks to child 1 of the level ten specifics, and both the
        /// arrow and the player's facing are aimed at her.
        /// </summary>
        public void LevelTen()
        {
            LevelState.makeArrowNeeded();
            //first make necessary adjustments
            m_GameManager.GetComponent<PlayerSwitching>().getPlayer(0);
            m_Player.SetActive(true);
            //now set positions
            m_Player.transform.position = m_l10PlayerPosition.transform.position;
            m_Player.transform.SetPositionAndRotation(m_l10PlayerPosition.transform.GetChild(0).transform.position, m_l10PlayerPosition.transform.GetChild(0).transform.rotation);
            lbehaviours.m_Mother.transform.SetPositionAndRotation(m_l10PlayerPosition.transform.GetChild(1).transform.position, m_l10PlayerPosition.transform.GetChild(1).transform.rotation);
            lbehaviours.m_Mother.GetComponent<Virtual.AI.HumanAIMovement>().setDestination(LevelUtility.levelSpecificChild(10, 1).transform);
            lbehaviours.m_Son.transform.SetPositionAndRotation(m_l10PlayerPosition.transform.GetChild(2).transform.position, m_l10PlayerPosition.transform.GetChild(2).transform.rotation);
            action.SitDown(lbehaviours.m_Son, 2);
            lbehaviours.m_Baby.transform.SetPositionAndRotation(m_l10PlayerPosition.transform.GetChild(3).transform.position, m_l10PlayerPosition.transform.GetChild(3).transform.rotation);
            lbehaviours.m_Baby.GetComponent<AudioSource>().enabled = true;
            lbehaviours.m_BabyParticles[0].SetActive(true);
            lbehaviours.m_BabyParticles[1].SetActive(true);
            CharacterUtil.ArrowToLook(m_Player, lbehaviours.m_Mother.transform, true);
            lbehaviours.m_Baby.GetComponent<AudioSource>().enabled = true;
            lbehaviours.m_Baby.GetComponent<Virtual.AI.HumanAIMovement>().PetrollingSetUp();
            // LookAt turns the player toward the mother's position at this moment and replaces the
            // rotation taken from child 0.
            m_Player.transform.LookAt(lbehaviours.m_Mother.transform);
            lbehaviours.m_City.SetActive(false);
            LevelUtility.setInstructions("Wait for baby sitter, give instruction to her and then leave for job!", true);
            LevelUtility.setCurrentLevelSpecifitcs(m_l10Specifics, true);
            StartTime();
            moviemaker.SetUpNewPlayer();
            // Joystick input is switched off after SetUpNewPlayer, so no step in this method turns
            // it back on.
            m_Joystick.GetComponent<EasyJoystick>().enable = false;
        }
        /// <summary>
        /// Reuses level one's position object and level one's specifics, and aims the arrow at
        /// child 6 of those specifics instead of at a character.
        /// </summary>
        public void LevelEleven()
        {
            LevelState.makeArrowNeeded();
            //first make necessary adjustments
            m_GameManager.GetComponent<PlayerSwitching>().getPlayer(0);
            m_Player.SetActive(true);
            //now set positions
            m_Player.transform.position = m_l1PlayerPosition.transform.position;
            m_Player.transform.SetPositionAndRotation(m_l1PlayerPosition.transform.GetChild(0).transform.position, m_l1PlayerPosition.transform.GetChild(0).transform.rotation);
            lbehaviours.m_Mother.transform.SetPositionAndRotation(m_l1PlayerPosition.transform.GetChild(1).transform.position, m_l1PlayerPosition.transform.GetChild(1).transform.rotation);
            lbehaviours.m_Son.transform.SetPositionAndRotation(m_l1PlayerPosition.transform.GetChild(2).transform.position, m_l1PlayerPosition.transform.GetChild(2).transform.rotation);
            action.SitDown(lbehaviours.m_Son, 0);
            lbehaviours.m_Baby.transform.SetPositionAndRotation(m_l1PlayerPosition.transform.GetChild(3).transform.position, m_l1PlayerPosition.transform.GetChild(3).transform.rotation);
            lbehaviours.m_Baby.GetComponent<AudioSource>().enabled = true;
            CharacterUtil.ArrowToLook(m_Player,m_l1Specifics.transform.GetChild(6).transform, true);
            LevelUtility.setInstructions("Take Taxi to Mr.Rufus home and meet with Mrs.Rufus!", true);
            LevelUtility.setCurrentLevelSpecifitcs(m_l1Specifics, true);
            StartTime();
            moviemaker.SetUpNewPlayer();
        }
        /// <summary>
        /// Hides the secondary HUD and blocks joystick input; successWait calls it when a level is
        /// won.
        /// </summary>
        private void hidePlayerUI()
        {
            m_SecondaryHud.SetActive(false);
            m_Joystick.GetComponent<EasyJoystick>().enable = false;
        }
        private void showPlayerUI()
        {
            m_SecondaryHud.SetActive(true);
            m_Joystick.GetComponent<EasyJoystick>().enable = true;
        }
        /// <summary>
        /// Reached from Update when the time runs out; it blocks input and sets the game manager's
        /// isfailed flag. It looks up GameManagerMaster again rather than using gameManagerMaster.
        /// </summary>
        private void failwindow()
        {
            m_Joystick.GetComponent<EasyJoystick>().enable = false;
            m_GameManager.GetComponent<GameManagerMaster>().isfailed = true;
        }
        /// <summary>
        /// Returns at once; the ending steps run later in the successWait coroutine on this
        /// component.
        /// </summary>
        public void Success()
        {
            StartCoroutine(successWait());
        }
        /// <summary>
        /// Only stores the given pose in m_PPosition and m_PRotation; nothing else in this class
        /// reads them.
        /// </summary>
        public void PlayerPosNRot(Vector3 Pos, Quaternion Rot)
        {
            m_PPosition = Pos;
            m_PRotation = Rot;
        }
        /// <summary>
        /// Returns CLevelSpecifics as it is, which is null until something assigns it.
        /// </summary>
        public GameObject getLevelSpecifics()
        {
            return CLevelSpecifics;
        }
        /// <summary>
        /// With timeScale at zero, scaled waits such as WaitForSeconds in successWait and
        /// TutorialWait stop advancing until the scale is restored.
        /// </summary>
        public void Tutorial()
        {
            //freeze game...dont allow player to do antyhing
            Time.timeScale = 0f;
            //also inactive Joystick
            m_Joystick.GetComponent<EasyJoystick>().enable = false;
        }
        /// <summary>
        /// Only shows the timer panel and lets Update count down; the time value itself is left
        /// unchanged.
        /// </summary>
        public void StartTime()
        {
            m_TimerPanel.SetActive(true);
            readytoGo = true;

        }
        /// <summary>
        /// Passes the dialog-closed event on to lbehaviours.
        /// </summary>
        public void DialogFinished()
        {
            lbehaviours.DialogClosed();
        }


        /// <summary>
        /// Waits 2 seconds when the Tutorial key is missing or 0 and does not wait otherwise, then
        /// resumes play for 1 and freezes for a missing key or 0; any other stored value leaves the
        /// game as it is.
        /// </summary>
        public IEnumerator TutorialWait()
        {
            float waitTime = 0;
            if (!PlayerPrefs.HasKey("Tutorial") || PlayerPrefs.GetInt("Tutorial") == 0)
                waitTime = 2;
            // A zero wait still yields, so the check below runs on a later frame.
            yield return new WaitForSeconds(waitTime);
            //check if this is first time to play game and show tutorial
            if (PlayerPrefs.HasKey("Tutorial"))
            {
                // Restores timeScale to 1 only if it was frozen at 0, so any other scale is kept.
                if (PlayerPrefs.GetInt("Tutorial") == 1)
                {

                    //unfreeze game
                    if (Time.timeScale == 0)
                        Time.timeScale = 1f;
                    //activate joystick
                    if (!m_Joystick.activeInHierarchy)
                        m_Joystick.GetComponent<EasyJoystick>().enable = true;

                    //check for level if not allow him to play
                    if (!m_l1Specifics.activeInHierarchy)
                    {
                        // This block runs only when the level one specifics are inactive. It
                        // restarts the countdown, moves the player to the level one position root,
                        // sets m_totalKill to 1, clears LevelObjectsController.mPeople and asks
                        // the game manager to show its start pop-up.
                        readytoGo = true;
                        m_Player.transform.position = m_l1PlayerPosition.transform.position;
                        m_totalKill = 1;
                        LevelObjectsController.mPeople = 0;
                        isSpawning = true;
                        m_GameManager.GetComponent<GameManagerMaster>().ShowStartPopUp();
                    }


                }
                else if (PlayerPrefs.GetInt("Tutorial") == 0)
                    Tutorial();
            }
            else
                Tutorial();




        }
        /// <summary>
        /// Yields a single two-second scaled wait and then ends.
        /// </summary>
        public IEnumerator CloseFridgeDoor()
        {
            yield return new WaitForSeconds(2f);

        }
        /// <summary>
        /// Starts two seconds after Success, ends the level, then waits three more seconds before
        /// marking it cleared, five seconds in all. Each Success call starts its own copy, so two
        /// calls play the effect and sound twice. readytoGo is cleared at once, so the countdown
        /// in Update stops and cannot fail a level that was won during the waits.
        /// </summary>
        public IEnumerator successWait()
        {
            readytoGo = false;
            yield return new WaitForSeconds(2f);
            //stop game manager
            GameManagerMaster.instance.StopAllCoroutines();
            m_Player.GetComponent<JoystickEvent>().Stop();
            islevelEnded = true;
            LevelState.ArrowNotNeeded();
            // The orbit script takes over the vehicle camera's current target before the vehicle
            // camera is disabled, so the camera keeps circling what it was following.
            m_PlayerCamera.GetComponent<RotateAroundObject>().player = m_PlayerCamera.GetComponent<VehicleCamera>().target;
            m_PlayerCamera.GetComponent<VehicleCamera>().enabled = false;
            m_PlayerCamera.GetComponent<RotateAroundObject>().enabled = true;

            hidePlayerUI();
            //also inactive Joystick
            m_Joystick.GetComponent<EasyJoystick>().enable = false;
            if (SuccessParticles != null)
                Instantiate(SuccessParticles, m_Player.transform.position - new Vector3(0, 0, 0.3f), Quaternion.identity);
            // Lowers the game manager's audio to 0.2 so that the full-volume success clip stands
            // out.
            m_GameManager.GetComponent<AudioSource>().volume = .2f;
            GetComponent<AudioSource>().PlayOneShot(SuccessAudio, 1f);
            yield return new WaitForSeconds(3f);
            // Runs after the second wait, so the level is marked cleared five seconds after
            // Success was called unless the game is frozen in between.
            LevelState.MakelevelCleared();
        }
    }
}
