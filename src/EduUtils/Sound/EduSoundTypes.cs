namespace EduUtils.Sound
{
    /// <summary>
    /// Channel names for SoundManager.addSound.
    /// </summary>
    public static class EduSoundTypes
    {
        public const string SFX = "SFX";
        public const string VOICE = "VOICE";
    }
}
