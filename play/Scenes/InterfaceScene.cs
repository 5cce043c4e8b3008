using EduUtils.Interface;
using UnityEngine;

/// <summary>
/// The menu: the quiz button, the buy box the purchase check shows, and props along the top that
/// come down and go up in turn.
/// </summary>
public static class InterfaceScene
{
    public static MonoBehaviour Build()
    {
        MainInterface menu = SceneKit.Make("Interface").AddComponent<MainInterface>();
        menu.buyBox = SceneKit.Clickable("BuyBox", null, 0, 1);
        menu.buyBox.SetActive(false);
        GameObject button = SceneKit.Clickable("QuizButton", null, 0, -2);
        button.GetComponent<SpriteRenderer>().color = new Color(0.2f, 0.7f, 0.3f, 1);
        button.AddComponent<UselessTestButton>();
        BuzduganMaskAnimation props = SceneKit.Make("Props", null, 0, 6).AddComponent<BuzduganMaskAnimation>();
        props.buzdugane = new GameObject[4];
        for (int i = 0; i < props.buzdugane.Length; i++)
            props.buzdugane[i] = SceneKit.Sprite("Prop" + i, props.transform, -6 + i * 4, 6);
        return menu;
    }
}
