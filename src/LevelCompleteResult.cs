/// <summary>
/// The outcome of a finished level, handed from the level to the level complete and post complete
/// screens.
/// </summary>
public struct LevelCompleteResult
{
	public int LevelNum;
	public float CompletionTime;
	public StarValue Star;
	public bool Expert;
	public int OrbsCollected;
	public int OrbsOnLevel;
	public int PlayerLivesLost;
	public int PlayerLostShields;
}
