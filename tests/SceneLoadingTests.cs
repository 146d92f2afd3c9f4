/*
 * Drives scene changes end to end and checks which scene is active after set frame counts. A
 * trigger fades out, loads its target and then fades the hider back in. A restart trigger reloads
 * the current scene and records the restart, and an asynchronous load passes through the loading
 * scene first. A chapter finish goes through the trophy scene, which shows the handed-over scene
 * names, submits the score and passes on to the next level. The constructor's hook and the "Born"
 * start scene are shared by every test, and Dispose clears the hook again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneLoadingTests : GameTest
{
    // Every scene holds a main camera; the loading scene's camera also runs the Loading.
    public SceneLoadingTests()
    {
        // The hook runs for each loaded scene; only the loading scene's camera gets a Loading
        // component, which the asynchronous path in the restart test relies on.
        Host.SceneLoading = scene =>
        {
            var camera = GameStartTests.MainCamera();
            if (scene.name == "LoadingShower") camera.AddComponent<Loading>();
        };
        SceneManager.LoadScene("Born");
        Frames(1);
    }

    public override void Dispose()
    {
        // Clearing the hook keeps it from running during scene loads in later test classes that
        // share the Host.
        Host.SceneLoading = null;
        base.Dispose();
    }

    static string Active => SceneManager.GetActiveScene().name;

    [Fact]
    public void EnteringASceneChangeTriggerFadesOutThenLoadsItsScene()
    {
        int exits = 0;
        var trigger = Make<SceneChangeTrigger>(t => { t.sceneName = "Begin"; t.onExit = () => exits++; });
        trigger.SendMessage("OnTriggerEnter2D", Make<Collider2D>());
        // Thirty frames in, the fade-out is still running, so the scene is unchanged and onExit
        // has not fired.
        Frames(30);
        Assert.Equal("Born", Active);
        Assert.Equal(0, exits);
        // By frame 65 the load is done and onExit has run exactly once.
        Frames(35);
        Assert.Equal("Begin", Active);
        Assert.Equal(1, exits);
        var hider = Camera.main.GetComponent<PostLoading>().hider;
        // The hider must be fully transparent and switched off once the fade-in ends, or it would
        // cover the new scene.
        Frames(65);
        Assert.Equal(0f, hider.color.a);
        Assert.False(hider.gameObject.activeSelf);
    }

    [Fact]
    public void RestartReloadsTheSceneCountingARestartAndLoadingAsyncPassesTheLoadingScene()
    {
        var saver = Make<ProgressSaver>(s => { s.characters = new GameObject[0]; s.souls = new System.Collections.Generic.List<SoulActor>(); });
        var restart = Make<SceneChangeTrigger>(t => t.isRestart = true);
        Frames(1);
        // The extra frame before Enter lets the saver start, so the restart is counted in its
        // progress.
        restart.Enter();
        Frames(2);
        Assert.Equal(1, saver.GetProgress().countOfRestartUsage);
        Frames(65);
        Assert.Equal("Born", Active);
        // The reload destroys the saver, so the Unity object compares as false.
        Assert.False(saver);

        // With showLoading the load goes through "LoadingShower", and auto activation switches to
        // "Begin" about half a second after the load is ready.
        Make<SceneChangeTrigger>(t => { t.sceneName = "Begin"; t.showLoading = true; t.autoActivation = true; t.autoActivationDelay = 0.5f; });
        Frames(100);
        Assert.Equal("LoadingShower", Active);
        Frames(125);
        Assert.Equal("Begin", Active);
    }

    [Fact]
    public void LevelsFinishOpensTheTrophySceneWhichSubmitsTheChapterAndHandsOnToTheNextLevel()
    {
        // Seeds saved best scores for every chapter-two level; only "Help" and "Running" get
        // non-zero values.
        foreach (var level in Levels.CHAPTER_TWO_LEVELS)
            ProgressSaver.UpdateCache(new Progress { sceneName = level, bestScore = level == "Help" ? 12000.4f : level == "Running" ? 8000.4f : 0f });
        UM_GameServiceManager.Instance.Connect();
        SceneManager.LoadScene("Help");
        Frames(1);
        bool seen = false;
        var onLoaded = Make<OnSceneLoadedTrigger>(t => t.todo.AddListener(() => seen = true));
        var menuData = Make<MenuDataTransfer>(m => { m.SlowmotionCount = 2; m.SpeedUpCount = 3; });
        // The menu counts must survive the scene changes so the receiver in "Running" can read
        // them at the end.
        menuData.DontDestroyOnLoad();
        var finish = Count(Make<TrophySceneTrigger>(t =>
        {
            t.sceneDataTransfer = t.gameObject.AddComponent<SceneDataTransfer>();
            t.sceneName = "Running";
            t.leaderboardId = LeaderboardId.Chapter2;
            t.time = 0.5f;
        }).Enter);
        finish.Invoke();
        Frames(35);
        Assert.Equal("TrophyShower", Active);
        // The OnSceneLoadedTrigger's listener must have fired during the switch into the trophy
        // scene.
        Assert.True(seen);

        Text Shown(SceneDataTransfer.Param param) => Make<SceneDataGetterText>(g => { g.text = g.gameObject.AddComponent<Text>(); g.param = param; }).text;
        // The transfer carries the next scene, the scene just finished and the leaderboard id into
        // the trophy scene.
        Assert.Equal(("Running", "Help", "leaderboard_chapter_2"),
            (Shown(SceneDataTransfer.Param.nextSceneName).text, Shown(SceneDataTransfer.Param.prevSceneName).text, Shown(SceneDataTransfer.Param.leaderboardId).text));
        var rank = Make<TextNumberAnimator>(t => t.time = 0.5f);
        Make<LeaderboardShower>(l => l.rank = new[] { rank });
        var next = Make<SceneChangeTrigger>(t => t.gameObject.AddComponent<SceneDataGetterNextSceneName>());
        var collector = Make<SceneDataCollector>();
        Frames(40);
        Assert.Contains("[UltimateMobile] SubmitScore leaderboard_chapter_2 score=2000100 context=0", output.ToString());
        Assert.Equal("1", rank.GetComponent<Text>().text);
        // The next-scene getter fills the plain trigger's sceneName from the transfer, so Enter
        // leads on to "Running".
        Assert.Equal("Running", next.sceneName);

        next.Enter();
        Frames(65);
        Assert.Equal("Running", Active);
        // The transfer object is gone once the next level loads, while the menu data object
        // survives.
        Assert.Null(Object.FindObjectOfType<SceneDataTransfer>());
        int received = 0;
        var receiver = Make<MenuDataReceiver>(r => { r.onDateReceived = new UnityEvent(); r.onDateReceived.AddListener(() => received++); });
        // The receiver raises onDateReceived once, as it is made, with the counts set before the
        // chapter ended.
        Assert.Equal(1, received);
        Assert.Equal(3, receiver.MenuData.SpeedUpCount);
    }
}
