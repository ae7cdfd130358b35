// Does Unity's part: loads the launcher, runs the frames, and passes typed commands on as taps and app events.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Frames run after a tap or an app event so the game reacts to it.
    /// </summary>
    private const int ReactFrames = 5;

    public static void Main()
    {
        UnityEngine.Object.Instantiate(Engine.LoadView("Assets/GameMain/Launcher.prefab"));
        Step();

        string line;
        // The game may quit by itself (Application.Quit); then the host stops too.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            float seconds;
            switch (command)
            {
                case "click":
                    if (!Engine.Click(argument))
                    {
                        Console.WriteLine("no button to press at '" + argument + "'");
                    }
                    Step();
                    break;
                case "wait":
                    if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Engine.Run(seconds);
                    }
                    else
                    {
                        Console.WriteLine("wait takes seconds, e.g. 'wait 3'");
                    }
                    break;
                case "show":
                    Console.WriteLine(Engine.Screen());
                    break;
                case "pause":
                case "resume":
                    Engine.SetPause(command == "pause");
                    Step();
                    break;
                case "quit":
                    Engine.Quit();
                    return;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: click PATH, wait S, show, pause, resume, quit");
                    break;
            }
        }
        Application.Quit();
    }

    private static void Step()
    {
        for (int i = 0; i < ReactFrames; i++)
        {
            Engine.Step();
        }
    }
}
