using System;

/// <summary>
/// The start: launches the game, then plays each gamepad line typed on standard input and prints
/// what the screen shows after it.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Game.Build(1);
        Console.WriteLine(Game.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
            {
                Game.Play(line);
                Console.WriteLine(Game.Status());
            }
        }
    }
}
