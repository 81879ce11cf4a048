using System;
using System.IO;
using UnityEngine;

/// <summary>The start: dotnet run --project player [FILE]. Reads commands from FILE or standard input.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Game.Start();
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null) Game.Run(line);
    }
}
