using UnityEngine;

/// <summary>
/// Ring of the ten level marks, children with a LevelSelectGfx named Selected1 to Selected10.
/// </summary>
public class LevelCircle : MonoBehaviour
{
	public int selectedLevel
	{ get; private set; }
	
	private LevelSelectGfx[] _marks;
	
	/// <summary>
	/// Marks pLevel selected and every other unlocked level unselected; levels above the highest
	/// selectable one are hidden. Calling it again redraws the ring after new levels unlock.
	/// </summary>
	public void SelectLevel(int pLevel)
	{
		selectedLevel = pLevel;
		
		// Found once, while every mark is still shown; hiding only turns a mark's renderer off.
		if(_marks == null)
		{
			_marks = GetComponentsInChildren<LevelSelectGfx>();
		}
		
		int maxLevel = UserSettings.I.GetMaxSelectableLevel();
		foreach(LevelSelectGfx mark in _marks)
		{
			int level = int.Parse(mark.gameObject.name.Substring("Selected".Length));
			
			mark.renderer.enabled = level <= maxLevel;
			if(level <= maxLevel)
			{
				mark.SetState(level == pLevel);
			}
		}
	}
}
