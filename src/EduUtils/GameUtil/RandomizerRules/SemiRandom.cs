namespace EduUtils.GameUtil.RandomizerRules
{
    /// <summary>
    /// Draws like the default rule: no repeats until every value is drawn.
    /// </summary>
    public class SemiRandom : RandomRule
    {
    }
}
