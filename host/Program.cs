// The host's part: Unity's player loop in a console. It loads the first scene, runs the frames
// and takes the player's actions from standard input, one command a line (Commands.Help lists them).
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Game.Start();
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                Console.WriteLine(Commands.Run(line));
                if (Commands.QuitAsked)
                    break;
            }
            if (EngineHost.QuitRequested)
                Console.WriteLine("Application.Quit");
            return 0;
        }
    }
}
