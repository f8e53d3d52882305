// Stand-in for the analytics service: each event is logged with its values instead of sent.
using UnityEngine;

public static class DarkNebulaMetrics
{
	public static void StartGame()
	{
		Log("StartGame");
	}

	public static void Died(int pLevel, Vector3 pPosition, bool pExpert)
	{
		Log("Died level=" + pLevel + " position=" + pPosition + " expert=" + pExpert);
	}

	public static void EndLevel(int pLevel, bool pExpert)
	{
		Log("EndLevel level=" + pLevel + " expert=" + pExpert);
	}

	public static void BuyUnlockAllLevels(int pMaxLevelBefore)
	{
		Log("BuyUnlockAllLevels maxLevelBefore=" + pMaxLevelBefore);
	}

	private static void Log(string pEvent)
	{
		Debug.Log("Metrics: " + pEvent);
	}
}
