using System;
using System.IO;
using UnityEngine;

/// <summary>
/// dotnet run --project host [--data DIR] [--screen WxH] [--content DIR] [--net off]
/// (or PUZZLE_DATA, PUZZLE_SCREEN, PUZZLE_CONTENT, PUZZLE_NET). Reads one command a line from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Setting(args, "--data", "PUZZLE_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
        string screen = Setting(args, "--screen", "PUZZLE_SCREEN") ?? "1080x1920";
        string content = Setting(args, "--content", "PUZZLE_CONTENT");
        string[] wh = screen.Split('x');
        Game.Setup(Path.GetFullPath(data), int.Parse(wh[0]), int.Parse(wh[1]), content == null ? null : Path.GetFullPath(content));
        Game.Net(Setting(args, "--net", "PUZZLE_NET") != "off");
        Game.Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Game.Execute(line))
            {
                break;
            }
        }
        PlayerPrefs.Save();
        return 0;
    }

    static string Setting(string[] args, string flag, string env)
    {
        int i = Array.IndexOf(args, flag);
        if (i >= 0 && i + 1 < args.Length)
        {
            return args[i + 1];
        }
        return Environment.GetEnvironmentVariable(env);
    }
}
