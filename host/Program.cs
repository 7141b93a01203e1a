using System;

/// <summary>Starts the game, then takes typed lines until input ends; one status line each.</summary>
public static class Program
{
    public static void Main()
    {
        Game.Start();
        Console.WriteLine(Game.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(Game.Input(line));
    }
}
