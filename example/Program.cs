// The start: builds the scene and plays it on the commands of standard input until it ends or the
// game quits. Progress stays in PlayerPrefs under Application.persistentDataPath.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        PlayerLoop.paced = true;
        PlayerLoop.Frame();
        string line;
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            Host.Command(line);
        }
        PlayerPrefs.Save();
    }
}
