// The start of UkiyoWave on this machine: `dotnet run --project host`, then type commands (or pipe a file in).
using System;

public static class Program
{
    public static void Main()
    {
        var game = new game_host();
        string line;
        while (!game.quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(game.command(line));
        }
    }
}
