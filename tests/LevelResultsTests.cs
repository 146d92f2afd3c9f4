/*
 * Plays a level of four souls to the finish and then checks the results panel built over it. It
 * covers stars, score, best score, coins with any bonus multiplier, the seeds needed per star, and
 * paying the coins into the Wallet. Completed leaves the panel inactive and Show parents each
 * component under it, so all of them start together when the panel is activated.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelResultsTests : GameTest
{
    GameObject panel;

    // A level of four souls, the player catching `caught` of them and reaching the finish; the results panel still hidden.
    ProgressSaver Completed(string scene, int caught)
    {
        SceneManager.LoadScene(scene);
        Frames(1);
        var player = Make<SoulCatcher>(c => { c.gameObject.AddComponent<CollisionDetector>(); c.gameObject.AddComponent<DiedEvent>().enabled = false; });
        var souls = Enumerable.Range(0, 4).Select(i => Make<SoulActor>(a =>
        {
            a.tag = "Soul";
            a.coins = a.gameObject.AddComponent<TextMesh>();
            a.gameObject.AddComponent<Collider2D>();
        })).ToList();
        var saver = Make<ProgressSaver>(s => { s.characters = new[] { player.gameObject }; s.souls = souls; });
        // The first `caught` souls are caught by sending them into the player's trigger, then 60
        // frames pass, one second at the default frame time, before tracking ends.
        foreach (var soul in souls.Take(caught)) player.SendMessage("OnTriggerEnter2D", soul.GetComponent<Collider2D>());
        Frames(60);
        saver.CompleteTracking();
        panel = new GameObject("Results");
        panel.SetActive(false);
        return saver;
    }

    T Show<T>(System.Action<T> setup = null) where T : Component => Make(setup, panel.transform);

    static GameObject Hidden()
    {
        var go = new GameObject("Star");
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void ResultsShowTheStarsScoreAndCoinsOfTheRunAndPayTheCoins()
    {
        var progress = Completed("Born", 3).GetProgress();
        var shown = new[] { Hidden(), Hidden(), Hidden() };
        for (int i = 0; i < 3; i++)
        {
            var star = shown[i];
            Show<StarShower>(s =>
            {
                s.star = (StarShower.StarNumber)i;
                s.autoRefresh = true;
                s.onActive = new UnityEvent();
                s.onActive.AddListener(() => star.SetActive(true));
                s.onDisabled = new UnityEvent();
            });
        }
        var levelStars = Show<LevelStars>(s => { s.currentScene = true; s.stars = new[] { Hidden(), Hidden(), Hidden() }; });
        var score = Show<TextLevelScore>();
        var best = Show<TextLevelBestScore>();
        var coins = Show<TextLevelCoins>();
        var seeds = Enumerable.Range(0, 3).Select(i =>
        {
            var canvas = Show<Canvas>();
            var group = canvas.gameObject.AddComponent<CanvasGroup>();
            return Make<TextSeedsPerStar>(t => { t.star = (TextSeedsPerStar.Star)i; t.canvas = canvas; t.canvasGroup = group; }, canvas.transform);
        }).ToArray();
        var pay = Show<Button>();
        pay.onClick.AddListener(Make<LevelCoins>().Increase);
        // Sets the wallet to exactly 1000 whatever value it held before, so the payment lands at
        // 1195.
        Wallet.AddCoins(1000 - Wallet.Coins);

        panel.SetActive(true);
        levelStars.Show();
        best.Refresh();
        Frames(1);
        // Catching 3 of the 4 souls shows the first two stars, through StarShower and through
        // LevelStars alike.
        Assert.Equal(new[] { true, true, false }, shown.Select(s => s.activeSelf));
        Assert.Equal(new[] { true, true, false }, levelStars.stars.Select(s => s.activeSelf));
        var expected = Mathf.RoundToInt(progress.score);
        Assert.True(expected > 12000);
        Assert.Equal(TextUtils.Score(expected), score.GetComponent<Text>().text);
        Assert.Equal(TextUtils.Coins(expected), best.GetComponent<Text>().text);
        // The run pays 195 coins; the seed counters read 1, 3 and 4 of the 4 souls needed for each
        // star.
        Assert.Equal("+ 195", coins.GetComponent<Text>().text);
        Assert.Equal(new[] { "1 / 4", "3 / 4", "4 / 4" }, seeds.Select(s => s.GetComponent<Text>().text));

        // After 320 frames, only the third star's seed canvas has been raised to sorting order 17,
        // detached from its parent and made fully opaque.
        Frames(320);
        Assert.Equal(new[] { 0, 0, 17 }, seeds.Select(s => s.canvas.sortingOrder));
        Assert.Null(seeds[2].canvas.transform.parent);
        Assert.Equal(1f, seeds[2].canvasGroup.alpha);

        pay.OnPointerClick(null);
        // Clicking pay adds the 195 shown: 1000 + 195 = 1195.
        Assert.Equal(1195, Wallet.Coins);
    }

    [Fact]
    public void BonusLevelCoinsCountUpWhilePausedAndLevelStarsUseTheSameRatiosAsStarShower()
    {
        // Freliora with one of four souls caught gives one star from both components and a coins
        // text with an x1.5 multiplier.
        Completed("Freliora", 1);
        var starShower = Show<StarShower>(s => { s.onActive = new UnityEvent(); s.onDisabled = new UnityEvent(); });
        int stars = 0;
        starShower.onActive.AddListener(() => stars++);
        var levelStars = Show<LevelStars>(s => { s.currentScene = true; s.stars = new[] { Hidden(), Hidden(), Hidden() }; });
        var coins = Show<TextLevelCoins>(t => t.gameObject.AddComponent<TextNumberAnimator>());
        // With time stopped the count still rises: it is partway after 30 frames and reaches 173
        // after 61.
        Time.timeScale = 0;

        panel.SetActive(true);
        starShower.Refresh();
        levelStars.Show();
        Assert.Equal(1, stars);
        Assert.Equal(new[] { true, false, false }, levelStars.stars.Select(s => s.activeSelf));
        Frames(30);
        var text = coins.GetComponent<Text>().text;
        Assert.StartsWith("+ 8", text);
        Assert.EndsWith(" (x1.5)", text);
        Frames(31);
        Assert.Equal("+ 173 (x1.5)", coins.GetComponent<Text>().text);
    }
}
