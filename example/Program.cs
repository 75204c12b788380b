// The start: the engine host's part. Reads commands from a file named as the argument, or typed.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        bool echo = args.Length > 0 || Console.IsInputRedirected;
        Console.WriteLine("commands: click X Y | hover X Y | rclick X Y | press BUTTON [KEY] | set CONTROL VALUE | key KEY|AXIS SECONDS [VALUE] | drag DX DY SECONDS | wait SECONDS | show");
        Host.Start();
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            if (echo) Console.WriteLine("> " + line);
            Host.Run(line);
        }
        if (Application.quitRequested) Console.WriteLine("the game quit");
    }
}
