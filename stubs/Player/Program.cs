// The host program: plays Unity's part for the game. It starts the first scene, runs frames, reads
// one command a line from standard input and turns it into the input Unity would deliver, and
// prints the game's Debug.Log lines, each scene change and what the screen holds.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
    const string Help = @"commands:
  frames N                run N frames
  click PATH              press a UI button
  toggle PATH on|off      change a toggle
  slide PATH VALUE        move a slider
  type PATH TEXT          type into an input field
  key NAME                a key goes up (Escape)
  mouse PATH              click a 3D object (OnMouseDown)
  tap PATH | press PATH | longpress PATH    a touch at the object's place on screen
  drag DX DY | pinch SCALE                  a one-finger drag, a two-finger pinch
  show [PATH]             what the screen holds under PATH
                          (copies of one name in a PATH: NAME#N, the Nth from 1)
  fb react POST LIKES COMMENTS              other users like and comment on a shared post
  quit                    leave, as the player closing the game";

    static int Main(string[] args)
    {
        string scene = "Main";
        string data = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Engine.Root, ".data");
        int width = 1080, height = 1920;
        string fbName = "Alex", fbEmail = "alex@example.com";
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data": data = args[++i]; break;
                case "--width": width = int.Parse(args[++i]); break;
                case "--height": height = int.Parse(args[++i]); break;
                case "--fb-name": fbName = args[++i]; break;
                case "--fb-email": fbEmail = args[++i]; break;
                case "--help": Console.WriteLine("Player [scene] [--data DIR] [--width W] [--height H] [--fb-name NAME] [--fb-email ADDRESS]\n" + Help); return 0;
                default: scene = args[i]; break;
            }
        }
        // Loads the game's scripts, whose classes the scene descriptions name.
        typeof(GlobalControl).Assembly.GetTypes();
        Facebook.Unity.FB.SetAccount(fbName, fbEmail);
        Engine.SceneLoaded = name => Console.WriteLine("== scene " + name);
        Engine.Reset(data, width, height);
        Console.WriteLine("data folder " + data + ", screen " + width + "x" + height + "; type help for the commands");
        Engine.Start(scene);
        Engine.Settle();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            try { Run(line); }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
        Engine.Quit();
        return 0;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = w.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : null;
        switch (w[0])
        {
            case "help": Console.WriteLine(Help); break;
            case "frames": Engine.Frames(int.Parse(w[1])); break;
            case "click": Host.Click(rest); break;
            case "toggle": Host.Toggle(Head(rest), Tail(rest) == "on"); break;
            case "slide": Host.Slide(Head(rest), Number(Tail(rest))); break;
            case "type": Host.Type(w[1], line.Substring(line.IndexOf(w[1], 5) + w[1].Length).Trim()); break;
            case "key": Host.Key(w[1]); break;
            case "mouse": Host.Mouse(rest); break;
            case "tap": Touched(Host.Tap(Host.ScreenPoint(rest))); break;
            case "press": Touched(Host.Press(Host.ScreenPoint(rest))); break;
            case "longpress": Touched(Host.LongPress(Host.ScreenPoint(rest))); break;
            case "drag": Touched(Host.Drag(Number(w[1]), Number(w[2]))); break;
            case "pinch": Touched(Host.Pinch(Number(w[1]))); break;
            case "show": Console.Write(Host.Show(rest)); break;
            case "fb":
                if (!Facebook.Unity.FB.AddReactions(w[2], int.Parse(w[3]), int.Parse(w[4]))) Console.WriteLine("? no post " + w[2]);
                break;
            case "quit": Engine.Quit(); break;
            default: Console.WriteLine("? unknown command " + w[0] + "; type help"); break;
        }
    }

    /// <summary>A path may hold spaces; its last word is then the value.</summary>
    static string Head(string rest) { return rest.Substring(0, rest.LastIndexOf(' ')); }
    static string Tail(string rest) { return rest.Substring(rest.LastIndexOf(' ') + 1); }

    static void Touched(int gestures)
    {
        if (gestures == 0) Console.WriteLine("? no gesture there");
    }
}
