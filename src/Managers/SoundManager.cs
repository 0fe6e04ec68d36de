/*
 * Plays a numbered clip on this object's AudioSource, then calls AfterSoundPlayed on the level
 * manager's LevelBehaviours once the clip's length in seconds has passed. The first Awake sets the
 * shared instance.
 */
using System.Collections;
using UnityEngine;

namespace Managers
{
    public class SoundManager : MonoBehaviour
    {
        [HideInInspector]
        public static SoundManager instance;
        public AudioClip[] clips;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(this);
            }
        }

        /// <summary>
        /// The level script continues in AfterSoundPlayed once the clip has played through.
        /// </summary>
        public void PlaySound(int clip)
        {
            AudioSource source = GetComponent<AudioSource>();
            source.clip = clips[clip];
            source.Play();
            // Every call starts its own wait, so two quick calls lead to two AfterSoundPlayed
            // calls.
            StartCoroutine(SoundPlayed(clips[clip].length));
        }

        IEnumerator SoundPlayed(float length)
        {
            yield return new WaitForSeconds(length);
            LevelManager.instance.lbehaviours.AfterSoundPlayed();
        }
    }
}
