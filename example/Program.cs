// The host's part, standing in for Unity's player (not available here): it adds MainScene to a new
// GameObject, runs the player loop, and reads the player's touches as typed commands, one a line:
//   frames N            run N frames of 1/30 s
//   wait S              run frames for S seconds of game time
//   tap X Y             a touch at screen point X,Y: down in one frame, up in the next
//   drag X1 Y1 X2 Y2    one finger down at X1,Y1, moved over a few frames to X2,Y2, lifted (pans the map)
//   pinch X Y D1 D2     two fingers about X,Y whose distance goes from D1 to D2 pixels (zooms the map)
//   click Type[#N].Method [args]   a button press: that public handler of the scene's object of that
//                       type, the N-th (the first by default), active ones first; arguments are ints,
//                       floats, bools, strings, or an object by its GameObject's name[#N] (null for none)
//   toggle NAME         flips the Toggle of the object of that name (then click its handler)
//   choose NAME N       sets the Dropdown of the object of that name to entry N (then click its handler)
//   key K               the key K (Escape, the phone's back key) goes down for one frame
//   pause, resume       the app leaves the foreground, then comes back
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
                    case "toggle": Toggle toggle = (Toggle)Pick(typeof(Toggle), words[1], true); toggle.isOn = !toggle.isOn; break;
                    case "choose": ((Dropdown)Pick(typeof(Dropdown), words[1], true)).value = int.Parse(words[2]); break;
                    case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); PlayerLoop.Frame(FrameTime); break;
                    case "pause": PlayerLoop.Pause(true); break;
                    case "resume": PlayerLoop.Pause(false); break;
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
        Type type = typeof(MainScene).Assembly.GetType(name[0].Split('#')[0]);
        UnityEngine.Object target = type == null ? null : Pick(type, name[0], false);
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
                : typeof(UnityEngine.Object).IsAssignableFrom(parameters[i].ParameterType) ? Pick(parameters[i].ParameterType, words[i + 2], true)
                : Convert.ChangeType(words[i + 2], parameters[i].ParameterType, CultureInfo.InvariantCulture);
        method.Invoke(target, args);
    }

    /// <summary>The N-th ("#N", the first by default) of the scene's objects of a type (a GameObject by its
    /// Transform), active ones first, then the hidden ones (a debug panel); byName, only those of the word's name.</summary>
    static UnityEngine.Object Pick(Type type, string word, bool byName)
    {
        string[] numbered = word.Split('#');
        Type component = type == typeof(GameObject) ? typeof(Transform) : type;
        Component found = UnityEngine.Object.FindObjectsOfType(component).Concat(UnityEngine.Object.FindObjectsOfType(component, true)).Distinct()
            .Cast<Component>().Where(c => !byName || c.gameObject.name == numbered[0])
            .ElementAtOrDefault(numbered.Length > 1 ? int.Parse(numbered[1]) - 1 : 0);
        return type == typeof(GameObject) && found != null ? found.gameObject : found;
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
