// Stand-in for the Unity engine (the host program, not rebuilt here): the built-in components and
// services that the game calls, plain and in memory: no rendering, physics, sound output or
// animation playback.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Plays nothing aloud: it keeps the clip that played last and is playing while it lasts.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public AudioClip lastPlayed;
        float m_End;

        public bool isPlaying => Time.time < m_End;

        public void Play()
        {
            PlayOneShot(clip, volume);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastPlayed = clip;
            m_End = Time.time + clip.length;
        }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;

        internal AnimatorStateInfo(string name)
        {
            m_Name = name;
        }

        /// <summary>
        /// No clips are loaded, so every state is empty.
        /// </summary>
        public float length => 0f;
        public bool IsName(string name) => m_Name == name;
    }

    /// <summary>
    /// Holds parameters, the state last played and IK goals; a trigger stays set, as nothing
    /// consumes it.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        readonly Dictionary<AvatarIKGoal, (Vector3 position, float weight)> m_IK = new Dictionary<AvatarIKGoal, (Vector3, float)>();
        string m_State;

        public bool applyRootMotion = true;

        public void SetBool(string name, bool value) => m_Bools[name] = value;
        public bool GetBool(string name) => m_Bools.GetValueOrDefault(name);
        public void SetInteger(string name, int value) => m_Ints[name] = value;
        public int GetInteger(string name) => m_Ints.GetValueOrDefault(name);
        public void SetTrigger(string name) => m_Bools[name] = true;
        public void Play(string stateName) => m_State = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(m_State);
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) => m_IK[goal] = (position, GetIKPositionWeight(goal));
        public void SetIKPositionWeight(AvatarIKGoal goal, float weight) => m_IK[goal] = (GetIKPosition(goal), weight);
        public Vector3 GetIKPosition(AvatarIKGoal goal) => m_IK.GetValueOrDefault(goal).position;
        public float GetIKPositionWeight(AvatarIKGoal goal) => m_IK.GetValueOrDefault(goal).weight;
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
    }

    public class Sprite : Object
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();

        public static bool HasKey(string key) => s_Ints.ContainsKey(key);
        public static int GetInt(string key) => s_Ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => s_Ints[key] = value;
        public static void DeleteAll() => s_Ints.Clear();
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }
}
