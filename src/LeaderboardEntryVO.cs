using System;

/// <summary>
/// One run on a local leaderboard.
/// </summary>
public class LeaderboardEntryVO
{
	public DateTime date;
	public float time;
	public string name;
	public bool expert;
	public int star;
}
