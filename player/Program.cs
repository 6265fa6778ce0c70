// Starts the game on the engine stand-in: dotnet run --project player -- [SCENE] [--screen WxH] [--prefs FILE] [--seed N]
using System;
using UnityEngine;

namespace Player
{
    static class Program
    {
        /// <summary>
        /// Any word that is not a flag becomes the scene, and the last one wins. "--screen 800x600"
        /// sets the width and height, and each flag reads the next argument.
        /// </summary>
        static int Main(string[] args)
        {
            string scene = "CompanySplash", prefs = "playerprefs.txt";
            int width = 1280, height = 720, seed = 0;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--screen":
                        string[] size = args[++i].Split('x');
                        width = int.Parse(size[0]);
                        height = int.Parse(size[1]);
                        break;
                    case "--prefs": prefs = args[++i]; break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    default: scene = args[i]; break;
                }
            }
            var host = new Host(Console.WriteLine);
            host.Start(scene, prefs, width, height, seed);
            string line;
            // Input is read until it ends, a command returns false or the engine requests quit.
            // Prefs are saved after any of the three.
            while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
                if (!host.Execute(line)) break;
            PlayerPrefs.Save();
            return 0;
        }
    }
}
