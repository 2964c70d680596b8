using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: registers the scenes, loads the one named on the command line (MainMenu when
/// none), runs frames of 1/60 s and reads input lines, printing what the screen shows after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every frame advances this fixed step, so a frame count maps to time: "wait 60" is one
    /// second.
    /// </summary>
    const float FrameTime = 1f / 60f;

    public static void Main(string[] args)
    {
        string scene = "MainMenu";
        for (int i = 0; i < args.Length; i++)
        {
            // "--seed" takes the next argument as the generator seed. Any other argument names the
            // scene, and the last one wins. Both are read before Load, so the seed is in place
            // when the scene is built.
            if (args[i] == "--seed") Scenes.Seed = int.Parse(args[++i]);
            else scene = args[i];
        }

        Scenes.Register();
        Engine.Load(scene);
        Run(1);
        // This scene prints the room at cell (0, 0) once, after its first frame.
        if (scene == "RoomGeneratorTest") Scenes.PrintRoom(Vector2Int.zero, Vector3.zero);
        Report();

        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "wait":
                    Run(int.Parse(words[1]));
                    break;
                case "hold":
                    // Every word between the command and the last one is a key name, and the last
                    // is the frame count. "hold W A 30" holds W and A for 30 frames, then releases
                    // both.
                    var keys = words.Skip(1).SkipLast(1).Select(Enum.Parse<KeyCode>).ToList();
                    keys.ForEach(key => Input.SetKey(key, true));
                    Run(int.Parse(words[^1]));
                    keys.ForEach(key => Input.SetKey(key, false));
                    break;
                case "press":
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    Run(1);
                    break;
                case "click":
                    Input.PressMouseButton(0);
                    Run(1);
                    break;
                case "aim":
                    // Casts the ground point (X, 0, Z) through the scene's camera to a mouse
                    // position. This needs a Camera in the scene.
                    var ground = new Vector3(Number(words[1]), 0f, Number(words[2]));
                    Input.mousePosition = Find<Camera>().WorldToScreenPoint(ground);
                    Run(1);
                    break;
                case "button":
                    // Only enabled buttons count, matched by object name. The first one found
                    // wins.
                    var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1] && b.enabled);
                    if (button) button.onClick.Invoke();
                    else Console.WriteLine("No button " + words[1] + " is shown");
                    Run(1);
                    break;
                default:
                    Console.WriteLine("Lines: wait N, hold KEYS N, press KEY, click, aim X Z, button NAME");
                    // Skips the report, since no frame ran.
                    continue;
            }
            Report();
        }
    }

    /// <summary>
    /// Invariant culture, so "1.5" reads the same under any system locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    static void Run(int frames)
    {
        // Stops early once quit is requested, and the remaining frames are dropped.
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    /// <summary>
    /// One line of what the screen shows.
    /// </summary>
    static void Report()
    {
        var shown = new List<string> { "[" + Engine.CurrentScene + "]" };
        var player = Find<PlayerManager>();
        if (player)
        {
            shown.Add("player " + player.transform.position);
            var light = Find<ThrowableEntity>();
            // Held means parented to the player's attach point.
            if (light) shown.Add(light.transform.parent == player.grabbedItemAttach ? "holding the light" : "light " + light.transform.position);
        }
        var ui = Find<UIManager>();
        if (ui) shown.Add(ui.panicMeterText.text);
        var fadePlane = Find<FadePlane>();
        if (fadePlane && fadePlane.image.enabled) shown.Add("fade " + fadePlane.image.color.a.ToString("F2", CultureInfo.InvariantCulture));
        shown.Add("buttons: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.enabled).Select(b => b.gameObject.name)));
        var winScreen = Find<WinScreen>();
        if (winScreen && winScreen.text.enabled) shown.Add("\"" + winScreen.text.text.Replace("\n", " / ") + "\" [" + winScreen.buttonText.text + "]");
        if (UnityEngine.Object.FindObjectsOfType<TooltipEntity>().Any(t => t.tooltipUI.activeSelf)) shown.Add("tooltip shown");
        var volume = Find<PostProcessVolume>();
        if (volume)
        {
            var vignette = volume.profile.GetSetting<Vignette>();
            shown.Add(string.Format(CultureInfo.InvariantCulture, "aberration {0:F2}, temperature {1:F1}, vignette {2} {3:F2}",
                volume.profile.GetSetting<ChromaticAberration>().intensity.value, volume.profile.GetSetting<ColorGrading>().temperature.value,
                vignette.center.value, vignette.intensity.value));
        }
        Console.WriteLine(string.Join(" | ", shown));
    }
}
