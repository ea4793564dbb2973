using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: what Unity does when it loads the main scene, then frames at 60 a second.
/// Usage: dotnet run --project example [seconds]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = 5f;
        if (args.Length > 0)
            seconds = float.Parse(args[0], CultureInfo.InvariantCulture);

        GameManager gameManager = MainScene.Build();
        Text loadingText = gameManager.uiCanvas.transform.Find("UILoading/Text").GetComponent<Text>();

        int frames = (int)(seconds * 60);
        for (int i = 0; i < frames; i++)
            Frame.Play(1f / 60f);

        Console.WriteLine($"played {frames} frames ({seconds} s), loading bar at {loadingText.text}");
        return 0;
    }
}
