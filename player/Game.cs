/*
 * Drives the game from a console. The constructor resets Host, registers the three scene builders
 * and loads the first scene; Main then steps one frame and feeds each typed line to Command.
 * Commands that touch input hold it for whole 1/60 s frames, so a click or press puts its down and
 * up in separate frames. Show prints what the main camera sees and the mixer levels. Wire sets
 * fields by name for the scene builders in the other Game files.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console player: it registers the game's scenes, loads the first one and runs frames at 60 per
/// second on typed commands, one a line.
/// </summary>
public partial class Game
{
    const string Usage = "commands: mouse X Y, down|up L|R, click [L|R], hold|release|press KEY, wait SECONDS, button LABEL, slider VALUE, show, quit";

    public static void Main(string[] args)
    {
        // The first argument names the starting scene, with Menu as the default, and one frame
        // runs before any line is read.
        var game = new Game(args.FirstOrDefault() ?? "Menu");
        Frames(1);
        // The loop stops on Host.quit, at end of input (ReadLine gives null), or when Command
        // returns false.
        while (!Host.quit && Console.ReadLine() is string line && game.Command(line))
        {
        }
    }

    public Game(string firstScene)
    {
        Host.Reset();
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("Fly", Fly);
        Host.RegisterScene("Fair", Fair);
        if (!Host.Load(firstScene)) Console.WriteLine($"[scene] no scene named {firstScene}");
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Host.quit; i++) Host.Step(1 / 60f);
    }

    /// <summary>
    /// Parsing uses the invariant culture, so "0.5" reads the same whatever the machine's locale.
    /// </summary>
    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static bool MouseButton(string[] words, int at, out int button)
    {
        // No word means the left button. L gives 0 and R gives 1; any other word gives −1 and
        // false, as does any word after the button.
        button = words.Length <= at ? 0 : words[at] == "L" ? 0 : words[at] == "R" ? 1 : -1;
        return button >= 0 && words.Length <= at + 1;
    }

    /// <summary>Runs one command; false once the player quits.</summary>
    public bool Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest is everything after the first word with inner spaces kept, so labels can have
        // spaces: "button Play again " gives "Play again".
        string rest = words.Length > 1 ? line.Trim()[words[0].Length..].Trim() : "";
        float x = 0, y = 0;
        KeyCode key = default;
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "mouse" when words.Length == 3 && Number(words[1], out x) && Number(words[2], out y):
                Host.SetMousePosition(x, y);
                Frames(1);
                break;
            case "down" or "up" when words.Length == 2 && MouseButton(words, 1, out int button):
                Host.SetMouseButton(button, words[0] == "down");
                Frames(1);
                break;
            case "click" when MouseButton(words, 1, out int button):
                Host.SetMouseButton(button, true);
                Frames(1);
                Host.SetMouseButton(button, false);
                Frames(1);
                break;
            // Enum.TryParse also accepts numbers, so IsDefined turns away ones that name no key,
            // such as 99. A press holds the key for one frame and releases it in the next.
            case "hold" or "release" or "press" when words.Length == 2 && Enum.TryParse(words[1], out key) && Enum.IsDefined(key):
                Host.SetKey(key, words[0] != "release");
                Frames(1);
                if (words[0] != "press") break;
                Host.SetKey(key, false);
                Frames(1);
                break;
            case "wait" when words.Length == 2 && Number(words[1], out x) && x >= 0:
                // Seconds are rounded to frames at 60 per second: wait 0.5 runs 30 frames, and
                // wait 0.01 rounds to 1.
                Frames((int)MathF.Round(x * 60));
                break;
            // This picks the first active Button whose child label text equals rest exactly.
            // onClick is invoked directly rather than through the mouse, and no match falls
            // through to the usage line.
            case "button" when Host.Active<Button>().FirstOrDefault(b => b.GetComponentInChildren<TextMeshProUGUI>()?.text == rest) is Button pressed:
                pressed.onClick.Invoke();
                Frames(1);
                break;
            case "slider" when words.Length == 2 && Number(words[1], out x) && Host.Active<Slider>().FirstOrDefault() is Slider slider:
                slider.value = x;
                Frames(1);
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine($"? {line.Trim()}: {Usage}");
                break;
        }
        return !Host.quit;
    }

    static string Text(Vector3 v) => FormattableString.Invariant($"({v.x:F2}, {v.y:F2}, {v.z:F2})");

    /// <summary>The scene as a person would see it.</summary>
    void Show()
    {
        var camera = Camera.main;
        if (camera) Console.WriteLine($"camera at {Text(camera.transform.position)} facing {Text(camera.transform.forward)}");
        foreach (var shown in Host.objects.Where(o => o.activeInHierarchy))
        {
            Vector3 screen = camera ? camera.WorldToScreenPoint(shown.transform.position) : default;
            // A point is in view only if it is in front of the camera (z > 0) and inside 1920 ×
            // 1080. With no main camera, screen stays zero and nothing counts as on screen.
            bool inView = screen.z > 0 && screen.x >= 0 && screen.x <= Screen.width && screen.y >= 0 && screen.y <= Screen.height;
            Console.WriteLine($"object {shown.name} at {Text(shown.transform.position)}" + (inView ? FormattableString.Invariant($" on screen ({screen.x:F0}, {screen.y:F0})") : ""));
            if (shown.GetComponent<Button>() is Button button) Console.WriteLine($"button {button.GetComponentInChildren<TextMeshProUGUI>()?.text}");
            if (shown.GetComponent<Slider>() is Slider slider) Console.WriteLine(FormattableString.Invariant($"slider {shown.name} = {slider.value:0.###} ({slider.minValue} to {slider.maxValue})"));
        }
        foreach (var mixer in new[] { masterMixer, musicMixer })
            Console.WriteLine($"mixer {mixer.name}: " + string.Join(", ", mixer.parameters.Select(p => FormattableString.Invariant($"{p.Key} {p.Value:0.##} dB"))));
    }

    /// <summary>Sets fields as the scene's inspector would, whatever their access: a name, then its value.</summary>
    static T Wire<T>(T target, params object[] fieldsAndValues)
    {
        // Arguments alternate name and value. A name with no field on the target's runtime type
        // makes GetField return null and SetValue throw.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
            target.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fieldsAndValues[i + 1]);
        return target;
    }
}
