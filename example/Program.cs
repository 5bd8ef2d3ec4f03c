// Starts the game at the level given (0-based, default 5) and reads the player's commands, one a line.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Host host = new Host(args.Length > 0 ? int.Parse(args[0]) : 5);
        Console.WriteLine(Host.USAGE);
        Console.Write(host.Print());
        string line;
        while (!host.ended && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try { Console.Write(host.Run(line)); }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine(e.Message); }
        }
    }
}
