using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        EngineHost.LogHandler = Console.WriteLine;
        Scenes.RegisterAll();
    }
}
