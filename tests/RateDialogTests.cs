/*
 * Checks the LoveMelveNia rate dialog. It stays shown only once the game-start count in
 * PlayerPrefs reaches minimalGameStartsCount. "Later" only hides it, while rating or declining
 * keeps it hidden, even after Host.Reset. Dialog sets the count and creates the dialog, and Reopen
 * activates the object and reports whether it stayed active.
 */
using UnityEngine;
using Xunit;

public class RateDialogTests : GameTest
{
    /// <summary>
    /// Counts onDisable calls.
    /// </summary>
    int hidden;

    LoveMelveNia Dialog(int starts)
    {
        PlayerPrefs.SetInt(Initializer.COUNT_OF_GAME_STARTED, starts);
        return Make<LoveMelveNia>(d =>
        {
            d.minimalGameStartsCount = 3;
            d.onDisable = new UnityEngine.Events.UnityEvent();
            d.onDisable.AddListener(() => hidden++);
        });
    }

    static bool Reopen(LoveMelveNia dialog)
    {
        dialog.gameObject.SetActive(true);
        return dialog.gameObject.activeSelf;
    }

    [Fact]
    public void ShownFromStartCountLaterHidesForNowRatedOpensStore()
    {
        var dialog = Dialog(2);
        // With 2 starts, below the minimum of 3, the dialog turns itself off on start and fires
        // onDisable once.
        Assert.Equal((false, 1), (dialog.gameObject.activeSelf, hidden));

        PlayerPrefs.SetInt(Initializer.COUNT_OF_GAME_STARTED, 3);
        Assert.True(Reopen(dialog));
        dialog.UserDoesntWantToLikeNow();
        Assert.False(dialog.gameObject.activeSelf);
        // "Later" hides the dialog, but the next activation shows it again.
        Assert.True(Reopen(dialog));

        dialog.UserRated();
        // Rating writes the store address to the test output and stops the dialog from staying
        // open afterwards.
        Assert.Contains("market://details?id=com.evil.cogs.game", output.ToString());
        Assert.False(Reopen(dialog));
    }

    [Fact]
    public void NeverMeansNeverAgain()
    {
        var dialog = Dialog(5);
        Assert.True(dialog.gameObject.activeSelf);
        dialog.UserDoesntLike();
        Assert.False(Reopen(dialog));
        Host.Reset();
        // The refusal outlasts Host.Reset: even with 6 starts the dialog stays hidden.
        Assert.False(Dialog(6).gameObject.activeSelf);
    }
}
