// The start: loads the scene and plays it, one typed command a line (Scene.Commands), printing the
// screen after each. quit, the end of input or the game quitting ends it.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene scene = new Scene();
        Console.WriteLine("commands: " + Scene.Commands);
        Console.WriteLine(scene.Screen());
        for (string line; Engine.running && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            Console.WriteLine("> " + line);
            string said = scene.Do(line);
            if (said != null) Console.WriteLine(said);
            Console.WriteLine(scene.Screen());
        }
    }
}
