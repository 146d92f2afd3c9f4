/*
 * Checks that ProgressSaver records a level run, saves it per scene and keeps best values across
 * runs. Also checks how Progress turns caught lights into stars and coins. Level builds a scene's
 * pieces by hand and stores the player, souls and saver in fields. Die and Catch then drive the
 * player through Unity messages, so the counters change without real physics. The second part
 * tests Progress values directly, with no scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ProgressTests : GameTest
{
    /// <summary>
    /// Set by Level and read by Die, Catch and the assertions. Each call to Level replaces all
    /// three.
    /// </summary>
    Collider2D player;
    Collider2D[] souls;
    ProgressSaver saver;

    // A level as its scene holds it: camera, checkpoint, killer, four souls, the player and the ProgressSaver.
    void Level(string scene)
    {
        SceneManager.LoadScene(scene);
        Frames(1);
        GameStartTests.MainCamera();
        var respawn = Make<CheckPointRespawn>();
        // Four souls tagged "Soul", each with a SoulActor whose coins label is a TextMesh.
        souls = Enumerable.Range(0, 4).Select(i => Make<Collider2D>(c =>
        {
            c.tag = "Soul";
            c.gameObject.AddComponent<SoulActor>().coins = c.gameObject.AddComponent<TextMesh>();
        })).ToArray();
        player = Make<Collider2D>(c =>
        {
            c.tag = "Player";
            c.gameObject.AddComponent<CollisionDetector>();
            c.gameObject.AddComponent<SoulCatcher>();
            var died = c.gameObject.AddComponent<DiedEvent>();
            died.enabled = false;
            var life = c.gameObject.AddComponent<Life>();
            life.removebleColliders = new Collider[0];
            life.removebleColliders2D = new Collider2D[0];
            life.diedEvent = died;
        });
        Make<CheckPointTrigger>(t => t.checkPointRespawn = respawn).SendMessage("OnTriggerEnter2D", player);
        saver = Make<ProgressSaver>(s => { s.characters = new[] { player.gameObject }; s.souls = souls.Select(c => c.GetComponent<SoulActor>()).ToList(); });
        Frames(1);
    }

    void Die()
    {
        Make<SuperKiller>().SendMessage("OnTriggerEnter2D", player);
        Frames(60);
    }

    void Catch(int count)
    {
        foreach (var soul in souls.Take(count)) player.SendMessage("OnTriggerEnter2D", soul);
    }

    [Fact]
    public void CompletedLevelSavesItsProgressAndASecondRunKeepsTheBests()
    {
        Assert.Empty(ProgressSaver.GetSavedSceneNames());
        // Nothing is saved yet. Loading this scene does not add it to the saved names; only
        // CompleteTracking does, as the later check shows.
        ProgressSaver.ForceLoad("Born");
        Level("Born");
        // Empty object lists make the pause change nothing but the pause count.
        var pause = Make<PauseMenu>(p => { p.activateInPauseObjects = p.deactivateInPauseObjects = new GameObject[0]; });
        pause.OnPause();
        pause.OnResume();
        Die();
        Catch(3);
        // Catching soul 0 a second time must not count, so the catches stay at 3.
        player.SendMessage("OnTriggerEnter2D", souls[0]);
        Die();
        // A collision with any other collider counts once.
        player.SendMessage("OnCollisionEnter2D", new Collision2D { collider = Make<Collider2D>() });
        Frames(30);
        saver.CompleteTracking();

        var saved = ProgressSaver.ForceLoad("Born");
        Assert.Equal(2, saved.countOfDeath);
        Assert.Equal(3, saved.countOfCatchedLights);
        Assert.Equal(4, saved.totalCountOfLights);
        Assert.Equal(1, saved.countOfCollision);
        Assert.Equal(1, saved.countOfPauseUsage);
        Assert.True(saved.time > 2f);
        // The score follows 4500 + (120 - time) × 100 + 8000. For a time of 30 that gives 4500 +
        // 9000 + 8000 = 21500.
        Assert.Equal(4500 + (120 - saved.time) * 100 + 8000, saved.score, 2);
        Assert.Equal(saved.score, saved.bestScore);
        // 3 of 4 lights give 2 stars, per the table in the next test.
        Assert.Equal(2, saved.CountOfStars());
        Assert.Equal(new List<string> { "Born" }, ProgressSaver.GetSavedSceneNames());

        // In the second run, with one light and no deaths, current counts come from this run while
        // the best fields keep the better value of either run.
        Level("Born");
        Catch(1);
        saver.CompleteTracking();
        saved = ProgressSaver.ForceLoad("Born");
        Assert.Equal(1, saved.CountOfStars());
        // CountOfStars(true) uses the best count of 3 lights, which gives 2 stars.
        Assert.Equal(2, saved.CountOfStars(true));
        Assert.Equal(3, saved.bestCountOfCatchedLights);
        Assert.Equal(0, saved.bestCountOfDeath);
        // The total adds both runs: 3 + 1 = 4.
        Assert.Equal(4, saved.totalCountOfCachedLights);
        Assert.Equal(2, saved.countOfCompletion);
        Assert.True(saved.bestScore > saved.score);

        // After the save file is overwritten with a GameObject, ForceLoad still returns 2
        // completions.
        FileUtils.SaveFile(ProgressSaver.GetFileName("Born"), player.gameObject);
        Assert.Equal(2, ProgressSaver.ForceLoad("Born").countOfCompletion);
    }

    [Fact]
    public void StarsFollowTheShareOfLightsAndAnUnfinishedRunPaysNothing()
    {
        var progress = new Progress { totalCountOfLights = 4, time = 30 };
        // The pairs give stars by lights caught out of 4: 0→0, 1→1, 2→1, 3→2, 4→3.
        foreach (var (lights, stars) in new[] { (0, 0), (1, 1), (2, 1), (3, 2), (4, 3) })
        {
            progress.countOfCatchedLights = lights;
            Assert.Equal(stars, progress.CountOfStars());
        }
        progress.bestCountOfCatchedLights = 1;
        Assert.Equal(1, progress.CountOfStars(true));
        // With no lights in the level, a run with time 30 gets 3 stars, while time 0 gets none.
        Assert.Equal(3, new Progress { time = 30 }.CountOfStars());
        Assert.Equal(0, new Progress().CountOfStars());

        // With time 0, four caught lights still earn 0 coins.
        Assert.Equal(0, new Progress { countOfCatchedLights = 4 }.CalculateCoins());
    }
}
