/*
 * Drives the game from the console: each typed line becomes an axis value, a one-frame press, a
 * click on a RestartLevel button, a run of frames or a printout of an object tree. Frames pass
 * only during wait, so axis and press settings act on the frames that the next wait runs.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Loads the intro, then takes one command a line until the input ends or the game quits.
Scenes.Register();
Engine.Load(0);
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // This is every word after the first, joined by single spaces, so a run of spaces inside a
    // name collapses to one.
    string name = string.Join(" ", words.Skip(1));
    switch (words.FirstOrDefault())
    {
        case null:
            break;
        // A wrong word count or a value that doesn't parse skips this case and falls through to
        // default.
        case "axis" when words.Length == 3 && float.TryParse(words[2], CultureInfo.InvariantCulture, out float value):
            if (!Input.SetAxis(words[1], value))
                Console.WriteLine("no axis " + words[1]);
            break;
        case "press" when words.Length == 2:
            if (!Input.Press(name))
                Console.WriteLine("no key or button " + name);
            break;
        case "click" when words.Length > 1:
            // GameObject.Find sees only active objects, so a hidden button is reported as missing.
            RestartLevel button = GameObject.Find(name)?.GetComponent<RestartLevel>();
            if (button == null)
                Console.WriteLine("no active button " + name);
            else
                button.Restart();
            break;
        // The frame count is the seconds times 60, rounded, so wait 0.5 runs 30 frames.
        case "wait" when words.Length == 2 && float.TryParse(name, CultureInfo.InvariantCulture, out float seconds):
            Engine.Run(seconds);
            break;
        case "show" when words.Length > 1:
            GameObject named = Engine.objects.FirstOrDefault(o => o.name == name);
            if (named == null)
                Console.WriteLine("no object " + name);
            else
                Show(named.transform, "");
            break;
        default:
            Console.WriteLine("not a command: " + line + " (axis NAME VALUE, press NAME, click NAME, wait SECONDS, show NAME)");
            break;
    }
}

// The object, its components and each object below it.
static void Show(Transform shown, string indent)
{
    Console.WriteLine(indent + shown.name + ": " + shown + (shown.gameObject.activeSelf ? ", active" : ", inactive"));
    // Skip(1) drops the Transform, which is always the first component and is already printed on
    // the line above.
    foreach (Component component in shown.gameObject.GetComponents<Component>().Skip(1))
        Console.WriteLine(indent + "  " + component);
    foreach (Transform child in shown)
        Show(child, indent + "    ");
}
