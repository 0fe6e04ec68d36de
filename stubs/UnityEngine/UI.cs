// Stand-in for the Unity engine's UI module (part of the host program, not rebuilt here): texts
// and images that hold their state and draw nothing.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        float m_From = 1f, m_To = 1f, m_Start, m_Duration;
        bool m_Unscaled;

        /// <summary>
        /// Moves from where it stood to the target across the fade's time.
        /// </summary>
        public float alpha
        {
            get
            {
                float now = m_Unscaled ? Time.unscaledTime : Time.time;
                float done = m_Duration > 0f ? Math.Clamp((now - m_Start) / m_Duration, 0f, 1f) : 1f;
                return m_From + (m_To - m_From) * done;
            }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            m_From = this.alpha;
            m_To = alpha;
            m_Duration = duration;
            m_Unscaled = ignoreTimeScale;
            m_Start = ignoreTimeScale ? Time.unscaledTime : Time.time;
        }
    }
}
