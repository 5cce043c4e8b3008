/*
 * Drives the menu scene. OpenQuiz sets the static MainInterface.ownsGame and opens the quiz.
 * Answer reads the questions file copied beside the test binaries and picks answers by matching
 * sprite names. Because ownsGame is static, each test that sets it clears it in finally, so later
 * tests start without the purchase.
 */
using System;
using System.IO;
using System.Linq;
using EduUtils.Common;
using EduUtils.Interface;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's quiz button, the purchase check that guards it, and the quiz.
/// </summary>
public class UselessTestTests
{
    private static string SpriteOf(GameObject go)
    {
        return go.GetComponent<SpriteRenderer>().sprite.name;
    }

    // Answers the nine questions, right where right(question number) says so; the player knows the
    // answers the questions file gives.
    private static void Answer(Func<int, bool> right)
    {
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "UselessTest", "questions.json"));
        TestQuestion[] questions = JsonUtility.FromJson<TestQuestionHolder>(json).questions;
        // The Question sprite is read afresh on each pass, as each click brings up the next
        // question.
        for (int k = 0; k < 9; k++)
        {
            // The question shown is found by its sprite name, "q" followed by nrPozaInstrebare;
            // First throws if none matches.
            TestQuestion question = questions.First(q => "q" + q.nrPozaInstrebare == SpriteOf(Player.Find("Question")));
            GameObject[] answers = Enumerable.Range(0, 3).Select(i => Player.Find("Answer" + i)).ToArray();
            // An answer whose first child's sprite is "v" plus variantaCorrecta is the correct
            // one. Comparing that with right(k) picks a correct answer when it is true and a wrong
            // one when it is false.
            Host.Click(answers.First(a => (SpriteOf(a.transform.GetChild(0).gameObject) == "v" + question.variantaCorrecta) == right(k)));
        }
    }

    // The quiz, opened from the menu by a player who owns the game.
    private static void OpenQuiz(int seed)
    {
        MainInterface.ownsGame = true;
        Program.Start("Interface", seed);
        Host.Step(0.1f);
        Host.Click(Player.Find("QuizButton"));
        Host.Step(0.1f);
    }

    [Fact]
    public void WithoutThePurchaseTheButtonIsGreyAndShowsTheBuyBox()
    {
        Program.Start("Interface", 1);
        Host.Step(0.1f);
        Color c = Player.Find("QuizButton").GetComponent<SpriteRenderer>().color;
        // Equal red, green and blue components mean the button is tinted grey.
        Assert.True(c.r == c.g && c.g == c.b);
        Host.Click(Player.Find("QuizButton"));
        Host.Step(0.1f);
        Assert.True(Player.Find("BuyBox").activeSelf);
        Assert.Null(GameObject.Find("Question"));
        Assert.Equal(0, Host.Exceptions);
    }

    [Fact]
    public void SevenRightAnswersSaveTheDiplomaAndReturnToTheMenu()
    {
        ProductConfig config = ProductConfig.getInstance();
        string folderName = config.SAVEFILE_FOLDER_NAME;
        string folder = Directory.CreateTempSubdirectory().FullName;
        // The save folder is pointed at a fresh temporary directory, with leading slashes removed
        // from its path.
        config.SAVEFILE_FOLDER_NAME = folder.TrimStart('/');
        try
        {
            OpenQuiz(1);
            Answer(k => k < 7);
            Assert.True(Player.Find("GoodPanel").activeSelf);
            Player.Find("NameField").GetComponent<UnityEngine.UI.InputField>().text = "Ana";
            Host.Click(Player.Find("OK"));
            Assert.Equal("Ana", Player.Find("DiplomaText").GetComponent<UnityEngine.UI.Text>().text);
            Host.Step(0.1f);
            // diploma1.png in the temporary folder shows the diploma was written there.
            Assert.True(File.Exists(Path.Combine(folder, "diploma1.png")));
            Player.Find("QuizButton");
            Assert.Equal(0, Host.Exceptions);
        }
        finally
        {
            MainInterface.ownsGame = false;
            // Restoring the singleton's folder name and deleting the directory leave later tests
            // unaffected.
            config.SAVEFILE_FOLDER_NAME = folderName;
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void SixRightAnswersShowTheBadPanel()
    {
        try
        {
            OpenQuiz(2);
            Answer(k => k < 6);
            Assert.True(Player.Find("BadPanel").activeSelf);
            Assert.Null(GameObject.Find("GoodPanel"));
            Host.Click(Player.Find("OK"));
            Host.Step(0.1f);
            Player.Find("QuizButton");
            Assert.Equal(0, Host.Exceptions);
        }
        finally
        {
            MainInterface.ownsGame = false;
        }
    }

    [Fact]
    public void CloseReturnsToTheMenu()
    {
        try
        {
            OpenQuiz(3);
            Host.Click(Player.Find("Close"));
            Host.Step(0.1f);
            Player.Find("QuizButton");
            Assert.Null(GameObject.Find("Question"));
            Assert.Equal(0, Host.Exceptions);
        }
        finally
        {
            MainInterface.ownsGame = false;
        }
    }
}
