/*
 * The start: registers the game's scenes with the engine stand-in, loads scene 0 (Splash) and
 * reads play commands, one a line, from standard input until it ends or the game quits. What the
 * game logs and shows is printed, repeated identical lines collapsed into one with a count.
 */
using System;
using UnityEngine;

public static class Program {
    static string lastLine;
    static int repeats;

    public static void Main() {
        Host.Output = Print;
        Player.Boot();
        string line;
        while (!Host.Quitted && (line = Console.ReadLine()) != null) {
            try {
                foreach (string shown in Player.Run(line))
                    Print(shown);
            }
            catch (Exception e) {
                Print("! " + e.Message);
            }
        }
        Flush();
    }

    static void Print(string line) {
        if (line == lastLine) {
            repeats++;
            return;
        }
        Flush();
        Console.WriteLine(line);
        lastLine = line;
    }

    static void Flush() {
        if (repeats > 0)
            Console.WriteLine("  (repeated " + repeats + " more times)");
        repeats = 0;
    }
}
