// The host's part, standing in for Unity's player (not available here): it adds MainScene to a new
// GameObject, runs the player loop, and reads the player's touches as typed commands, one a line:
//   frames N            run N frames of 1/30 s
//   wait S              run frames for S seconds of game time
//   tap X Y             a touch at screen point X,Y: down in one frame, up in the next
//   drag X1 Y1 X2 Y2    one finger down at X1,Y1, moved over a few frames to X2,Y2, lifted (pans the map)
//   pinch X Y D1 D2     two fingers about X,Y whose distance goes from D1 to D2 pixels (zooms the map)
//   click Type.Method [args]   a button press: that public handler of the scene's object of that
//                       type, an active one first (ints, floats, bools, strings; null for an object)
//   show                the game and UI state, the camera and each active Text with its object's name
//   quit                OnApplicationQuit, then exit
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const float FrameTime = 1f / 30f;

    static void Main()
    {
        new GameObject("MainScene").AddComponent<MainScene>();
        string line;
        while ((line = Console.ReadLine()) != null && !Application.isQuitting)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (words[0])
                {
                    case "frames": for (int i = int.Parse(words[1]); i > 0; i--) PlayerLoop.Frame(FrameTime); break;
                    case "wait": PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture), FrameTime); break;
                    case "tap": PlayerLoop.Tap(Number(words, 1), Number(words, 2), FrameTime); break;
                    case "drag": PlayerLoop.Drag(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4), FrameTime); break;
                    case "pinch": PlayerLoop.Pinch(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4), FrameTime); break;
                    case "click": Click(words); break;
                    case "show": Show(); break;
                    case "quit": PlayerLoop.Quit(); return;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        PlayerLoop.Quit();
    }

    static float Number(string[] words, int index) => float.Parse(words[index], CultureInfo.InvariantCulture);

    static void Click(string[] words)
    {
        string[] name = words[1].Split('.');
        Type type = typeof(MainScene).Assembly.GetType(name[0]);
        // An active object first; a hidden one (a debug panel) when there is no active one.
        UnityEngine.Object target = type == null ? null
            : UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault() ?? UnityEngine.Object.FindObjectsOfType(type, true).FirstOrDefault();
        if (target == null)
        {
            Console.WriteLine("no " + name[0] + " in the scene to click");
            return;
        }
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == name[1] && m.GetParameters().Length == words.Length - 2);
        if (method == null)
        {
            Console.WriteLine("no handler " + words[1] + " taking " + (words.Length - 2) + " arguments");
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] args = new object[parameters.Length];
        for (int i = 0; i < args.Length; i++)
            args[i] = words[i + 2] == "null" && !parameters[i].ParameterType.IsValueType ? null
                : Convert.ChangeType(words[i + 2], parameters[i].ParameterType, CultureInfo.InvariantCulture);
        method.Invoke(target, args);
    }

    static void Show()
    {
        GameController game = UnityEngine.Object.FindObjectOfType<GameController>();
        UIManager ui = UnityEngine.Object.FindObjectOfType<UIManager>();
        Camera camera = Camera.main;
        Console.WriteLine("game state: " + game.CurrentGameState + ", control: " + game.CurrentControlState + ", UI: " + ui.CurrentOpenedNormalUI);
        Console.WriteLine("camera: " + camera.transform.position + " size " + camera.orthographicSize);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (!string.IsNullOrEmpty(text.text))
                Console.WriteLine(Path(text.transform) + ": " + text.text.Replace("\n", " | "));
    }

    static string Path(Transform t)
    {
        return t.parent == null || t.parent.parent == null || t.parent.name == "Scene" ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
    }
}
