// The start: does the Unity player's part and no more. It makes the scene's two objects (a
// GameObject "Canvas" and a GameObject with Game), runs frames, and turns typed lines into input:
//   click PATH | press PATH | release PATH   (PATH under Canvas, e.g. StartPanel/StartGameButton)
//   wait SECONDS (game time) | key KEYCODE | show | quit
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Player.Boot(typeof(Game).Assembly);
        var canvas = new GameObject("Canvas");
        new GameObject("Game").AddComponent<Game>();
        Player.Frame();
        string line;
        while (!Player.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click": Deliver(canvas, arg, go => go.GetComponent<Button>()?.onClick.Invoke()); break;
                case "press": Deliver(canvas, arg, go => go.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData())); break;
                case "release": Deliver(canvas, arg, go => go.GetComponent<IPointerUpHandler>()?.OnPointerUp(new PointerEventData())); break;
                case "wait":
                    for (int n = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Time.deltaTime); n > 0 && !Player.HasQuit; n--) Player.Frame();
                    break;
                case "key": Player.KeyUp(Enum.Parse<KeyCode>(arg)); Player.Frame(); break;
                case "show": Show(canvas.transform, 0); Console.WriteLine("--"); break;
                case "quit": Application.Quit(); Player.Frame(); break;
                case "": break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
            Console.Out.Flush();
        }
        if (!Player.HasQuit) { Application.Quit(); Player.Frame(); }
        Console.WriteLine("[player] quit");
    }

    /// <summary>A click, press or release reaches the object at the path when it is active in the hierarchy; one frame follows.</summary>
    private static void Deliver(GameObject canvas, string path, Action<GameObject> input)
    {
        Transform target = canvas.transform.Find(path);
        if (target == null || !target.gameObject.activeInHierarchy) Console.WriteLine("no active object at " + path);
        else input(target.gameObject);
        Player.Frame();
    }

    /// <summary>Each active object with its position and its text, sprite, tint or animator state.</summary>
    private static void Show(Transform parent, int depth)
    {
        foreach (Transform t in parent)
        {
            if (!t.gameObject.activeInHierarchy) continue;
            string line = new string(' ', depth * 2) + t.name + string.Format(CultureInfo.InvariantCulture, " ({0:0.#},{1:0.#})", t.position.x, t.position.y);
            Text text = t.GetComponent<Text>();
            Image image = t.GetComponent<Image>();
            Animator animator = t.GetComponent<Animator>();
            if (text != null) line += " \"" + text.text + "\"";
            if (image != null && image.sprite != null) line += " [" + image.sprite.name + "]";
            if (image != null && image.color.r < 1) line += " tinted";
            if (animator != null && animator.state != "") line += " <" + animator.state + ">";
            Console.WriteLine(line);
            Show(t, depth + 1);
        }
    }
}
