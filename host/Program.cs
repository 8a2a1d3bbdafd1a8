using System;

/// <summary>
/// The start: loads "MainMenu", then runs one command a line from standard input and prints the
/// screen after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        Console.Write(Host.Screen());
        string line;
        while (!UnityEngine.Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Host.Run(line);
            Console.Write(Host.Screen());
        }
    }
}
