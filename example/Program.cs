// The start: does the host's part that Unity would do. It builds the first scene as the game holds it (a main
// camera with PostLoading and TimeUtils, the Initializer with its AudioMixer and its first/other events handing
// on through SceneChangeTriggers), runs frames until the Initializer has handed on, and prints what happened.
// Settings: GAME_DATA_PATH (where progress and PlayerPrefs live), see README.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public static class Program
{
    private const string FirstScene = "Initializer";

    public static void Main()
    {
        string ran = "none";
        Host.ScenesInBuild = new[] { FirstScene, "Trailer", "Map" };
        Host.SceneLoading = scene =>
        {
            if (scene.name != FirstScene) return;
            var camera = new GameObject("Main Camera");
            camera.SetActive(false);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var hider = new GameObject("Hider").AddComponent<SpriteRenderer>();
            hider.color = Color.black;
            hider.transform.SetParent(camera.transform);
            camera.AddComponent<PostLoading>().hider = hider;
            camera.AddComponent<TimeUtils>();
            camera.SetActive(true);

            var holder = new GameObject("Initializer");
            holder.SetActive(false);
            var initializer = holder.AddComponent<Initializer>();
            initializer.audioMixer = new AudioMixer();
            initializer.first = new UnityEngine.Events.UnityEvent();
            initializer.other = new UnityEngine.Events.UnityEvent();
            initializer.first.AddListener(Trigger("Trailer", () => ran = "first").Enter);
            initializer.other.AddListener(Trigger("Map", () => ran = "other").Enter);
            holder.SetActive(true);
        };

        Host.Reset();
        SceneManager.LoadScene(FirstScene);
        for (int frame = 0; frame < 5000 && (frame == 0 || SceneManager.GetActiveScene().name == FirstScene); frame++)
        {
            Host.Frame(1f / 30f);
        }

        Console.WriteLine("Game starts counted: " + Initializer.CountOfGameStarted());
        Console.WriteLine("Event that ran: " + ran);
        Console.WriteLine("Active scene at the end: " + SceneManager.GetActiveScene().name);
    }

    private static SceneChangeTrigger Trigger(string sceneName, Action onTrigger)
    {
        var trigger = new GameObject(sceneName + " Trigger").AddComponent<SceneChangeTrigger>();
        trigger.sceneName = sceneName;
        trigger.onTrigger = () => onTrigger();
        return trigger;
    }
}
