using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// The playback of one clip. Nothing is heard: it plays from Play for the clip's length, or
    /// until Stop. It stays bound to its clip, so it can be played again after it ends.
    /// </summary>
    public class AudibleSound
    {
        readonly AudioClip clip;
        float startTime;
        bool started;

        internal AudibleSound(AudioClip clip)
        {
            this.clip = clip;
        }

        /// <summary>
        /// The clip's length in seconds; 0 for a missing clip.
        /// </summary>
        public float Length
        {
            get { return clip == null ? 0 : clip.length; }
        }

        public bool isPlaying
        {
            get { return started && Time.time - startTime < Length; }
        }

        /// <summary>
        /// Starts the clip from the beginning.
        /// </summary>
        public void Play()
        {
            started = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            started = false;
        }
    }
}
