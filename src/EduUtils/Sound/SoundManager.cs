using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// Registers clips and plays them; sounds of different clips overlap. The channel is a label
    /// only.
    /// </summary>
    public class SoundManager
    {
        static SoundManager instance;

        readonly List<SoundClip> clips = new List<SoundClip>();

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                instance = new SoundManager();
            }
            return instance;
        }

        /// <summary>
        /// Stops every sound and forgets the clips; the next getInstance gives a new manager.
        /// </summary>
        public static void reset()
        {
            if (instance != null)
            {
                foreach (SoundClip clip in instance.clips)
                {
                    clip.Stop();
                }
            }
            instance = null;
        }

        /// <summary>
        /// A null clip gives a silent handle.
        /// </summary>
        public SoundClip addSound(AudioClip clip, string channel)
        {
            SoundClip soundClip = new SoundClip(clip);
            clips.Add(soundClip);
            return soundClip;
        }

        public AudibleSound Play(SoundClip clip)
        {
            return clip.Play();
        }
    }
}
