using System.Collections;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Draws whole numbers from min to max (both included) without repeats; when all are drawn the
    /// next draw starts over. Indices 0..Count-1 for a collection. The bool flags change nothing.
    /// </summary>
    public class Randomizer
    {
        public RandomRule randomRule;

        public Randomizer(int min, int max, bool flag = true)
            : this(new RandomRule(), min, max)
        {
        }

        public Randomizer(ICollection items, bool flag = true)
            : this(new RandomRule(), 0, items.Count - 1)
        {
        }

        Randomizer(RandomRule rule, int min, int max)
        {
            randomRule = rule;
            randomRule.setRange(min, max);
        }

        public static Randomizer CreateRandomizer<TRule>(int min, int max, bool flag = true) where TRule : RandomRule, new()
        {
            return new Randomizer(new TRule(), min, max);
        }

        public static Randomizer CreateRandomizer<TRule>(ICollection items, bool flag = true) where TRule : RandomRule, new()
        {
            return new Randomizer(new TRule(), 0, items.Count - 1);
        }

        public int getRandom(bool flag = true)
        {
            return randomRule.draw();
        }
    }
}
