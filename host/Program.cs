// The start: does Unity's part. It builds the scenes, opens "Loading", runs the frames (60 a
// second) and reads the player's commands from standard input, one a line, until the input ends
// or the game quits. The commands are listed in the README.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input, one trimmed command a line, echoing each before it runs.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Both the current thread and threads started later take the invariant culture, so "wait
        // 1.5" parses with a dot and Show prints fills as 0.50 whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Registration must come first, since "Loading" has to be known by name before it can be
        // loaded.
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        string line;
        // The loop ends when the game starts quitting, as after "quit", or when ReadLine returns
        // null at the end of input; blank lines are skipped.
        while (!Engine.quitting && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) Command(line.Trim());
        }
        // Input that ran out without a quit still ends the game through the same call the quit
        // command makes.
        if (!Engine.quitting) Engine.Run(Application.Quit);
    }

    static void Command(string line)
    {
        Console.WriteLine("> " + line);
        // Only the first space splits, so "click Watch Ad" keeps "Watch Ad" as one argument; drag
        // splits its argument again at every space, so its two names can hold none.
        string[] words = line.Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                // Seconds become frames at 60 a second, rounded: "wait 0.5" runs 30 frames; zero
                // or a negative number runs none, a non-number makes double.Parse throw, and a
                // quit stops the wait early.
                for (int i = (int)Math.Round(double.Parse(argument) * 60); i > 0 && !Engine.quitting; i--) Engine.Frame();
                break;
            case "click":
                Click(argument);
                break;
            case "tap":
                Drag(argument, argument, 0);
                break;
            case "drag":
                string[] ends = argument.Split(' ');
                Drag(ends[0], ends[1], 10);
                break;
            case "key":
                // The mouse stays where it was with no press or release for this one frame; a name
                // that is no KeyCode member makes Enum.Parse throw.
                Engine.SetInput(Input.mousePosition, false, false, Enum.Parse<KeyCode>(argument));
                Engine.Frame();
                break;
            case "pause":
                Engine.Broadcast("OnApplicationPause", true);
                break;
            case "quit":
                Engine.Run(Application.Quit);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    // Presses on X, moves to Y over some frames and releases there; a tap is a drag that stays.
    static void Drag(string from, string to, int moves)
    {
        // Both ends are looked up before any input, so a missing end leaves the mouse untouched;
        // "drag A B" runs 1 press, 10 move and 1 release frame, 12 in all.
        Vector3? start = Find(from), end = Find(to);
        if (start == null || end == null) return;
        Engine.SetInput(start.Value, true, false);
        Engine.Frame();
        for (int i = 0; i < moves; i++)
        {
            Engine.SetInput(end.Value, false, false);
            Engine.Frame();
        }
        Engine.SetInput(end.Value, false, true);
        Engine.Frame();
    }

    // Where the active object with that name, tag or shown text is, on its collider if it has one.
    static Vector3? Find(string name)
    {
        // The first active object in Engine's order wins, matched on its name, its tag or the text
        // of its own Text.
        GameObject found = Engine.ActiveObjects().FirstOrDefault(go => go.name == name || go.tag == name || go.GetComponent<Text>()?.text == name);
        if (found == null)
        {
            Console.WriteLine("No active object " + name);
            return null;
        }
        BoxCollider2D box = found.GetComponent<BoxCollider2D>();
        // The collider's offset is added unscaled; colliders built in Scenes keep a zero offset,
        // so this is the object's world position, e.g. (400, -100) for BasicAttack.
        return found.transform.position + (box == null ? Vector3.zero : (Vector3)box.offset);
    }

    static void Click(string name)
    {
        foreach (GameObject go in Engine.ActiveObjects())
        {
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            // Matches on the object's name or the first Text on it or below it; only the first
            // match is used.
            if ((button != null || toggle != null) && (go.name == name || go.GetComponentInChildren<Text>()?.text == name))
            {
                // A button runs its onClick listeners, a toggle flips isOn; no press frames run.
                Engine.Run(() =>
                {
                    if (button != null) button.onClick.Invoke();
                    else toggle.isOn = !toggle.isOn;
                });
                return;
            }
        }
        Console.WriteLine("No active button or toggle " + name);
    }

    static void Show()
    {
        Console.WriteLine("Scene: " + Engine.sceneName);
        foreach (GameObject go in Engine.ActiveObjects())
        {
            Text text = go.GetComponent<Text>();
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            SimpleLifeBar lifeBar = go.GetComponent<SimpleLifeBar>();
            if (text != null) Console.WriteLine(go.name + ": " + text.text);
            // A sprite is listed only when set and not fully transparent, so a glow at alpha 0
            // stays out.
            if (sprite != null && sprite.sprite != null && sprite.color.a > 0) Console.WriteLine(go.name + ": [" + sprite.sprite.name + "]");
            if (lifeBar != null) Console.WriteLine(go.name + " fill: " + go.transform.localScale.x.ToString("0.00"));
        }
        // OnDrawGizmos is sent after the listing, as the editor sends it when drawing a scene.
        Engine.Broadcast("OnDrawGizmos");
    }
}
