using UnityEngine;

/// <summary>
/// One section of the level-complete screen: hidden until it starts, then shows its title and value,
/// waits out the count-up and lands its star.
/// </summary>
public class LevelCompleteSection : MonoBehaviour
{
	public delegate void HandlerDelegate();
	public delegate void StarHandlerDelegate(bool big);
	public event HandlerDelegate EventComplete;
	public event StarHandlerDelegate EventStar;
	public event HandlerDelegate EventStartTick;
	
	public GameObject Title;
	public GameObject Value;
	public GameObject Star;
	
	/// <summary>
	/// The overall section raises EventStar with big set.
	/// </summary>
	public bool BigStar;
	
	/// <summary>
	/// Set by LevelCompleteScreen before this Start runs.
	/// </summary>
	public StarValue StarResult = StarValue.Unset;
	
	/// <summary>
	/// Length of the count-up in seconds, as long as the screen's tick sound.
	/// </summary>
	protected const float TickDuration = 5.0f / 3.0f;
	
	/// <summary>
	/// Game time the count-up started at; 0 until then.
	/// </summary>
	protected float startTime;
	
	private bool _done;
	
	public virtual void Start()
	{
		Title.GetComponent<SimpleText>().UseCurrentTextAsStringID();
		
		// Every part of the section, the derived sections' too, stays hidden until the section starts.
		foreach(Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = false;
		}
	}
	
	public void StartAnimation()
	{
		// A section already shown complete doesn't start again.
		if(_done)
		{
			return;
		}
		
		startTime = Time.time;
		Title.renderer.enabled = true;
		Value.renderer.enabled = true;
		
		if(EventStartTick != null)
		{
			EventStartTick();
		}
	}
	
	public virtual void Update()
	{
		if(startTime == 0 || _done || Time.time - startTime < TickDuration)
		{
			return;
		}
		
		_done = true;
		ShowStar();
		
		if(EventStar != null)
		{
			EventStar(BigStar);
		}
		if(EventComplete != null)
		{
			EventComplete();
		}
	}
	
	/// <summary>
	/// Shows the end state at once without raising events. The start time is moved a full count-up
	/// back, so a count-up in progress jumps to its end.
	/// </summary>
	public virtual void SetComplete()
	{
		_done = true;
		startTime = Time.time - TickDuration;
		Title.renderer.enabled = true;
		Value.renderer.enabled = true;
		ShowStar();
	}
	
	/// <summary>
	/// Star sprites are named by value, e.g. "StarGold".
	/// </summary>
	private void ShowStar()
	{
		tk2dSprite sprite = Star.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName("Star" + StarResult);
		Star.renderer.enabled = true;
	}
}
