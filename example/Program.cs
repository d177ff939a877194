// The start: plays the scenes as Unity's player would, one command a line from standard input (see README.md).
using System;

public static class Program
{
    public static void Main()
    {
        var player = new Player();
        string line;
        while ((line = Console.ReadLine()) != null)
            player.Run(line.Trim());
    }
}
