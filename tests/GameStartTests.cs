/*
 * Runs whole game launches and checks what the Initializer does across them: it counts starts,
 * applies the saved music and effects volumes to the mixer, and migrates the saved "God" progress
 * into "Chicken". It raises its first event on the first launch and its other event on later ones.
 * Launch resets the host, makes every scene load build a new main camera, and runs 8.2 seconds so
 * that the Initializer has finished and removed its children.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

public class GameStartTests : GameTest
{
    // One launch of the game: the first scene's camera and Initializer, its events handing on through SceneChangeTriggers.
    // The main camera every scene holds, with its fade; shared by this group's tests.
    internal static GameObject MainCamera()
    {
        var camera = new GameObject("Main Camera");
        // Components are added and set while the camera is inactive, so when it activates they
        // already see the hider assigned.
        camera.SetActive(false);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<PostLoading>().hider = new GameObject("Hider").AddComponent<SpriteRenderer>();
        camera.AddComponent<TimeUtils>();
        camera.SetActive(true);
        return camera;
    }

    static AudioMixer Launch()
    {
        Host.Reset();
        Host.SceneLoading = scene => MainCamera();
        MainCamera();
        var trailer = Make<SceneChangeTrigger>(t => t.sceneName = "Trailer");
        var map = Make<SceneChangeTrigger>(t => t.sceneName = "Map");
        var mixer = new AudioMixer();
        Make<Initializer>(i =>
        {
            i.audioMixer = mixer;
            i.first = new UnityEngine.Events.UnityEvent();
            i.other = new UnityEngine.Events.UnityEvent();
            i.first.AddListener(trailer.Enter);
            i.other.AddListener(map.Enter);
            new GameObject("Logo").transform.SetParent(i.transform);
            new GameObject("Music").transform.SetParent(i.transform);
        });
        Host.Run(8.2f);
        Assert.Equal(0, Object.FindObjectOfType<Initializer>().transform.childCount);
        return mixer;
    }

    public override void Dispose()
    {
        Host.SceneLoading = null;
        base.Dispose();
    }

    [Fact]
    public void FirstLaunchShowsTrailerLaterLaunchesTheMapCountingStartsAndMigratingGod()
    {
        // A progress file for "God" with best score 9000, and volumes in PlayerPrefs, give the
        // first launch something to migrate and something to apply.
        FileUtils.CreateDirectory(ProgressSaver.GetFolder());
        var god = new Progress { sceneName = "God", time = 42, bestScore = 9000, countOfCompletion = 3 };
        FileUtils.SaveFile(ProgressSaver.GetFileName("God"), god);
        ProgressSaver.UpdateCache(god);
        PlayerPrefs.SetFloat("settings_music_volume", -20f);
        PlayerPrefs.SetFloat("settings_effects_volume", -5f);
        Assert.Equal(0, Initializer.CountOfGameStarted());

        var mixer = Launch();
        Assert.Equal(1, Initializer.CountOfGameStarted());
        Assert.Equal("Trailer", SceneManager.GetActiveScene().name);
        Assert.True(mixer.GetFloat("MusicVolume", out var music) && music == -20f);
        Assert.True(mixer.GetFloat("EffectsVolume", out var effects) && effects == -5f);
        // Migration deletes the God file and carries the best score of 9000 into a completed
        // Chicken progress.
        Assert.False(File.Exists(ProgressSaver.GetFileName("God")));
        var chicken = ProgressSaver.ForceLoad("Chicken");
        Assert.True(chicken.Done());
        Assert.Equal(9000, chicken.bestScore);

        // The Initializer outlives the first scene: its later checks must not hand on again from the trailer.
        Host.Run(8f);
        Assert.Equal("Trailer", SceneManager.GetActiveScene().name);

        // The start count survives Host.Reset, so the second launch counts 2 and takes the other
        // event to the Map.
        Launch();
        Assert.Equal(2, Initializer.CountOfGameStarted());
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }
}
