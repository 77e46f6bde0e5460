// The start: does the engine's part for the main menu. It loads the MainMenu scene, runs its first
// second, and reads commands from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private const float Frame = 1f / 60f;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Do(line));
    }

    /// <summary>Loads the menu's scene and runs its first second, in which the menu comes in.</summary>
    public static void Start()
    {
        Engine.LoadScene("MainMenu");
        Wait(1f);
    }

    /// <summary>Carries out one command; returns what it prints.</summary>
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : "";
        float number;
        switch (words.Length == 0 ? "" : words[0] + " " + words.Length)
        {
            case "":
                return "";
            case "screen 1":
                return Screen();
            case "wait 2" when Number(name, out number):
                Wait(number);
                return "";
            case "key 2" when name.Length == 1 && char.IsAsciiLetter(name[0]):
                Engine.PressKey(Enum.Parse<KeyCode>(name.ToUpperInvariant()));
                return "";
            case "click 2":
                return Reach<Button>(name, button => button.onClick.Invoke());
            case "toggle 2":
                return Reach<Toggle>(name, toggle => toggle.isOn = !toggle.isOn);
            case "slide 3" when Number(words[2], out number):
                return Reach<Slider>(name, slider => slider.value = number);
            default:
                return "can't read: " + line + "\n";
        }
    }

    private static bool Number(string word, out float number)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    }

    private static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
            Engine.RunFrame(Frame);
    }

    /// <summary>Each visible Text as "path: text", then each Button that a click would reach.</summary>
    private static string Screen()
    {
        StringBuilder seen = new StringBuilder();
        foreach (Text text in All<Text>())
        {
            if (text.text.Length > 0 && Seen(text, false))
                seen.Append(Path(text.transform)).Append(": ").Append(text.text).Append('\n');
        }
        foreach (Button button in All<Button>())
        {
            if (Seen(button, true))
                seen.Append("button ").Append(Path(button.transform)).Append('\n');
        }
        return seen.ToString();
    }

    /// <summary>Acts on the first control named name (or whose path ends so) that a user could reach.</summary>
    private static string Reach<T>(string name, Action<T> act) where T : Selectable
    {
        bool there = false;
        foreach (T control in All<T>())
        {
            string path = Path(control.transform);
            if (path != name && !path.EndsWith("/" + name))
                continue;
            there = true;
            if (Seen(control, true))
            {
                act(control);
                return "";
            }
        }
        string kind = typeof(T).Name.ToLowerInvariant();
        return there ? "the " + kind + " " + name + " can't be reached now\n" : "there is no " + kind + " " + name + "\n";
    }

    /// <summary>
    /// Whether a user sees c (alpha above 0 in every CanvasGroup above it) or, for a click, reaches it
    /// (interactable, every CanvasGroup above it interactable and blocking raycasts, and the canvas's
    /// GraphicRaycaster on). Either way it is active and its canvas is enabled.
    /// </summary>
    private static bool Seen(Behaviour c, bool click)
    {
        if (!c.isActiveAndEnabled || click && !((Selectable)c).interactable)
            return false;
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && (click ? !group.interactable || !group.blocksRaycasts : group.alpha <= 0f))
                return false;
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null)
                return canvas.enabled && (!click || t.GetComponent<GraphicRaycaster>().enabled);
        }
        return false;
    }

    private static List<T> All<T>()
    {
        List<T> all = new List<T>();
        foreach (GameObject root in Engine.Roots)
            all.AddRange(root.transform.GetComponentsInChildren<T>(true));
        return all;
    }

    private static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
