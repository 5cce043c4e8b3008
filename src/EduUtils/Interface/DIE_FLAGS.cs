namespace EduUtils.Interface
{
    /// <summary>
    /// Results passed to MainGameScript.die.
    /// </summary>
    public static class DIE_FLAGS
    {
        public const int END_GAME = 0;
        public const int COMPLETE_LEVEL = 1;
    }
}
