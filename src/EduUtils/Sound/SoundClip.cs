using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// A clip registered with the SoundManager; it always plays through the same AudibleSound.
    /// </summary>
    public class SoundClip
    {
        readonly AudibleSound sound;

        internal SoundClip(AudioClip clip)
        {
            sound = new AudibleSound(clip);
        }

        public AudibleSound Play()
        {
            sound.Play();
            return sound;
        }

        internal void Stop()
        {
            sound.Stop();
        }
    }
}
