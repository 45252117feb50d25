// The console start: it plays the engine's part. It registers the scenes, loads "Main Screen", runs the
// frames and reads commands from standard input as the keyboard and mouse, printing what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>A clickable object: what its OnClick does in the scene.</summary>
public class Button : MonoBehaviour
{
    /// <summary>
    /// Scenes sets this when it builds each button. The click command calls it with no null check.
    /// </summary>
    public Action onClick;
}

public static class Commands
{
    /// <summary>
    /// Loads the first scene and steps one frame before reading input, so the first command already
    /// sees a built scene.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Main Screen");
        Engine.Step();
        string line;
        // Reading stops at end of input, on quit, or once the engine reports that it is quitting.
        while (!Engine.quitting && (line = Console.ReadLine()) != null && Run(line)) { }
    }

    /// <summary>Runs one command line; false once the game should end.</summary>
    public static bool Run(string line)
    {
        // Splitting only at the first space keeps the rest whole, so names with spaces such as
        // Patch notes or GitHub project work as one argument.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "": return true;
            case "quit": return false;
            case "show": Show(); return true;
            // The seconds are parsed with the invariant culture, so the decimal mark is a dot. No
            // extra Step follows the wait.
            case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return !Engine.quitting;
            case "click":
                // Only buttons that Clickable lists count, so a button whose Image has
                // raycastTarget off cannot be clicked.
                Button button = Clickable().FirstOrDefault(b => b.name == rest);
                if (button == null)
                    return Say("no button to click: " + rest);
                button.onClick();
                break;
            // An unknown object name prints a message and returns without stepping a frame.
            case "press": if (!Point<IPointerDownHandler>(rest, h => h.OnPointerDown(new PointerEventData()))) return true; break;
            case "hover": if (!Point<IPointerEnterHandler>(rest, h => h.OnPointerEnter(new PointerEventData()))) return true; break;
            case "leave": if (!Point<IPointerExitHandler>(rest, h => h.OnPointerExit(new PointerEventData()))) return true; break;
            case "key":
                // The key name is matched without regard to case. An unknown name prints the list
                // of every key name.
                if (!Enum.TryParse(rest, true, out KeyCode key))
                    return Say("keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))));
                Input.PressKey(key);
                break;
            case "type":
                // The text is appended to the first focused input field found.
                TMP_InputField field = UnityEngine.Object.FindObjectsOfType<TMP_InputField>().FirstOrDefault(f => f.isFocused);
                if (field == null)
                    return Say("nothing has the focus");
                field.text += rest;
                break;
            case "axis":
                // For example, axis 0.5 -1 sets Horizontal to 0.5 and Vertical to -1. Any count
                // other than two numbers prints the usage line instead.
                float[] axes = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
                if (axes.Length != 2)
                    return Say("axis H V");
                Input.SetAxis("Horizontal", axes[0]);
                Input.SetAxis("Vertical", axes[1]);
                break;
            default:
                return Say("commands: show, click, press, hover, leave, key, type, axis, wait, quit");
        }
        // Each command that acts is followed by one frame, so its effects show before the next
        // command is read.
        Engine.Step();
        return !Engine.quitting;
    }

    /// <summary>
    /// Returns true so that printing a message never ends the game loop.
    /// </summary>
    static bool Say(string text)
    {
        Console.WriteLine(text);
        return true;
    }

    /// <summary>Buttons on active objects whose Image, if any, takes clicks.</summary>
    static Button[] Clickable() => UnityEngine.Object.FindObjectsOfType<Button>()
        .Where(b => b.GetComponent<Image>() == null || b.GetComponent<Image>().raycastTarget).ToArray();

    /// <summary>
    /// Every component of type T on the named object receives the event. When no object has that
    /// name, Point prints a message and returns false, and its callers then skip the frame step.
    /// </summary>
    static bool Point<T>(string name, Action<T> handle)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
            return !Say("no such object: " + name);
        foreach (T handler in target.GetComponents<T>())
            handle(handler);
        return true;
    }

    static void Show()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        // Empty texts and blank lines are skipped, and the later lines of a text are indented
        // under its name.
        foreach (TMP_Text text in UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(t => t.text.Trim() != ""))
            Console.WriteLine("  " + text.name + ": " + string.Join("\n    ", text.text.Split('\n').Where(l => l.Trim() != "")));
        foreach (TMP_InputField field in UnityEngine.Object.FindObjectsOfType<TMP_InputField>())
            Console.WriteLine("  " + field.name + ": " + field.text + (field.isFocused ? "_" : ""));
        Console.WriteLine("Buttons: " + string.Join(", ", Clickable().Select(b => b.name)));
        // Renderers that share a name print once, so three objects named coin1 show as coin1 x3.
        Console.WriteLine("Sprites: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<SpriteRenderer>()
            .GroupBy(s => s.name).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
        if (AudioSource.lastPlayed != null)
            Console.WriteLine("Last sound: " + AudioSource.lastPlayed.name);
        // Cleared after each show, so the next show reports only a sound played since then.
        AudioSource.lastPlayed = null;
    }
}
