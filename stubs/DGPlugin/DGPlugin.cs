// Stand-in for the more-games service of the Nook edition: the more-games page is only logged, then
// reported closed.
using System;
using UnityEngine;

public class DGPlugin
{
	public enum DGPlatformType { NOOK }

	public static DGPlugin plugin = new DGPlugin();

	public DGPlatformType platformId;
	public event Action OnMoreGamesClosed;

	public void ShowMoreGames()
	{
		Debug.Log("DGPlugin: would show the more-games page for " + platformId);
		if (OnMoreGamesClosed != null)
		{
			OnMoreGamesClosed();
		}
	}
}
