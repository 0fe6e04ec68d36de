// Stand-in for the Unity engine's timeline module (part of the host program, not rebuilt here):
// a director plays an asset for its duration and shows nothing.
namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableAsset : Object
    {
        public double duration { get; set; }
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset;
        float m_Start = float.NegativeInfinity;

        public double duration => playableAsset == null ? 0d : playableAsset.duration;
        public PlayState state => Time.time - m_Start < duration ? PlayState.Playing : PlayState.Paused;

        public void Play()
        {
            m_Start = Time.time;
        }
    }
}
