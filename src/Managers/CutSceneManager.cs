using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

namespace Managers
{
    public class CutSceneManager : MonoBehaviour
    {
        public PlayableDirector[] directors;
        public PlayableAsset[] timelines;

        /// <summary>
        /// Plays timelines[cutScene] on directors[director]; the level script restores its objects
        /// in AfterCutSceneLogic when the timeline's duration has passed.
        /// </summary>
        public void PlayFromTimelines(int director, int cutScene)
        {
            directors[director].playableAsset = timelines[cutScene];
            directors[director].Play();
            StartCoroutine(CutSceneEnded((float)directors[director].duration));
        }

        IEnumerator CutSceneEnded(float duration)
        {
            yield return new WaitForSeconds(duration);
            LevelManager.instance.lbehaviours.AfterCutSceneLogic();
        }
    }
}
