using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Up to ten leaderboard rows of position, name and time, with a NORMAL/EXPERT flipper that asks
/// for the other list.
/// </summary>
public class LeaderboardView : MonoBehaviour
{
	public delegate void HandlerDelegate(bool expert);
	public event HandlerDelegate EventDifficultyChanged;
	
	public GameObject Flipper;
	
	/// <summary>
	/// One text a row in each column, top row first.
	/// </summary>
	public GameObject[] PositionTexts,
						NameTexts,
						TimeTexts;
	
	private void Start()
	{
		Flipper.GetComponent<FlipperButton>().EventValueChanged += OnFlipperValueChanged;
	}
	
	private void OnFlipperValueChanged(bool value)
	{
		if(EventDifficultyChanged != null)
		{
			EventDifficultyChanged(value);
		}
	}
	
	/// <summary>
	/// Shows the entries in the order given. Empty rows are hidden by their renderers, so they stay
	/// hidden when the screen is reactivated.
	/// </summary>
	public void SetList(List<LeaderboardEntryVO> pEntries, bool pExpert)
	{
		Flipper.GetComponent<FlipperButton>().Init(pExpert, "EXPERT", "NORMAL", "DIFFICULTY");
		
		for(int i = 0; i < PositionTexts.Length; i++)
		{
			bool shown = i < pEntries.Count;
			if(shown)
			{
				PositionTexts[i].GetComponent<SimpleText>().SetText((i + 1).ToString());
				NameTexts[i].GetComponent<SimpleText>().SetText(pEntries[i].name);
				TimeTexts[i].GetComponent<SimpleText>().SetText(LevelCompleteTimeSection.ToTimeString(pEntries[i].time));
			}
			
			PositionTexts[i].renderer.enabled = shown;
			NameTexts[i].renderer.enabled = shown;
			TimeTexts[i].renderer.enabled = shown;
		}
	}
}
