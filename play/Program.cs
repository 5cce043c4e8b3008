/*
 * Runs one scene from the command line and plays commands read from standard input. RegisterScenes
 * maps scene names to their builders, Start resets the host with the seed and loads the chosen
 * scene, and Main steps one frame and then hands each input line to Run. Run turns each command
 * into Host input and frame calls. Named, Roots, Tree and Path find objects in the live hierarchy,
 * and List prints the active ones that have an enabled 2D collider or an ObjectSequence. When
 * input ends, Main prints the game's outcome and Host's exception count.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: does what Unity does when it loads a scene, runs the frame loop and plays typed commands.
/// </summary>
public static class Program
{
    // Every class in play/Scenes named <Scene>Scene with a static Build() is the builder of that scene.
    public static void RegisterScenes()
    {
        // A type qualifies when its name ends in "Scene" and it has a public method named Build.
        foreach (Type type in typeof(Program).Assembly.GetTypes().Where(t => t.Name.EndsWith("Scene") && t.GetMethod("Build") != null))
        {
            MethodInfo build = type.GetMethod("Build");
            // The key drops the "Scene" suffix, so BoyRunnScene is registered as "BoyRunn". Build
            // is invoked with a null target, so it must be static.
            Host.Scenes[type.Name.Substring(0, type.Name.Length - "Scene".Length)] = () => (MonoBehaviour)build.Invoke(null, null);
        }
    }

    public static MonoBehaviour Start(string scene, int seed)
    {
        RegisterScenes();
        // The desktop's folder opener is the stand-in copied next to the program (stubs/xdg-open).
        string desktop = AppContext.BaseDirectory + "desktop" + System.IO.Path.PathSeparator;
        string path = Environment.GetEnvironmentVariable("PATH") ?? "";
        // The check stops repeated Start calls from prepending the folder again.
        if (!path.StartsWith(desktop))
            Environment.SetEnvironmentVariable("PATH", desktop + path);
        // The host is reset with the seed before the scene is built.
        Host.Reset(seed);
        return Host.Load(scene);
    }

    public static int Main(string[] args)
    {
        RegisterScenes();
        // The quiz opens from the Interface menu, behind the purchase check: it is not a start of its own.
        string[] starts = Host.Scenes.Keys.Where(k => k != "UselessTest").OrderBy(k => k).ToArray();
        // With no arguments the usage text is printed and Main returns 0. An unknown scene name
        // adds an error line and Main returns 1.
        if (args.Length == 0 || !starts.Contains(args[0]))
        {
            Console.WriteLine((args.Length == 0 ? "" : "error: no scene " + args[0] + "\n") + "usage: play <Scene> [--seed N]\nscenes: " + string.Join(" ", starts));
            return args.Length == 0 ? 0 : 1;
        }
        // The seed is read only when the second argument is exactly "--seed" and a third follows.
        // "play BoyRunn --seed 7" gives 7, and "play BoyRunn" gives 0.
        int seed = args.Length > 2 && args[1] == "--seed" ? int.Parse(args[2]) : 0;
        MonoBehaviour start = Start(args[0], seed);
        Host.Step(Host.FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Everything after the first '#' is a comment, and lines left blank are skipped.
            line = line.Split('#')[0].Trim();
            if (line.Length > 0)
                Run(line);
        }
        MainGameScript game = start as MainGameScript ?? UnityEngine.Object.FindObjectOfType<MainGameScript>();
        // A null dieResult prints "none", 0 prints "loss" and any other value prints "win".
        int? result = game == null ? null : game.dieResult;
        // A game may end in a later level's own MainGameScript (the jellyfish's Level2Script).
        result ??= Roots().SelectMany(Tree).SelectMany(g => g.GetComponents<MainGameScript>()).Select(g => g.dieResult).FirstOrDefault(r => r != null);
        Console.WriteLine("result: " + (result == null ? "none" : result == 0 ? "loss" : "win"));
        Console.WriteLine("exceptions: " + Host.Exceptions);
        return 0;
    }

    private static void Run(string line)
    {
        // A null separator splits on whitespace. Because the line is non-empty after trimming,
        // words[0] always exists.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "click":
                    Host.Click(Named(words[1]));
                    return;
                case "type":
                    // The words after the object name are rejoined with single spaces, so runs of
                    // spaces collapse.
                    Named(words[1]).GetComponent<InputField>().text = string.Join(" ", words.Skip(2));
                    return;
                case "mouse":
                    Host.MouseTo(new Vector3(Number(words[1]), Number(words[2]), 0));
                    return;
                case "down":
                case "up":
                    int button = words.Length > 1 ? int.Parse(words[1]) : 0;
                    if (words[0] == "down")
                        Host.MouseDown(button);
                    else
                        Host.MouseUp(button);
                    // One frame is stepped after the button change so the game sees it.
                    Host.Step(Host.FrameTime);
                    return;
                case "key":
                    // "Jump" goes through the virtual button, and any other word must be a KeyCode
                    // name. The key is held for the given seconds (one frame by default), then
                    // released, and one more frame runs. For example, "key Space 0.5".
                    bool jump = words[1] == "Jump";
                    KeyCode key = jump ? default : Enum.Parse<KeyCode>(words[1]);
                    if (jump) Host.PressButton("Jump"); else Host.Press(key);
                    Host.Step(words.Length > 2 ? Number(words[2]) : Host.FrameTime);
                    if (jump) Host.ReleaseButton("Jump"); else Host.Release(key);
                    Host.Step(Host.FrameTime);
                    return;
                case "wait":
                    Host.Step(Number(words[1]));
                    return;
                case "list":
                    List();
                    return;
            }
            Console.WriteLine("error: unknown command: " + line);
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
        {
            // A missing argument, a bad number or key, an unknown object, or a missing component
            // is reported here, and the remaining commands still run.
            Console.WriteLine("error: " + (e is NullReferenceException ? "not found" : e.Message) + ": " + line);
        }
    }

    private static float Number(string text)
    {
        // The invariant culture makes "0.5" parse the same in every locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // The live object of that name, or the one at that path (A/B/C); active ones first.
    private static GameObject Named(string name)
    {
        string[] path = name.Split('/');
        // The object's own name must equal the last segment, and its full path must end with the
        // given text, so "Menu/Play" finds "Canvas/Menu/Play". Inactive matches are kept only as a
        // fallback.
        GameObject found = Roots().SelectMany(Tree).Where(go => go.name == path[^1] && Path(go).EndsWith(name))
            .OrderBy(go => go.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (found == null)
            throw new ArgumentException("no object " + name);
        return found;
    }

    private static GameObject[] Roots()
    {
        return Host.objects.Where(o => o.Live && o.transform.parent == null).ToArray();
    }

    private static System.Collections.Generic.IEnumerable<GameObject> Tree(GameObject go)
    {
        // The tree is walked depth-first, with each object yielded before its children.
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (GameObject child in Tree(go.transform.GetChild(i).gameObject))
                yield return child;
    }

    private static string Path(GameObject go)
    {
        return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }

    // The name of the sprite an object shows (a game may swap it), else the object's name.
    private static string Picture(GameObject go)
    {
        Sprite sprite = go.GetComponent<SpriteRenderer>().sprite;
        // An empty sprite name falls back to the object's name.
        return sprite != null && sprite.name != "" ? sprite.name : go.name;
    }

    private static void List()
    {
        foreach (GameObject go in Roots().SelectMany(Tree).Where(g => g.activeInHierarchy))
        {
            Collider2D collider = go.GetComponent<Collider2D>();
            ObjectSequence sequence = go.GetComponent<ObjectSequence>();
            // Only active objects with an enabled collider, or with an ObjectSequence, are listed.
            if ((collider == null || !collider.enabled) && sequence == null)
                continue;
            // What the object shows: an ObjectSequence's frame, else the pictures on it that are not see-through.
            string shows = sequence != null ? sequence.CurrentChild?.name
                : string.Join(" ", Tree(go).Skip(1).Where(g => g.activeInHierarchy && g.transform.childCount == 0 && g.GetComponent<SpriteRenderer>() != null && g.GetComponent<SpriteRenderer>().color.a > 0).Select(g => Picture(g)));
            Vector3 p = go.transform.position;
            // "0.##" prints at most two decimals, so (-5, 1) prints as is and 1.456 prints as
            // 1.46.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##})", Path(go), p.x, p.y)
                + (string.IsNullOrEmpty(shows) ? "" : " shows " + shows));
        }
    }
}
