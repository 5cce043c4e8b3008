/*
 * Builds the quiz scene around a QuestionParser, which gets its questions from questions.json in
 * the UselessTest folder under the app's base directory. The replay, answer and close clickables
 * are made, with the pictures as children of the clickables. Nine marks each start on their first
 * child. The result holder, with both panels, the name field, the diploma text and the OK button,
 * starts hidden.
 */
using System;
using System.IO;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quiz: the question picture (click it to hear the question again), three answer pictures,
/// nine marks for the answers given, a close button, and the result panels behind an OK button.
/// </summary>
public static class UselessTestScene
{
    public static MonoBehaviour Build()
    {
        QuestionParser quiz = SceneKit.Make("UselessTest").AddComponent<QuestionParser>();
        // ReadAllText throws if the file is missing, so the scene cannot be built without it.
        quiz.json = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "UselessTest", "questions.json")));
        quiz.replayButton = SceneKit.Clickable("Relisten", null, 0, 2);
        quiz.questionRenderer = SceneKit.Sprite("Question", quiz.replayButton.transform, 0, 2).GetComponent<SpriteRenderer>();
        quiz.answerRenderers = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            // The answers sit at x -4, 0 and 4.
            GameObject answer = SceneKit.Clickable("Answer" + i, null, -4 + i * 4, -2);
            quiz.answerRenderers[i] = SceneKit.Sprite("Picture", answer.transform, -4 + i * 4, -2).GetComponent<SpriteRenderer>();
        }
        quiz.indicators = new ObjectSequence[9];
        for (int i = 0; i < 9; i++)
        {
            // The marks run from x -4 to 4 in steps of 1.
            quiz.indicators[i] = SceneKit.Sequence("Mark" + i, null, -4 + i, 4.5f, "Empty", "Right", "Wrong");
            // Child 0 is Empty, so no answer is marked at the start.
            quiz.indicators[i].setCurrentChildIndex(0);
        }
        quiz.closeButton = SceneKit.Clickable("Close", null, 8, 4.5f);
        GameObject holder = SceneKit.Sprite("Holder");
        quiz.holder = holder.AddComponent<Image>();
        quiz.goodPanel = SceneKit.Sprite("GoodPanel", holder.transform).AddComponent<Image>();
        quiz.nameField = SceneKit.Make("NameField", quiz.goodPanel.transform, 0, 1).AddComponent<InputField>();
        quiz.diplomaText = SceneKit.Make("DiplomaText", quiz.goodPanel.transform, 0, 2).AddComponent<Text>();
        quiz.badPanel = SceneKit.Sprite("BadPanel", holder.transform).AddComponent<Image>();
        quiz.okButton = SceneKit.Make("OK", holder.transform, 0, -2).AddComponent<Button>();
        // A 512 by 362 pixel texture with a 24-bit depth buffer.
        quiz.resultTexture = new RenderTexture(512, 362, 24);
        quiz.goodPanel.gameObject.SetActive(false);
        quiz.badPanel.gameObject.SetActive(false);
        // Both panels are already hidden, so showing the holder alone shows neither panel.
        holder.SetActive(false);
        return quiz;
    }
}
