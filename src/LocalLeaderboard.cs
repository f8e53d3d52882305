/*
 * Keeps per-level best-time lists, keyed by the expert flag and level number, as JSON strings in
 * UserSettings, with a static in-memory cache in front of them. GetList returns the cached list or
 * decodes the stored JSON. AddEntry adds to that same list, sorts it ascending by time, drops
 * invalid times, trims it to MaxEntries and writes it back. ResetLeaderboards clears the cache and
 * blanks the stored key of each visible level.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles a local leaderboard, storing values locally in the user settings as JSON.
/// </summary>
public class LocalLeaderboard {
	private static Dictionary<string, List<LeaderboardEntryVO>> _cache = new Dictionary<string, List<LeaderboardEntryVO>>();
	
	private const int MaxEntries = 10;
	
	public List<LeaderboardEntryVO> GetList(bool pExpert, int pLevelNum) {
		// For example, expert level 3 gives the key "Leaderboard(True,3)", since a bool formats as
		// True or False.
		string name = string.Format("Leaderboard({0},{1})", pExpert, pLevelNum);
		
		List<LeaderboardEntryVO> results = null;
		if (_cache.ContainsKey(name)) {
			results = _cache[name];
		}
		if (results != null) {
			return results;
		}
		
		results = new List<LeaderboardEntryVO>();
		
		string json = UserSettings.I.GetString(name, string.Empty);
		// An empty list returned here is not cached, so the next call reads UserSettings again
		// until AddEntry caches a list.
		if (string.IsNullOrEmpty(json)) {
			return results;
		}
		
		object decoded = SelvoroJSON.jsonDecode(json);
		if (decoded is List<object>) {
			List<object> col = decoded as List<object>;
			foreach (object o in col) {
				results.Add(LeaderboardEntry.Deserialize((Dictionary<string, object>)o));
			}
		}
		
		_cache.Add(name, results);
		
		return results;
	}
	
	private static int CompareScores(LeaderboardEntryVO x, LeaderboardEntryVO y) {
		// Sorting by ascending time puts the fastest entry first and the slowest last.
		return x.time.CompareTo(y.time);
	}
	
	public void AddEntry(LeaderboardEntryVO entry, bool pExpert, int pLevelNum) {
		List<LeaderboardEntryVO> list = GetList(pExpert, pLevelNum);
		
		list.Add(entry);
		
		//Prevent exceptions if the leaderboards were saved incorrectly.
		list.Sort(CompareScores);
		// Iterating backwards keeps RemoveAt from shifting indices that are still to be checked.
		for (int i=list.Count-1; i>=0; i--) {
			if (float.IsNaN(list[i].time) || list[i].time <= 0) {
				list.RemoveAt(i);
			}
		}
		
		// Trims to at most MaxEntries entries, dropping the slowest.
		while (list.Count > MaxEntries) {
			list.RemoveAt(list.Count - 1);
		}
		
		string name = string.Format("Leaderboard({0},{1})", pExpert, pLevelNum);
		if (_cache.ContainsKey(name)) {
			_cache[name] = list;
		} else {
			_cache.Add(name, list);
		}
		
		List<object> serialized = new List<object>();
		foreach (LeaderboardEntryVO lbe in list) {
			serialized.Add(LeaderboardEntry.Serialize(lbe));
		}
		
		string json = SelvoroJSON.jsonEncode(serialized);
		
		UserSettings.I.SetString(name, json);
	}
	
	public static void ResetLeaderboards() {
		_cache = new Dictionary<string, List<LeaderboardEntryVO>>();
		
		//Delete all leaderboards
		for (int i=1; i<=Constants.VisibleLevelCount; i++) {
			UserSettings.I.SetString(string.Format("Leaderboard({0},{1})", false, i), string.Empty);
			UserSettings.I.SetString(string.Format("Leaderboard({0},{1})", true, i), string.Empty);
		}
	}
}
