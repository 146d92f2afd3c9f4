/*
 * Lists the chapter leaderboards; each value's Description attribute holds its string name.
 */
using System.ComponentModel;

public enum LeaderboardId
{
	[Description("leaderboard_chapter_1")]
	Chapter1,
	[Description("leaderboard_chapter_2")]
	Chapter2,
	[Description("leaderboard_chapter_3")]
	Chapter3
}
