// The host: starts the scene MainGameScene on a 1080 x 1920 screen at 0.02 s a frame, then plays
// the commands typed on standard input as a player's touches and prints the screen after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Invariant culture makes the float.Parse and double.Parse calls in Run read a dot as the
        // decimal point whatever the machine's locale; it is set both as the default for new
        // threads and for the current thread.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Screen.width = 1080;
        Screen.height = 1920;
        Engine.frameTime = 0.02f;
        // Scene.Build reads the prefab fields that BuildPrefabs fills, so BuildPrefabs has to have
        // run before the scene registered below is built.
        Engine.MakeAsset<object>(() => { Scene.BuildPrefabs(); return null; });
        Engine.RegisterScene("MainGameScene", Scene.Build);
        Engine.Start("MainGameScene");
        // One frame runs before the first printout, so "start" shows the scene after a frame of
        // running rather than as freshly built.
        Engine.Frame();
        Print("start");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
                continue;
            Run(line);
            Print(line);
        }
    }

    private static GameObject OnScreen(string name)
    {
        // FindObjectsOfTypeAll also returns inactive objects, so the activeInHierarchy test is
        // what limits the match to what is on screen; when two active objects share a name, the
        // first one returned wins.
        GameObject found = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        if (found == null)
            Console.WriteLine("no " + name + " on screen");
        return found;
    }

    private static void Touch(float x, float y)
    {
        // The touch is held for exactly one frame and cleared after it, so the next frame sees the
        // finger lifted; x and y are screen pixels.
        Input.SetTouch(true, true, new Vector3(x, y, 0));
        Engine.Frame();
        Input.SetTouch(false, false, new Vector3(x, y, 0));
    }

    private static void Run(string line)
    {
        string[] words = line.Split(' ');
        // rest is every word from the third on, joined again: "type Email a b" gives words[1] =
        // "Email" and rest = "a b".
        string rest = words.Length > 2 ? string.Join(" ", words.Skip(2)) : "";
        switch (words[0])
        {
            case "tap":
                // On the 1080 x 1920 screen this touches (540, 480).
                Touch(Screen.width / 2f, Screen.height / 4f);
                break;
            case "touch":
                Touch(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "click":
                GameObject clicked = OnScreen(words[1]);
                Button button = clicked == null ? null : clicked.GetComponent<Button>();
                // A missing object is already reported by OnScreen; the else branch only reports
                // an object that exists but has no enabled Button.
                if (button != null && button.enabled)
                {
                    Engine.Guard(() => button.onClick.Invoke());
                    Engine.Frame();
                }
                else if (clicked != null)
                    Console.WriteLine("no " + words[1] + " button on screen");
                break;
            case "hover":
                GameObject hovered = OnScreen(words[1]);
                if (hovered == null)
                    break;
                IPointerEnterHandler handler = hovered.GetComponent<IPointerEnterHandler>();
                if (handler != null)
                    Engine.Guard(() => handler.OnPointerEnter(new PointerEventData()));
                // The frame runs even when the object has no pointer-enter handler.
                Engine.Frame();
                break;
            case "type":
                GameObject field = OnScreen(words[1]);
                if (field == null || field.GetComponent<InputField>() == null)
                    break;
                field.GetComponent<InputField>().text = rest;
                Engine.Frame();
                break;
            case "key":
                // Any key word other than escape sends KeyCode.None, and the key stays down for
                // exactly one frame.
                Input.SetKeyDown(words.Length > 1 && words[1] == "escape" ? KeyCode.Escape : KeyCode.None);
                Engine.Frame();
                Input.SetKeyDown(KeyCode.None);
                break;
            case "wait":
                // Seconds become a frame count: "wait 1" at 0.02 s a frame gives 1 / 0.02 = 50
                // frames, and "wait 0.1" gives 5.
                int frames = (int)Math.Round(double.Parse(words[1]) / Engine.frameTime);
                for (int i = 0; i < frames; i++)
                    Engine.Frame();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// The active screens under MainCanvas, then every shown text under it in tree order.
    /// </summary>
    private static void Print(string command)
    {
        Console.WriteLine("> " + command);
        GameObject canvas = GameObject.Find("MainCanvas");
        // Only the direct children of MainCanvas count as screens, listed in sibling order with
        // their own active flag.
        Console.WriteLine("screens: " + string.Join(", ", Enumerable.Range(0, canvas.transform.childCount)
            .Select(i => canvas.transform.GetChild(i).gameObject).Where(g => g.activeSelf).Select(g => g.name)));
        // GetComponentsInChildren skips texts on inactive objects by default, and the check below
        // also skips disabled Text components; newlines are printed as \n so each text stays on
        // one output line.
        foreach (Text text in canvas.GetComponentsInChildren<Text>())
        {
            if (text.enabled)
                Console.WriteLine(text.name + ": " + text.text.Replace("\n", "\\n"));
        }
    }
}
