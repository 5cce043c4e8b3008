/*
 * Builds the cake scene on a MakeSomeCake component: its sounds, effects and buttons, a Recipe
 * card with one sprite per entry of Recipes, a Cake holder with one cake sprite per recipe, and a
 * row of ingredient buttons. Recipe r and Cake r are made in the same loop, so their child order
 * matches. The ingredient arrays follow the order Enum.GetNames returns, so index i in
 * clickableItems, whiteNumbers and itemPrefabs is one ingredient.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A kitchen: six ingredients in a row (named as CakeItemsEnum: Flour, Egg, Milk, Sugar, Butter,
/// Chocolate), each with a count on it, a recipe card (Recipe) that shows what to put in, a bowl of
/// dough, an oven, an OK button and a Reload button.
/// </summary>
public static class MakeSomeCakeScene
{
    /// <summary>
    /// Each recipe is a list of (item, count) pairs; the first asks for 2 Flour, 1 Egg and 1 Sugar.
    /// </summary>
    private static readonly (CakeItemsEnum item, int count)[][] Recipes =
    {
        new[] { (CakeItemsEnum.Flour, 2), (CakeItemsEnum.Egg, 1), (CakeItemsEnum.Sugar, 1) },
        new[] { (CakeItemsEnum.Flour, 1), (CakeItemsEnum.Milk, 2), (CakeItemsEnum.Butter, 1) },
        new[] { (CakeItemsEnum.Egg, 2), (CakeItemsEnum.Sugar, 1), (CakeItemsEnum.Chocolate, 2) },
    };

    public static MonoBehaviour Build()
    {
        MakeSomeCake game = SceneKit.Make("MakeSomeCake").AddComponent<MakeSomeCake>();
        game.lifeHUD = SceneKit.Lives(3);
        game.goodFX = SceneKit.Clip("goodFX");
        game.badFX = SceneKit.Clip("badFX");
        game.clickFX = SceneKit.Clip("clickFX");
        game.goodEffectPrefab = SceneKit.Effect("GoodEffect");
        game.cakeDoneEffectPrefab = SceneKit.Effect("CakeDoneEffect");
        game.smokeEffectPrefab = SceneKit.Effect("SmokeEffect");
        game.reloadBtn = SceneKit.Clickable("Reload", null, -6, 1);
        game.okButton = SceneKit.Clickable("OK", null, 6, 1);

        // The card slides in from receipInitialXCoord; each recipe's picture reads as its name.
        GameObject card = SceneKit.Make("Recipe", null, game.receipInitialXCoord, 3);
        GameObject cakes = SceneKit.Make("Cake", null, 0, -0.7f);
        for (int r = 0; r < Recipes.Length; r++)
        {
            // The sprite's name joins the pairs, e.g. "2 Flour, 1 Egg, 1 Sugar"; itemTypes and
            // nrOfItems come from the same pairs in the same order, so index k of both describes
            // one ingredient.
            GameObject recipe = SceneKit.Sprite(string.Join(", ", Recipes[r].Select(p => p.count + " " + p.item)), card.transform, game.receipInitialXCoord, 3);
            CakeReceipe data = recipe.AddComponent<CakeReceipe>();
            data.itemTypes = Recipes[r].Select(p => p.item).ToArray();
            data.nrOfItems = Recipes[r].Select(p => p.count).ToArray();
            SceneKit.Sprite("Cake" + r, cakes.transform, 0, -0.7f);
        }
        game.receipt = card.AddComponent<EduUtils.Visual.ObjectSequence>();
        game.cakeDone = cakes.AddComponent<EduUtils.Visual.ObjectSequence>();

        string[] items = Enum.GetNames(typeof(CakeItemsEnum));
        // The counter frames are the strings "0" to "9" in order, one digit per count.
        string[] digits = Enumerable.Range(0, 10).Select(d => d.ToString()).ToArray();
        game.clickableItems = new GameObject[items.Length];
        game.itemPrefabs = new GameObject[items.Length];
        game.whiteNumbers = new EduUtils.Visual.ObjectSequence[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            // Item i sits at -7.5 + 3i, so i = 5 lands at 7.5; its counter sits 0.8 right and 0.8
            // above it.
            float x = -7.5f + 3 * i;
            game.clickableItems[i] = SceneKit.Clickable(items[i], null, x, -3);
            game.whiteNumbers[i] = SceneKit.Sequence("Count", game.clickableItems[i].transform, x + 0.8f, -2.2f, digits);
            game.itemPrefabs[i] = Host.Prefab(SceneKit.Sprite("Flying" + items[i]));
        }

        game.cakeBowl = SceneKit.Sprite("Bowl", null, 0, 0);
        // Dough is a child of Bowl, so it moves with the bowl.
        game.cakeAluat = SceneKit.Sprite("Dough", game.cakeBowl.transform, 0, 0).transform;
        GameObject oven = SceneKit.Sprite("Oven", null, 3, 0);
        game.owenTransform = oven.transform;
        game.owenAnimator = oven.AddComponent<Animator>();
        return game;
    }
}
