using System;
using UnityEngine;

namespace GameStart
{
    /// <summary>
    /// dotnet run --project start: the menu scene on PlayerPrefs.txt, then one command a line from
    /// standard input until quit or the end of input.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            Commands.Boot("PlayerPrefs.txt");
            string line;
            while (!Engine.Quitting && (line = Console.ReadLine()) != null)
            {
                try
                {
                    Commands.Run(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            Application.Quit();
        }
    }
}
