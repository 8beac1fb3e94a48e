// The host of the game: builds the scene, runs Unity's frame loop at 60 frames a second and plays
// the commands read from the files named as arguments, or else from standard input. The save
// folder is MATCH3_SAVE_DIR, or --save DIR, or ./save.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string saveFolder = Environment.GetEnvironmentVariable("MATCH3_SAVE_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
            var files = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--save" && i + 1 < args.Length)
                {
                    saveFolder = args[++i];
                }
                else
                {
                    files.Add(args[i]);
                }
            }

            Directory.CreateDirectory(saveFolder);
            Application.persistentDataPath = saveFolder;
            var host = new Host(Scene.Build());
            if (files.Count == 0)
            {
                host.Play(Console.In);
            }

            foreach (string file in files)
            {
                using (StreamReader reader = File.OpenText(file))
                {
                    host.Play(reader);
                }
            }

            return 0;
        }
    }
}
