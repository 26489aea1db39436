using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Reads the user's commands, one a line, and plays them as touches, keys, clicks and frames.
/// </summary>
public static class Commands
{
    static readonly Vector2 ScreenCentre = new Vector2(540, 960);
    static Vector3 mouse;

    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "quit") break;
            if (words[0].Length > 0 && !Execute(words[0], words.Length > 1 ? words[1].Trim() : "", output))
            {
                output.WriteLine("error: unknown or malformed command: " + line);
            }
        }
        PlayerPrefs.Save();
    }

    static bool Execute(string command, string argument, TextWriter output)
    {
        float[] numbers = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        bool point = numbers.Length == 2 && !numbers.Any(float.IsNaN);
        switch (command)
        {
            case "click":
                Click(argument, output);
                return true;
            case "wait" when numbers.Length == 1 && !float.IsNaN(numbers[0]):
                Engine.Run(numbers[0]);
                return true;
            case "touch" when point:
            case "drag" when point:
                mouse = new Vector3(numbers[0], numbers[1], 0);
                Input.SetMouse(true, mouse);
                Engine.Frame();
                return true;
            case "release":
                Input.SetMouse(false, mouse);
                Engine.Frame();
                return true;
            case "swipe":
                return Swipe(argument);
            case "key" when argument == "escape":
                Input.PressKey(KeyCode.Escape);
                Engine.Frame();
                return true;
            case "pause":
            case "resume":
                Engine.Pause(command == "pause");
                return true;
            case "screen":
                Screen(output);
                return true;
            default:
                return false;
        }
    }

    static bool Swipe(string direction)
    {
        string[] names = { "up", "down", "left", "right" };
        Vector2[] moves = { new Vector2(0, 200), new Vector2(0, -200), new Vector2(-200, 0), new Vector2(200, 0) };
        int index = Array.IndexOf(names, direction);
        if (index < 0) return false;
        foreach (var (phase, position) in new[] { (TouchPhase.Began, ScreenCentre), (TouchPhase.Moved, ScreenCentre + moves[index]), (TouchPhase.Ended, ScreenCentre + moves[index]) })
        {
            Input.SetTouches(new Touch { fingerId = 0, phase = phase, position = position });
            Engine.Frame();
        }
        return true;
    }

    static void Click(string name, TextWriter output)
    {
        var buttons = Objects().Where(o => o.Key.GetComponent<Button>() != null && (o.Key.name == name || o.Value == name)).ToList();
        if (buttons.Count != 1)
        {
            output.WriteLine(buttons.Count == 0 ? "error: no active button " + name
                : "error: " + name + " names " + buttons.Count + " buttons: " + string.Join(", ", buttons.Select(b => b.Value)));
            return;
        }
        buttons[0].Key.GetComponent<Button>().onClick.Invoke();
        Engine.Frame();
    }

    /// <summary>
    /// Active objects of the scene by path; a name shared by siblings gets its place among them, as in Item[2].
    /// </summary>
    static List<KeyValuePair<GameObject, string>> Objects()
    {
        var all = new List<KeyValuePair<GameObject, string>>();
        Collect(SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform).ToList(), "", all);
        return all;
    }

    static void Collect(List<Transform> siblings, string prefix, List<KeyValuePair<GameObject, string>> all)
    {
        foreach (Transform t in siblings.Where(s => s.gameObject.activeSelf))
        {
            var same = siblings.Where(s => s.name == t.name).ToList();
            string path = prefix + t.name + (same.Count > 1 ? "[" + (same.IndexOf(t) + 1) + "]" : "");
            all.Add(new KeyValuePair<GameObject, string>(t.gameObject, path));
            Collect(t.Cast<Transform>().ToList(), path + "/", all);
        }
    }

    static void Screen(TextWriter output)
    {
        output.WriteLine("== scene " + SceneManager.GetActiveScene().name + " ==");
        foreach (var pair in Objects())
        {
            GameObject go = pair.Key;
            var parts = new List<string> { pair.Value };
            var text = go.GetComponent<Text>();
            if (text != null) parts.Add("text=\"" + text.text + "\"");
            var image = go.GetComponent<Image>();
            if (image != null) parts.Add("image=" + (image.sprite == null ? "none" : image.sprite.name) + (image.fillAmount < 1 ? " fill=" + F(image.fillAmount) : ""));
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null) parts.Add("sprite=" + (sprite.sprite == null ? "none" : sprite.sprite.name) + " at " + go.transform.position);
            var line = go.GetComponent<LineRenderer>();
            if (line != null) parts.Add("points=" + line.positionCount);
            if (go.transform.eulerAngles.z != 0) parts.Add("rot=" + F(go.transform.eulerAngles.z));
            if (go.GetComponent<Button>() != null) parts.Add("[button]");
            output.WriteLine(string.Join("  ", parts));
        }
    }

    static string F(float f)
    {
        return f.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
