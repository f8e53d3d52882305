/*
 * Checks the game's data helpers directly rather than through its menus. It covers how the local
 * leaderboard filters, sorts and stores times, how language lookup and its table parser behave,
 * how audio plays and mutes per id, and how the object pool grows. Several facts read back what
 * UserSettings or Storage wrote, to show that a value was persisted and not only held in memory.
 */
using System;
using System.Collections;
using System.Linq;
using EVDAFEN;
using UnityEngine;
using Xunit;

/// <summary>Leaderboards, language tables, audio, pools and storage, as the scripts use them.</summary>
public class DataRuleTests : GameTest
{
	/// <summary>
	/// Every entry has the same name, date and star, so the only difference between entries is the
	/// time the test passes in.
	/// </summary>
	private static LeaderboardEntryVO Entry(float pTime)
	{
		return new LeaderboardEntryVO { time = pTime, name = "ACE", date = DateTime.Now, star = 3 };
	}

	[Fact]
	public void LeaderboardKeepsTheTenFastestValidTimesPerMode()
	{
		LocalLeaderboard board = new LocalLeaderboard();
		// NaN, zero and negative times are offered next to valid ones. Only the three positive
		// times come back, and they come back in ascending order.
		foreach (float time in new[] { 50f, 30f, float.NaN, 0f, -4f, 40f })
		{
			board.AddEntry(Entry(time), false, 1);
		}
		Assert.Equal(new[] { 30f, 40f, 50f }, board.GetList(false, 1).Select(e => e.time));
		for (int i = 0; i < 10; i++)
		{
			// Adds 66 down to 57. With 30, 40 and 50 already stored there are thirteen valid
			// times, so the three slowest (64, 65, 66) drop off and ten remain.
			board.AddEntry(Entry(66 - i), false, 1);
		}
		Assert.Equal(new[] { 30f, 40f, 50f, 57f, 58f, 59f, 60f, 61f, 62f, 63f }, board.GetList(false, 1).Select(e => e.time));
		// Entries added for normal mode stay out of the expert list for the same level.
		Assert.Empty(board.GetList(true, 1));
	}

	[Fact]
	public void LeaderboardStoredAsSomethingElseStartsEmptyAndIsRewritten()
	{
		// Stores a JSON object, not an array, under the key this board reads for normal level 2.
		// The board must start empty, and the next AddEntry must overwrite the value with an
		// array.
		UserSettings.I.SetString("Leaderboard(False,2)", "{\"time\":3}");
		LocalLeaderboard board = new LocalLeaderboard();
		Assert.Empty(board.GetList(false, 2));
		board.AddEntry(Entry(20), false, 2);
		Assert.StartsWith("[", UserSettings.I.GetString("Leaderboard(False,2)"));
	}

	[Theory]
	[InlineData(SystemLanguage.Spanish, "NUEVA PARTIDA")]
	[InlineData(SystemLanguage.Unknown, "NEW GAME")]
	public void EachLanguageReadsItsTableAndOthersReadEnglish(SystemLanguage pLanguage, string pText)
	{
		Language.SetLanguage(pLanguage);
		Assert.Equal(pText, Language.Get("NEW GAME"));
	}

	[Fact]
	public void MissingIdsShowMarkedAndEveryPercentDTakesTheNumber()
	{
		Language.SetLanguage(SystemLanguage.English);
		// An unknown id comes back with a leading question mark. "%d OF %d" with one argument
		// fills both markers with 7 and is still marked, because that text has no table entry.
		Assert.Equal("?NO SUCH TEXT", Language.Get("NO SUCH TEXT"));
		Assert.Equal("2 LIVES LEFT", Language.Get("%d LIVES LEFT", 2));
		Assert.Equal("?7 OF 7", Language.Get("%d OF %d", 7));
	}

	[Fact]
	public void ParserKeepsOnlyLinesOfQuotedPairs()
	{
		// Only B and F survive. A is on a comment line, C's key is unquoted, D has no value, and E
		// starts with a space. B shows that a trailing semicolon is accepted, and F shows that
		// spacing around the equals sign and a CRLF ending are accepted.
		Hashtable table = DarkNebulaStringParser.Parse("// \"A\" = \"comment\"\n\"B\" = \"two\";\nC = \"three\"\n\"D\" alone\n\n \"E\" = \"indented\"\n\"F\"=\"tight\"\r\n");
		Assert.Equal(new[] { "B", "F" }, table.Keys.Cast<string>().OrderBy(k => k));
		Assert.Equal("two", table["B"]);
		Assert.Equal("tight", table["F"]);
	}

	[Fact]
	public void EachIdPlaysOneSoundAtATime()
	{
		AudioClip first = Host.MakeClip("First", 1), second = Host.MakeClip("Second", 1);
		// A second play on "fx" while the first one-second clip still sounds is ignored, while a
		// different id plays on its own. After 1.1 s the first clip has ended and the id takes the
		// new clip.
		EVDAFEN.Audio.Play("fx", first, Vector3.zero);
		EVDAFEN.Audio.Play("fx", second, Vector3.zero);
		EVDAFEN.Audio.Play("other", second, Vector3.zero);
		Assert.Same(first, EVDAFEN.Audio.GetAudioUnit("fx").AudioSource.clip);
		Assert.True(EVDAFEN.Audio.IsSoundPlaying("other"));
		Play("wait 1.1");
		Assert.False(EVDAFEN.Audio.IsSoundPlaying("fx"));
		EVDAFEN.Audio.Play("fx", second, Vector3.zero);
		Assert.Same(second, EVDAFEN.Audio.GetAudioUnit("fx").AudioSource.clip);
	}

	[Fact]
	public void MutesAreStoredAndApplied()
	{
		// The music mute is written into storage before any audio call, so the crossfade finds
		// music already muted and starts nothing.
		Storage.settings.Set("_muteMusic", true, true);
		AudioClip clip = Host.MakeClip("Clip", 1);
		EVDAFEN.Audio.PlayMusicWithCrossFade(clip, 1);
		Assert.False(EVDAFEN.Audio.IsSoundPlaying("_music_"));
		EVDAFEN.Audio.Play("fx", clip, Vector3.zero);
		AudioSource fx = EVDAFEN.Audio.GetAudioUnit("fx").AudioSource;
		// Muting effects silences a source that is already playing and saves "_muteSound". An
		// effect started while muted does not play, and unmuting brings the volume back to 1.
		EVDAFEN.Audio.IsSoundEffectsMuted = true;
		Assert.Equal(0f, fx.volume);
		Assert.True(Storage.settings.GetBool("_muteSound"));
		EVDAFEN.Audio.Play("fx2", clip, Vector3.zero);
		Assert.False(EVDAFEN.Audio.IsSoundPlaying("fx2"));
		EVDAFEN.Audio.IsSoundEffectsMuted = false;
		Assert.Equal(1f, fx.volume);
		EVDAFEN.Audio.IsMusicMuted = false;
		Assert.False(Storage.settings.GetBool("_muteMusic"));
		EVDAFEN.Audio.PlayMusicWithCrossFade(clip, 1);
		Assert.True(EVDAFEN.Audio.IsSoundPlaying("_music_"));
	}

	[Fact]
	public void ObjectPoolGrowsPastItsPreparedObjectsAndHandsBackReturnedOnes()
	{
		// The level scene supplies the pool's prepared objects. All eleven particles requested are
		// distinct and non-null, and a particle that has been returned is the next one handed out.
		Load("level1-1");
		Particle[] taken = Enumerable.Range(0, 11).Select(i => ObjectPool.instance.GetObjectForType<Particle>()).ToArray();
		Assert.DoesNotContain(null, taken);
		Assert.Equal(11, taken.Distinct().Count());
		ObjectPool.instance.PoolObject(taken[3]);
		Assert.Same(taken[3], ObjectPool.instance.GetObjectForType<Particle>());
	}
}
