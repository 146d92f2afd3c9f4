/*
 * Tests the analytics events written to the captured output. Each check counts output lines
 * containing an exact "[Firebase]" text, so a count of 1 also shows the event was not sent twice.
 * It covers level start and completion with results, the conversion of parameters to numbers, the
 * menu screen event, and the click, key, trigger, dialog and activate-object components. Names are
 * expected with spaces and brackets turned into underscores, as "Pause [Menu]" becomes
 * "Pause_Menu_".
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class AnalyticsTests : GameTest
{
    /// <summary>
    /// Splits everything written to output so far, so a count covers the whole test and not only
    /// the last call.
    /// </summary>
    int Logged(string text) => output.ToString().Split('\n').Count(line => line.Contains(text));

    static void Scene(string name)
    {
        SceneManager.LoadScene(name);
        Frames();
    }

    [Fact]
    public void LevelStartAndCompleteWithResults()
    {
        Scene("New World");
        // The saver gets no characters and no souls, and the completion line later expects zero
        // deaths for both the run and the best.
        var saver = Make<ProgressSaver>(s => { s.characters = new GameObject[0]; s.souls = new List<SoulActor>(); });
        Make<AnalyticsScene>();
        Assert.Equal(1, Logged("[Firebase] SetCurrentScreen New_World class=level"));
        Assert.Equal(1, Logged("[Firebase] LogEvent level_start level=New_World price=coins virtual_currency_name=coins"));

        Frames(30);
        Loading.onPreLoadingScene("New World"); // a restart
        // Score, time and their bests in the expected line come from GetProgress cast to double,
        // so they match what the saver measured; value=150, the stars and the death counts are
        // fixed, and the restart simulated above gives count_of_restart_usage=1.
        saver.CompleteTracking();
        var p = saver.GetProgress();
        Assert.Equal(1, Logged("[Firebase] LogEvent level_complet level=New_World price=coins virtual_currency_name=coins value=150 score=" + (double)p.score +
            " best_score=" + (double)p.bestScore + " time=" + (double)p.time + " best_time=" + (double)p.bestTime +
            " count_of_deaths=0 best_count_of_deaths=0 stars=3 best_stars=3 count_of_restart_usage=1"));
    }

    [Fact]
    public void NumbersAreSentAsNumbers()
    {
        // The int 150 is expected as the long 150L, the float 1.5f as the double 1.5 and the
        // string unchanged, read through the Parameter's non-public Value field.
        var sent = SuperAnalytics.ConvertToParameters(new Dictionary<string, object> { ["value"] = 150, ["time"] = 1.5f, ["level"] = "Map" });
        var value = typeof(Firebase.Analytics.Parameter).GetField("Value", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.Equal(new object[] { 150L, 1.5, "Map" }, sent.Select(p => value.GetValue(p)));
    }

    [Fact]
    public void MenuScreenOpenWithCoins()
    {
        Scene("Map");
        Make<AnalyticsScene>();
        Assert.Equal(1, Logged("[Firebase] SetCurrentScreen Map class=screen"));
        // The value must equal the wallet's coin count as it is when checked.
        Assert.Equal(1, Logged("[Firebase] LogEvent screen_open level=Map virtual_currency_name=coins value=" + Wallet.Coins));
    }

    [Fact]
    public void ClicksKeysTriggersAndDialogsWithTrimmedNames()
    {
        Scene("New World");
        var button = Make<AnalyticsButton>();
        button.gameObject.name = "Play";
        // The click is delivered straight to the component with a fresh PointerEventData, with no
        // event system involved.
        button.OnPointerClick(new PointerEventData());
        Assert.Equal(1, Logged("[Firebase] LogEvent click level=New_World game_object=Play"));

        Make<AnalyticsKeyboard>();
        // One frame before and one after pressing A, and the key event names the key in lower
        // case.
        Frames();
        Host.SetKey(KeyCode.A, true);
        Frames();
        Assert.Equal(1, Logged("[Firebase] LogEvent key level=New_World game_object=AnalyticsKeyboard action=a"));

        var trigger = Make<AnalyticsTrigger>(t => { t.once = true; t.action = "door"; });
        var player = new GameObject("Hero") { tag = "Player" }.AddComponent<Collider2D>();
        var rock = new GameObject("Rock").AddComponent<Collider2D>();
        // With once set, three entries (the untagged rock, then the Player-tagged hero twice) must
        // give a single trigger event.
        foreach (var other in new Collider2D[] { rock, player, player }) trigger.SendMessage("OnTriggerEnter2D", other);
        Assert.Equal(1, Logged("LogEvent trigger level=New_World game_object=AnalyticsTrigger action=door"));

        var dialog = Make<Dialog>();
        dialog.gameObject.name = "Pause [Menu]";
        dialog.Open();
        dialog.Close();
        // A second Close after one Open must not log a second hide.
        dialog.Close();
        Assert.Equal(1, Logged("[Firebase] LogEvent show_Pause_Menu_ level=New_World game_object=Pause_Menu_"));
        Assert.Equal(1, Logged("[Firebase] LogEvent hide_Pause_Menu_ level=New_World game_object=Pause_Menu_"));

        var shown = Make<AnalyticsActivateObject>();
        // Deactivating the freshly made object must leave exactly one show and one hide, each
        // using the object's name as its action.
        shown.gameObject.SetActive(false);
        Assert.Equal(1, Logged("LogEvent show_AnalyticsActivateObject level=New_World game_object=AnalyticsActivateObject action=AnalyticsActivateObject"));
        Assert.Equal(1, Logged("LogEvent hide_AnalyticsActivateObject level=New_World game_object=AnalyticsActivateObject action=AnalyticsActivateObject"));
    }
}
