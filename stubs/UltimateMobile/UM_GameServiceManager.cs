// Stand-in for Ultimate Mobile's game services (UM_GameServiceManager and its result types, Google Play Games
// behind it): not the real plugin. Nothing is sent; each call prints one line. Connect connects on the next frame
// with a player named by the setting GAME_PLAYER_NAME (default "Player"); achievements and leaderboard scores are
// kept for the session (on the singleton, so Host.Reset clears them). A submitted score is answered on the next
// frame by ActionScoreSubmitted; the current player score is the last one submitted, its Rank (0 = best, the game
// shows Rank + 1) counts the scores submitted to that leaderboard this session that are higher.
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;

public enum UM_ConnectionState
{
    DISCONNECTED,
    CONNECTING,
    CONNECTED
}

public enum UM_TimeSpan
{
    ALL_TIME
}

public enum UM_CollectionType
{
    PUBLIC
}

public class UM_Player
{
    public string Name { get; internal set; }
}

public class UM_Score
{
    public int Rank { get; internal set; }
}

public class UM_Error
{
    public int Code { get; internal set; }
    public string Description { get; internal set; }
}

public class UM_Leaderboard
{
    internal readonly List<long> scores = new List<long>();

    public bool IsValid => true;
    public bool CurrentPlayerScoreLoaded => scores.Count > 0;

    /// <summary>
    /// Unlike the service, timeSpan and collection are ignored, and the rank comes only from this
    /// session's submissions. For example, after scores 50, 80, 30 the current score is 30 and two
    /// are higher, so Rank is 2.
    /// </summary>
    public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan, UM_CollectionType collection)
    {
        if (scores.Count == 0)
            return null;
        long current = scores[scores.Count - 1];
        return new UM_Score { Rank = scores.Count(s => s > current) };
    }
}

public class UM_LeaderboardResult
{
    public bool IsSucceeded { get; internal set; }
    public UM_Error Error { get; internal set; }
    public UM_Leaderboard Leaderboard { get; internal set; }
}

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;
    public static event Action<UM_ConnectionState> OnConnectionStateChnaged;
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

    static UM_GameServiceManager()
    {
        Host.OnReset += () =>
        {
            OnPlayerConnected = null;
            OnPlayerDisconnected = null;
            OnConnectionStateChnaged = null;
            ActionScoreSubmitted = null;
        };
    }

    private UM_ConnectionState state = UM_ConnectionState.DISCONNECTED;
    private readonly Dictionary<string, float> achievements = new Dictionary<string, float>();
    private readonly Dictionary<string, UM_Leaderboard> leaderboards = new Dictionary<string, UM_Leaderboard>();
    private readonly List<Action> answers = new List<Action>();

    public bool IsConnected => state == UM_ConnectionState.CONNECTED;
    public UM_Player Player { get; private set; }

    /// <summary>
    /// No sign-in screen opens and connecting never fails. Nothing here ever disconnects, so
    /// OnPlayerDisconnected is never raised.
    /// </summary>
    public void Connect()
    {
        Console.WriteLine("[UltimateMobile] Connect");
        if (state != UM_ConnectionState.DISCONNECTED)
            return;
        SetState(UM_ConnectionState.CONNECTING);
        answers.Add(() =>
        {
            Player = new UM_Player { Name = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME") ?? "Player" };
            Console.WriteLine("[UltimateMobile] connected as " + Player.Name);
            SetState(UM_ConnectionState.CONNECTED);
            OnPlayerConnected?.Invoke();
        });
    }

    private void SetState(UM_ConnectionState value)
    {
        state = value;
        OnConnectionStateChnaged?.Invoke(value);
    }

    private void Update()
    {
        var due = answers.ToArray();
        answers.Clear();
        foreach (var answer in due)
            answer();
    }

    public void UnlockAchievement(string id)
    {
        Console.WriteLine("[UltimateMobile] UnlockAchievement " + id);
        achievements[id] = 100f;
    }

    public void IncrementAchievement(string id, float percentages)
    {
        achievements[id] = Math.Min(100f, GetAchievementProgress(id) + percentages);
        Console.WriteLine("[UltimateMobile] IncrementAchievement " + id + " +" + percentages + " -> " + achievements[id]);
    }

    public float GetAchievementProgress(string id)
    {
        float progress;
        return achievements.TryGetValue(id, out progress) ? progress : 0f;
    }

    /// <summary>
    /// context is only printed, not stored with the score.
    /// </summary>
    public void SubmitScore(string leaderboardId, long score, long context)
    {
        Console.WriteLine("[UltimateMobile] SubmitScore " + leaderboardId + " score=" + score + " context=" + context);
        var result = new UM_LeaderboardResult { Leaderboard = GetLeaderboard(leaderboardId), IsSucceeded = IsConnected };
        if (!IsConnected)
            result.Error = new UM_Error { Code = 1, Description = "Not connected" };
        answers.Add(() =>
        {
            if (result.IsSucceeded)
                result.Leaderboard.scores.Add(score);
            ActionScoreSubmitted?.Invoke(result);
        });
    }

    public UM_Leaderboard GetLeaderboard(string leaderboardId)
    {
        UM_Leaderboard leaderboard;
        if (!leaderboards.TryGetValue(leaderboardId, out leaderboard))
            leaderboards[leaderboardId] = leaderboard = new UM_Leaderboard();
        return leaderboard;
    }

    public void ShowAchievementsUI()
    {
        Console.WriteLine("[UltimateMobile] ShowAchievementsUI");
    }

    public void ShowLeaderBoardsUI()
    {
        Console.WriteLine("[UltimateMobile] ShowLeaderBoardsUI");
    }

    public void ShowLeaderBoardUI(string leaderboardId)
    {
        Console.WriteLine("[UltimateMobile] ShowLeaderBoardUI " + leaderboardId);
    }
}
