// The start: does the engine's part and no more. It makes the objects that persist across scenes,
// builds each scene by name (Scenes.cs), runs frames, takes typed commands and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static readonly Dictionary<Animator, int> printedTriggers = new Dictionary<Animator, int>();

    public static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : "Menu");
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (!Run(line.Trim())) Console.WriteLine("unknown command: " + line.Trim());
            Console.WriteLine(Screen());
        }
    }

    /// <summary>Makes the objects that a first scene would keep, then loads the scene named.</summary>
    public static void Boot(string scene)
    {
        Engine.Reset();
        printedTriggers.Clear();
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Game"] = Game;
        Engine.scenes["Game1"] = Game1;
        Engine.Build(() =>
        {
            Make("AdsManager").AddComponent<AdsManager>();
            Make("EconomyManager").AddComponent<EconomyManager>();
            Make("BetweenLevels").AddComponent<BetweenLevelsScript>();
        });
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Runs one typed command; false when there is no such command or active button.</summary>
    public static bool Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && (words[0] == "hold" || words[0] == "wait") && float.TryParse(words[1], out float seconds))
        {
            Input.mouse = words[0] == "hold";
            Frames(seconds);
            Input.mouse = false;
            if (words[0] == "hold") Engine.Frame();
            return true;
        }
        Button button = Active<Button>().FirstOrDefault(b => b.name == command);
        if (button == null) return false;
        button.onClick.Invoke();
        // A second frame starts the scene that the press may have loaded.
        Engine.Frame();
        Engine.Frame();
        return true;
    }

    public static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
    }

    public static IEnumerable<T> Active<T>()
    {
        return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null);
    }

    public static string Screen()
    {
        var lines = new List<string> { "== " + Engine.sceneName + " ==" };
        Camera camera = Active<Camera>().FirstOrDefault();
        if (camera != null) lines.Add("background " + camera.backgroundColor);
        lines.AddRange(Active<Text>().Select(t => "text " + t.name + ": " + t.text));
        lines.AddRange(Active<TMPro.TextMeshPro>().Select(t => "text " + t.name + ": " + t.text));
        lines.AddRange(Active<Image>().Select(i => "image " + i.name + ": " + i.fillAmount.ToString("0.00")));
        lines.Add("buttons: " + string.Join(" | ", Active<Button>().Select(b => b.name)));
        var triggers = new List<string>();
        foreach (Animator a in Engine.objects.Select(g => g.GetComponent<Animator>()).Where(a => a != null))
        {
            printedTriggers.TryGetValue(a, out int printed);
            triggers.AddRange(a.triggers.Skip(printed).Select(t => a.name + " " + t));
            printedTriggers[a] = a.triggers.Count;
        }
        lines.Add("triggers: " + string.Join(", ", triggers));
        return string.Join(Environment.NewLine, lines);
    }
}
