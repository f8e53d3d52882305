using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Turns leaderboard entries into SelvoroJSON objects and back; decoded numbers come back as
/// double.
/// </summary>
public static class LeaderboardEntry
{
	public static Dictionary<string, object> Serialize(LeaderboardEntryVO pEntry)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		// The date is kept as round-trip text, since a double cannot hold its ticks exactly.
		dictionary["date"] = pEntry.date.ToString("o", CultureInfo.InvariantCulture);
		dictionary["time"] = (double)pEntry.time;
		dictionary["name"] = pEntry.name;
		dictionary["expert"] = pEntry.expert;
		dictionary["star"] = (double)pEntry.star;
		return dictionary;
	}

	public static LeaderboardEntryVO Deserialize(Dictionary<string, object> pDictionary)
	{
		LeaderboardEntryVO entry = new LeaderboardEntryVO();
		entry.date = DateTime.Parse((string)pDictionary["date"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		entry.time = Convert.ToSingle(pDictionary["time"]);
		entry.name = (string)pDictionary["name"];
		entry.expert = (bool)pDictionary["expert"];
		entry.star = Convert.ToInt32(pDictionary["star"]);
		return entry;
	}
}
