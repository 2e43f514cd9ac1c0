using System;
using System.IO;
using UnityEngine;

/// <summary>
/// dotnet run --project host [--handheld] [--prefs DIR]: starts the app and runs one typed command a
/// line from standard input until "quit", the end of input or Application.Quit.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        bool handheld = false;
        string prefs = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--handheld")
                handheld = true;
            else if (args[i] == "--prefs" && i + 1 < args.Length)
                prefs = args[++i];
            else
            {
                Console.Error.WriteLine("usage: dotnet run --project host [--handheld] [--prefs DIR]");
                return 2;
            }
        }
        if (string.IsNullOrEmpty(prefs))
            prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "board-companion");
        Directory.CreateDirectory(prefs);

        App.Start(prefs, handheld);
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "" || line.TrimStart().StartsWith("#"))
                continue;
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line.Trim());
            string output = App.Run(line);
            if (output.Length > 0)
                Console.WriteLine(output);
        }
        return 0;
    }
}
