// The example: starts the game (Host) and runs the console device on standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        ConsoleDevice.Run(Console.In);
    }
}
