// Stand-in for the Facebook sign-in and wall-post service: signing in needs no network, and each post is
// logged instead of sent.
using UnityEngine;

public static class DarkNebulaFacebook
{
	private static bool _isLoggedIn;

	public static bool IsLoggedIn
	{
		get { return _isLoggedIn; }
	}

	public static void AssertLoggedIn()
	{
		if (!_isLoggedIn)
		{
			_isLoggedIn = true;
			Debug.Log("Facebook: signed in");
		}
	}

	public static void Logout()
	{
		_isLoggedIn = false;
		Debug.Log("Facebook: signed out");
	}

	public static void PostLevelComplete(int pEpisode, int pLevel, float pTime, bool pExpert, StarValue pStar)
	{
		Post("Completed episode " + pEpisode + " level " + pLevel + (pExpert ? " (expert)" : " (normal)") + " in " + pTime.ToString("0.00") + " s with a " + pStar + " star.");
	}

	public static void PostDemonToStream()
	{
		Post("Earned gold stars on every level in expert mode.");
	}

	public static void PostTrueMasterToStream()
	{
		Post("Earned gold stars on every level.");
	}

	private static void Post(string pMessage)
	{
		Debug.Log("Facebook: would post to the wall: " + pMessage);
	}
}
