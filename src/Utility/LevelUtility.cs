/*
 * Helpers that reach level content and UI through the LevelManager and GameManagerMaster
 * singletons, so both must exist before any helper is called. The level lookups map a level number
 * from 1 to 10 onto that level's specifics object, or onto a child or grandchild of it by sibling
 * index, and return null for any other number. ShowTalk writes text into the talk panel and runs a
 * coroutine on GameManagerMaster that shows the panel after a delay and hides it after a duration.
 * HideFromMiniMap runs a coroutine on LevelManager that turns off the marker and, a second later,
 * the whole object.
 */
using Managers;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Utility
{
    public static class LevelUtility
    {

        /// <summary>
        /// Returns the level's specifics object. For example, level 3 gives m_l3Specifics, while
        /// level 0 or 11 gives null.
        /// </summary>
        public static GameObject levelSpecific(int level)
        {
            if (level == 1)
                return LevelManager.instance.m_l1Specifics;
            if (level == 2)
                return LevelManager.instance.m_l2Specifics;
            if (level == 3)
                return LevelManager.instance.m_l3Specifics;
            if (level == 4)
                return LevelManager.instance.m_l4Specifics;
            if (level == 5)
                return LevelManager.instance.m_l5Specifics;
            if (level == 6)
                return LevelManager.instance.m_l6Specifics;
            if (level == 7)
                return LevelManager.instance.m_l7Specifics;
            if (level == 8)
                return LevelManager.instance.m_l8Specifics;
            if (level == 9)
                return LevelManager.instance.m_l9Specifics;
            if (level == 10)
                return LevelManager.instance.m_l10Specifics;
            return null;
        }

        /// <summary>
        /// Uses the same mapping, then takes the child at index child of that object's transform.
        /// An index outside 0 to childCount-1 makes GetChild throw, but an unknown level still
        /// returns null.
        /// </summary>
        public static GameObject levelSpecificChild(int level,int child)
        {
            if (level == 1)
                return LevelManager.instance.m_l1Specifics.transform.GetChild(child).gameObject;
            if (level == 2)
                return LevelManager.instance.m_l2Specifics.transform.GetChild(child).gameObject;
            if (level == 3)
                return LevelManager.instance.m_l3Specifics.transform.GetChild(child).gameObject;
            if (level == 4)
                return LevelManager.instance.m_l4Specifics.transform.GetChild(child).gameObject;
            if (level == 5)
                return LevelManager.instance.m_l5Specifics.transform.GetChild(child).gameObject;
            if (level == 6)
                return LevelManager.instance.m_l6Specifics.transform.GetChild(child).gameObject;
            if (level == 7)
                return LevelManager.instance.m_l7Specifics.transform.GetChild(child).gameObject;
            if (level == 8)
                return LevelManager.instance.m_l8Specifics.transform.GetChild(child).gameObject;
            if (level == 9)
                return LevelManager.instance.m_l9Specifics.transform.GetChild(child).gameObject;
            if (level == 10)
                return LevelManager.instance.m_l10Specifics.transform.GetChild(child).gameObject;
            return null;
        }

        /// <summary>
        /// Goes one step deeper. For level 2, child 1 and childOfchild 0, it returns the first
        /// child of the second child of m_l2Specifics. Bad indices throw just as in
        /// levelSpecificChild.
        /// </summary>
        public static GameObject levelSpecificChildOfaChild(int level,int child,int childOfchild)
        {
            if (level == 1)
                return LevelManager.instance.m_l1Specifics.transform.GetChild(child).gameObject.transform.GetChild(childOfchild).gameObject;
            if (level==2)
                return LevelManager.instance.m_l2Specifics.transform.GetChild(child).gameObject.transform.GetChild(childOfchild).gameObject;
            if (level==3)
                return LevelManager.instance.m_l3Specifics.transform.GetChild(child).gameObject.transform.GetChild(childOfchild).gameObject;
            if (level==4)
                return LevelManager.instance.m_l4Specifics.transform.GetChild(child).gameObject.transform.GetChild(childOfchild).gameObject;
            if (level==5)
                return LevelManager.instance.m_l5Specifics.transform.GetChild(child).gameObject.transform.GetChild(childOfchild).gameObject;
            if (level == 6)
                return LevelManager.instance.m_l6Specifics.transform.GetChild(child).gameObject.transform.GetChild(childOfchild).gameObject;
            if (level == 7)
                return LevelManager.instance.m_l7Specifics.transform.GetChild(child).gameObject.transform.GetChild(childOfchild).gameObject;
            if (level == 8)
                return LevelManager.instance.m_l8Specifics.transform.GetChild(child).gameObject.transform.GetChild(childOfchild).gameObject;
            if (level == 9)
                return LevelManager.instance.m_l9Specifics.transform.GetChild(child).gameObject.transform.GetChild(childOfchild).gameObject;
            if (level == 10)
                return LevelManager.instance.m_l10Specifics.transform.GetChild(child).gameObject.transform.GetChild(childOfchild).gameObject;
            return null;
        }

        /// <summary>
        /// Always passes the text to GameManagerMaster's instructions. When startInstruction is
        /// true, it also sets the same text as the start info.
        /// </summary>
        public static void setInstructions(string instruct,bool startInstruction=false)
        {
            GameManagerMaster.instance.setInstructions(instruct);
            if (startInstruction)
            {
                GameManagerMaster.instance.setStartInfo(instruct);
            }
        }

        /// <summary>
        /// Records the object as the current level specifics even when makeActive is false. The
        /// object is only activated on request and is never deactivated here.
        /// </summary>
        public static void setCurrentLevelSpecifitcs(GameObject LevelSpecifics,bool makeActive)
        {
            LevelManager.instance.CLevelSpecifics = LevelSpecifics;
            if (makeActive)
            {
                LevelSpecifics.SetActive(true);
            }
        }

        /// <summary>
        /// Holds the running talk coroutine so the next ShowTalk call can stop it. It is not
        /// cleared when the coroutine finishes.
        /// </summary>
        static Coroutine talkRoutine;

        /// <summary>
        /// Sets the text and activates the panel's first child at once, but the panel itself only
        /// appears after startdelay seconds and is hidden after a further maxduration seconds. Any
        /// exception, such as a missing panel, child or Text component, is logged instead of
        /// thrown.
        /// </summary>
        public static void ShowTalk(float startdelay,string text,float maxduration)
        {
            try
            {
                GameObject talk = GameManagerMaster.instance.m_TalkPanel;
                talk.transform.GetChild(0).transform.GetComponent<Text>().text = text;
                // HideTalk turns this child off, so each new talk has to switch it back on.
                if (!talk.transform.GetChild(0).gameObject.activeInHierarchy)
                {
                    talk.transform.GetChild(0).gameObject.SetActive(true);
                }
                // Each call stops the earlier talk's coroutine, so it cannot show or hide the
                // panel during this one's delay and duration.
                if (talkRoutine != null)
                    GameManagerMaster.instance.StopCoroutine(talkRoutine);
                talkRoutine = GameManagerMaster.instance.StartCoroutine(Instructions(talk, startdelay, maxduration));
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        /// <summary>
        /// Sets the marker active when the item has a MapMarker; otherwise it only logs an error.
        /// The item itself is not activated here.
        /// </summary>
        public static void ShowOnMiniMap(GameObject item)
        {
            if (item.GetComponent<MapMarker>() != null)
            {
                item.GetComponent<MapMarker>().isActive = true;
            }
            else{
                Debug.LogError("No Map Marker Script on " + item.name);
            }
        }

        /// <summary>
        /// The hide is deferred to a coroutine run on LevelManager, which only completes if
        /// LevelManager's object stays active for the following second.
        /// </summary>
        public static void HideFromMiniMap(GameObject item)
        {
            if (item.GetComponent<MapMarker>() != null)
            {
                LevelManager.instance.StartCoroutine(MiniMapInvisiable(item));
            }
            else
            {
                Debug.LogError("No Map Marker Script on " + item.name);
            }
        }

        /// <summary>
        /// Turns off both the text child and the panel. Instructions later restores only the panel,
        /// and ShowTalk restores the child.
        /// </summary>
        public static void HideTalk(GameObject m_TalkPanel)
        {
            m_TalkPanel.transform.GetChild(0).gameObject.SetActive(false);
            m_TalkPanel.SetActive(false);
        }

        public static void TriggerSuccess()
        {
            LevelManager.instance.Success();
        }

        /// <summary>
        /// Turns the marker off at once. After one second it clears the sprite, disables the
        /// component and deactivates the whole item, so the item leaves the scene as well as the
        /// map.
        /// </summary>
        static IEnumerator MiniMapInvisiable(GameObject item)
        {
            item.GetComponent<MapMarker>().isActive = false;
            yield return new WaitForSeconds(1f);
            item.GetComponent<MapMarker>().markerSprite = null;
            item.GetComponent<MapMarker>().enabled=false;
            item.SetActive(false);
        }

        /// <summary>
        /// Times a talk. For example, a delay of 2 and a duration of 5 show the panel 2 s after
        /// ShowTalk and hide it at 7 s. The waits use scaled time, so with Time.timeScale at 0 they
        /// never end. If this coroutine is stopped early, the panel stays in whatever state it was
        /// in.
        /// </summary>
        static IEnumerator Instructions(GameObject m_TalkPanel,float delay,float duration)
        {
            yield return new WaitForSeconds(delay);
            m_TalkPanel.SetActive(true);
            
            yield return new WaitForSeconds(duration);

            HideTalk(m_TalkPanel); 
        }

    }
}
