// Stands in for Unity's AudioClip, AudioSource and ParticleSystem. No sound or particle is made:
// an AudioSource plays (isPlaying) from Play until Stop while it is active and enabled; a
// ParticleSystem keeps its play/pause state and its time since Play (in scaled time).
namespace UnityEngine {
    public class AudioClip : Object {}

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        bool m_Playing;

        public bool isPlaying { get { return m_Playing && isActiveAndEnabled; } }

        /// As in Unity, a disabled source does not start.
        public void Play() {
            if (!isActiveAndEnabled) {
                return;
            }
            m_Playing = true;
        }

        public void Stop() {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {}
    }

    public class ParticleSystem : Component {
        public bool playOnAwake = true;
        public float duration = 1f;
        bool m_Playing;
        bool m_Paused;
        float m_Time;
        float m_StartTime;

        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        /// Seconds since Play, not counting pauses, up to duration.
        public float time {
            get {
                float t = m_Playing && !m_Paused ? Time.time - m_StartTime : m_Time;
                return Mathf.Min(t, duration);
            }
        }

        public void Play(bool withChildren = true) {
            if (!m_Playing) {
                m_Time = 0f;
            }
            m_StartTime = Time.time - m_Time;
            m_Playing = true;
            m_Paused = false;
        }

        public void Pause(bool withChildren = true) {
            if (m_Playing && !m_Paused) {
                m_Time = Time.time - m_StartTime;
                m_Paused = true;
            }
        }

        public void Stop(bool withChildren = true) {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
        }

        public void Clear(bool withChildren = true) {}
    }
}
