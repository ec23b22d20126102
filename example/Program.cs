// The start: builds the game's scenes and runs frames from the commands typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
    // Arguments: the scene to start in (the game by default) and the build's platform (OCULUS_GO by default).
    static void Main(string[] args)
    {
        string start = Scenes.Game;
        foreach (string arg in args)
        {
            if (Enum.TryParse(arg, true, out Config.PLATFORM platform)) Config.Platform = platform;
            else start = SceneName(arg);
        }
        // The same run for the same input.
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        Scenes.Load(start);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (command)
                {
                    case "tap": Engine.Tap(); Engine.Step(); break;
                    case "key":
                        KeyCode key = Enum.Parse<KeyCode>(rest, true);
                        if (!Enum.IsDefined(key)) throw new ArgumentException(rest);   // a name, not a number
                        Engine.PressKey(key);
                        Engine.Step();   // down
                        Engine.Step();   // up
                        break;
                    case "aim": Scenes.Aim(Number(words[0]), Number(words[1])); break;
                    case "type": Scenes.Type(rest); break;
                    case "wait": Engine.Run(Number(rest)); break;
                    case "scene": Scenes.Load(SceneName(rest)); break;
                    case "show": foreach (string s in Scenes.Show()) Console.WriteLine(s); break;
                    default: Console.WriteLine("unknown command: " + line); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
    }

    // A scene's name, in any case.
    static string SceneName(string name) => Scenes.Names.FirstOrDefault(n => n.Equals(name, StringComparison.OrdinalIgnoreCase)) ?? name;

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
