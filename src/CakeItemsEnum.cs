/// <summary>
/// Cake ingredients. Recipes list them, and each clickable ingredient's GameObject bears the same
/// name, since MakeSomeCake matches them by name.
/// </summary>
public enum CakeItemsEnum
{
    Flour,
    Egg,
    Milk,
    Sugar,
    Butter,
    Chocolate
}
