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
        Frames(30);
        Assert.Equal("Born", Active);
        Assert.Equal(0, exits);
        Frames(35);
        Assert.Equal("Begin", Active);
        Assert.Equal(1, exits);
        var hider = Camera.main.GetComponent<PostLoading>().hider;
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
        restart.Enter();
        Frames(2);
        Assert.Equal(1, saver.GetProgress().countOfRestartUsage);
        Frames(65);
        Assert.Equal("Born", Active);
        Assert.False(saver);

        Make<SceneChangeTrigger>(t => { t.sceneName = "Begin"; t.showLoading = true; t.autoActivation = true; t.autoActivationDelay = 0.5f; });
        Frames(100);
        Assert.Equal("LoadingShower", Active);
        Frames(125);
        Assert.Equal("Begin", Active);
    }

    [Fact]
    public void TrophySceneReceivesTheLevelsDataAndHandsOnToTheNextLevel()
    {
        bool seen = false;
        var onLoaded = Make<OnSceneLoadedTrigger>(t => t.todo.AddListener(() => seen = true));
        var menuData = Make<MenuDataTransfer>(m => { m.SlowmotionCount = 2; m.SpeedUpCount = 3; });
        menuData.DontDestroyOnLoad();
        Make<SceneDataTransfer>().TransferToTrophyScene("Begin", LeaderboardId.Chapter1, 0.5f, false);
        Frames(35);
        Assert.Equal("TrophyShower", Active);
        Assert.True(seen);

        var prev = Make<SceneDataGetterText>(g => { g.text = g.gameObject.AddComponent<Text>(); g.param = SceneDataTransfer.Param.prevSceneName; });
        var board = Make<SceneDataGetterText>(g => { g.text = g.gameObject.AddComponent<Text>(); g.param = SceneDataTransfer.Param.leaderboardId; });
        var next = Make<SceneChangeTrigger>(t => t.gameObject.AddComponent<SceneDataGetterNextSceneName>());
        var collector = Make<SceneDataCollector>();
        Assert.Equal("Born", prev.text.text);
        Assert.Equal("leaderboard_chapter_1", board.text.text);
        Assert.Equal("Begin", next.sceneName);

        next.Enter();
        Frames(65);
        Assert.Equal("Begin", Active);
        Assert.Null(Object.FindObjectOfType<SceneDataTransfer>());
        int received = 0;
        var receiver = Make<MenuDataReceiver>(r => { r.onDateReceived = new UnityEvent(); r.onDateReceived.AddListener(() => received++); });
        Assert.Equal(1, received);
        Assert.Equal(3, receiver.MenuData.SpeedUpCount);
    }
}
