using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: plays the host's (Unity's) part for the first scenes: builds them, runs frames, prints what a player sees.
public static class Program
{
    public static void Main()
    {
        Engine.RegisterScene("Title", BuildTitle);
        Splash_Start splash = Engine.Wire<Splash_Start>("Splash");
        splash.Splash = new[] { Hidden("Splash_1"), Hidden("Splash_2") };
        Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 30);
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);

        BundleDownload download = Engine.Find<BundleDownload>();
        string shown = null;
        Engine.RunUntil(() =>
        {
            if (download.loadtext.text != shown && download.loadtext.text != "") Console.WriteLine(download.loadtext.text.Replace("\n", " "));
            shown = download.loadtext.text;
            return download.TapStart.activeSelf;
        }, 600);
        foreach (string file in Directory.GetFiles(Application.persistentDataPath, "*.mp4"))
            Console.WriteLine("downloaded: " + Path.GetFileName(file));
        Console.WriteLine(download.TapStart.activeSelf ? "Tap Start" : "stopped before Tap Start");
    }

    public static GameObject Hidden(string name)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }

    static void BuildTitle()
    {
        BundleDownload download = Engine.Wire<BundleDownload>("BundleDownload");
        download.TapStart.SetActive(false);
    }
}
