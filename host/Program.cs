// The start: boots the game as Unity's player does, then reads typed commands from standard input, one a line,
// and runs one frame after each (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal static class Program
{
    private static int Main()
    {
        Player.Boot(typeof(ResumePlease.BootStrap.GameBootStrap).Assembly);
        string line;
        // The loop ends at the end of input, on quit, or when the game asks to quit.
        while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped as comments.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // Each command is echoed before it runs, so its output follows it.
            Console.WriteLine("> " + line);
            try
            {
                if (!Run(line)) break;
            }
            catch (Exception e)
            {
                // A failing command prints its message, and the loop goes on with the next line.
                Console.WriteLine("[Host] " + e.Message);
            }
        }
        Player.Shutdown();
        return 0;
    }

    /// <summary>Runs one command; false ends the loop.</summary>
    private static bool Run(string line)
    {
        // Splits into the verb and the rest, which stays whole and may contain spaces.
        var parts = line.Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0].ToLowerInvariant())
        {
            case "screen":
                Console.Write(Screen());
                break;
            case "click":
            {
                // The button goes down on one frame and the click comes with its release on the next, as with a real mouse.
                var target = Find(arg);
                PointerSimulator.Aim(target);
                Input.Press(KeyCode.Mouse0);
                Player.Frame();
                PointerSimulator.Click(target);
                break;
            }
            case "key":
                Input.Press(Input.Parse(arg));
                break;
            case "type":
            {
                var (path, text) = SplitLast(arg, 1);
                // Only the last word is the text, so the typed text can't contain spaces, though
                // the path may.
                Type(Find(path), text[0]);
                break;
            }
            case "choose":
            {
                var (path, n) = SplitLast(arg, 1);
                // The option index counts from 0.
                Choose(Find(path), int.Parse(n[0]));
                break;
            }
            case "drag":
            {
                var (path, d) = SplitLast(arg, 2);
                // Invariant culture makes "0.5" parse the same under every system locale.
                PointerSimulator.Drag(Find(path), new Vector2(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture)));
                break;
            }
            case "wait":
                // Wait runs its own frames, so no extra frame follows.
                Player.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture));
                return true;
            case "quit":
                Application.Quit();
                // Quit ends the loop without a final frame.
                return false;
            default:
                Console.WriteLine("[Host] unknown command: " + parts[0]);
                // An unknown command runs no frame.
                return true;
        }
        // Every other command is followed by one frame, so its effects appear on the next screen.
        Player.Frame();
        return true;
    }

    private static (string path, string[] rest) SplitLast(string arg, int count)
    {
        var words = arg.Split(' ');
        // The path needs at least one word. For example, "Panel/OK 10 -5" with count 2 gives path
        // "Panel/OK" and rest 10, -5.
        if (words.Length <= count) throw new ArgumentException("missing arguments");
        return (string.Join(" ", words.Take(words.Length - count)), words.Skip(words.Length - count).ToArray());
    }

    /// <summary>
    /// The active object whose name or /-separated path ends with the given path; with "#N" the Nth of them in screen order,
    /// counting from 1, else the last one.
    /// </summary>
    private static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#');
        // A '#' at position 0 stays part of the name. If no positive number follows '#', the path
        // keeps it and the last match is taken.
        int n = hash > 0 && int.TryParse(path.Substring(hash + 1), out var nth) ? nth : 0;
        if (n > 0) path = path.Substring(0, hash);
        var matches = Player.ActiveObjects()
            .Where(go => go.name == path || Player.PathOf(go).EndsWith("/" + path.TrimStart('/')) || Player.PathOf(go) == path).ToList();
        if (matches.Count < Math.Max(n, 1)) throw new ArgumentException("no active object named " + path + (n > 0 ? " #" + n : ""));
        // For example, "Item#2" gives the second match in ActiveObjects order, and plain "Item"
        // gives the last.
        return n > 0 ? matches[n - 1] : matches[matches.Count - 1];
    }

    private static void Type(GameObject go, string text)
    {
        var field = go.GetComponentInChildren<TMP_InputField>() ?? throw new ArgumentException(go.name + " has no input field");
        // Activating before setting the text and deactivating after it makes the field raise its
        // end-edit event with the new text.
        field.ActivateInputField();
        field.text = text;
        field.DeactivateInputField();
    }

    private static void Choose(GameObject go, int index)
    {
        var dropdown = go.GetComponentInChildren<TMP_Dropdown>() ?? throw new ArgumentException(go.name + " has no dropdown");
        dropdown.value = index;
        // Closes the list in case a click opened it.
        dropdown.Hide();
    }

    /// <summary>Every active object of the scene and of the panels, indented, with its text and the state of its controls.</summary>
    private static string Screen()
    {
        var sb = new StringBuilder();
        foreach (var root in Player.RootObjects())
        {
            // An inactive object is skipped along with everything below it.
            if (root.activeInHierarchy) Print(root, 0, sb);
        }
        return sb.ToString();
    }

    private static void Print(GameObject go, int depth, StringBuilder sb)
    {
        sb.Append(' ', depth * 2).Append(go.name);
        var details = new List<string>();
        foreach (var c in go.GetComponents<Component>())
        {
            switch (c)
            {
                // Disabled texts are not listed.
                case TMP_Text t when t.enabled:
                    details.Add("\"" + t.text.Replace("\n", "\\n") + "\"");
                    break;
                case Text t when t.enabled:
                    details.Add("\"" + t.text.Replace("\n", "\\n") + "\"");
                    break;
                // Toggle, Slider, Dropdown, InputField and Scrollbar are all Selectables, so they
                // must come before the Selectable case.
                case Toggle t:
                    details.Add((t.isOn ? "on" : "off") + (t.IsInteractable() ? "" : ", not interactable"));
                    break;
                case Slider s:
                    details.Add("slider " + s.value.ToString(CultureInfo.InvariantCulture) + (s.IsInteractable() ? "" : ", not interactable"));
                    break;
                case TMP_Dropdown d:
                    // An empty option list prints (empty) instead of indexing past the end.
                    details.Add("dropdown " + (d.options.Count > 0 ? "\"" + d.options[d.value].text + "\"" : "(empty)") + (d.IsInteractable() ? "" : ", not interactable"));
                    break;
                case RawImage r when r.texture != null:
                    details.Add("picture " + r.texture.name);
                    break;
                case Image i when i.sprite != null:
                    details.Add("picture " + i.sprite.name);
                    break;
                case TMP_InputField f:
                    details.Add("input \"" + f.text + "\"" + (f.IsInteractable() ? "" : ", not interactable"));
                    break;
                case Scrollbar s:
                    details.Add("scrollbar " + s.value.ToString("0.##", CultureInfo.InvariantCulture));
                    break;
                case Selectable s:
                    details.Add(s.GetType().Name.ToLowerInvariant() + (s.IsInteractable() ? "" : ", not interactable"));
                    break;
            }
        }
        if (details.Count > 0) sb.Append(" [").Append(string.Join("; ", details)).Append(']');
        sb.Append('\n');
        foreach (Transform child in go.transform)
        {
            // activeSelf is enough here, because the parent is already active in the hierarchy.
            if (child.gameObject.activeSelf) Print(child.gameObject, depth + 1, sb);
        }
    }
}
