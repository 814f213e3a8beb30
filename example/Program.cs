// The start: stands in for the engine's launch. Builds scene 0, runs frames of 1/60 s and reads
// typed commands from standard input (see README). The save folder is the first argument, or save/.
using System;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        Commands.Boot(args.Length > 0 ? args[0] : "save");
        Host.Frame();
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            try { Console.Write(Commands.Run(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }
}
