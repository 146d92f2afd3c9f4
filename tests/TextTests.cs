/*
 * Checks localized text components. Subtitles show each localized line for its set time, then
 * clear the text and raise onDone, and while they run they lift a companion "upper" object by its
 * bottom offset. Starting up switches to the system language only when the localization terms have
 * it. Other text components show the current scene name and, once the game service connects, the
 * player's name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class TextTests : GameTest
{
    static Subtitle Line(string key, float time)
    {
        var text = new LocalizedString();
        // The localization key is a private field, so reflection sets it so that each line
        // resolves its own term.
        typeof(LocalizedString).GetField("_KEY", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(text, key);
        return new Subtitle { localizedString = text, time = time };
    }

    [Fact]
    public void SubtitlesShowEachLineForItsTimeThenEndRaisingTheirObject()
    {
        var upper = Make<SubtitlesObjectUpper>(u =>
        {
            u.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, 20);
            u.bottomOffset = 100;
            u.speed = 60;
        }).GetComponent<RectTransform>();
        int done = 0;
        var subtitles = Make<Subtitles>(s =>
        {
            s.textField = Make<Text>();
            s.onDone = new UnityEvent();
            s.onDone.AddListener(() => done++);
            s.subtitles = new List<Subtitle> { Line("UI_TEXT_YES", 1), Line("UI_TEXT_NO", 0.5f) };
        });
        var seen = new List<string>();
        foreach (var frames in new[] { 30, 40, 30 })
        {
            Frames(frames);
            seen.Add(subtitles.textField.text);
        }
        // Samples taken at frames 30, 70 and 100 show "Yes" for its 1 s, "No" for 0.5 s, then
        // empty text once the list ends.
        Assert.Equal(new[] { "Yes", "No", "" }, seen);
        Assert.Equal(1, done);
        // After the run ends, the upper is back at its first position.
        Assert.Equal(new Vector2(30, 20), upper.anchoredPosition);

        subtitles.enabled = true;
        Frames(1);
        Assert.Equal("Yes", subtitles.textField.text);
        // Turning the subtitles on again restarts the list and moves the upper up by bottomOffset,
        // from y 20 to 120.
        Assert.Equal(new Vector2(30, 120), upper.anchoredPosition);
        // A subtitle that began while the upper was off does not count when it ends.
        subtitles.enabled = false;
        upper.gameObject.SetActive(false);
        subtitles.enabled = true;
        upper.gameObject.SetActive(true);
        subtitles.enabled = false;
        subtitles.enabled = true;
        Frames(1);
        Assert.Equal(new Vector2(30, 120), upper.anchoredPosition);
    }

    [Fact]
    public void StartMakesTheSystemLanguageCurrentOnlyWhereTheTermsHoldIt()
    {
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            var before = LocalizationManager.CurrentLanguage;
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Make<AutoLanguageSelector>();
            // German is not among the terms, so the current language stays as it was and "Yes" is
            // still resolved.
            Assert.Equal(before, LocalizationManager.CurrentLanguage);
            Assert.Equal("Yes", Line("UI_TEXT_YES", 1).localizedString.Text);

            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            Make<AutoLanguageSelector>();
            Assert.Equal("English", LocalizationManager.CurrentLanguage);
        }
        finally
        {
            // Restores the process-wide culture so other tests are not affected.
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void TextsShowTheSceneAndPlayerNames()
    {
        Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", "Tester");
        try
        {
            var scene = Make<TextSceneName>(t => t.gameObject.AddComponent<Text>());
            var player = Make<TextPlayerNameShower>();
            player.GetComponent<Text>().text = "?";
            Frames(1);
            // Until the service connects, the player name text is cleared rather than left as "?".
            Assert.Equal(("Scene", ""), (scene.GetComponent<Text>().text, player.GetComponent<Text>().text));
            UM_GameServiceManager.Instance.Connect();
            Frames(2);
            Assert.Equal("Tester", player.GetComponent<Text>().text);
        }
        finally
        {
            // Removing the variable keeps this player name out of later tests.
            Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", null);
        }
    }
}
