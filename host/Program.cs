// The host's part: Unity's player loop in a console. It loads the first scene, runs the frames
// and takes the player's actions from standard input, one command a line:
//   click <name>            NGUI click on the first active object with that name (or Parent/Child path)
//   press <name>            NGUI press down on it;  release <name>: press up
//   drag <item> <target>    drop a UIDragDropItem on a target
//   touch <x> <y> [began|moved|ended]   one touch for a frame (began/moved then stay held); touch end: lift it
//   mouse <x> <y>           move the mouse
//   key <button> <0|1>      hold or release an input button
//   axis <name> <value>     set an input axis
//   wait <seconds>          run frames of 1/30 s until that much real (unscaled) time passed
//   frames <n>              run n frames
//   show                    the screen as text: scene, time, active objects with labels, toggles, bars, buttons, units
//   gui <text>              press an immediate-mode GUI button (OnGUI) by its text
//   scene                   the current scene;  help: this list;  quit: leave
// Input actions run one frame afterwards. Each command answers "ok" or "error: ...".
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
