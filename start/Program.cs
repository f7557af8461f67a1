using System;
using UnityEngine;

/// <summary>
/// Starts the game: builds scene "main", then clicks the button named on each line of standard
/// input and prints the screen after each click.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.sceneBuilder = MainScene.Build;
        Application.LoadLevel("main");
        Host.Settle();
        Console.Write(Host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Host.Click(line))
            {
                Console.WriteLine(line + " can't be clicked");
                continue;
            }
            Host.Settle();
            Console.Write(Host.Screen());
        }
    }
}
