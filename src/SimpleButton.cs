using UnityEngine;

/// <summary>
/// Raises ButtonUpEvent when a tap ends on the object's collider; setting enabled to false mutes it.
/// </summary>
public class SimpleButton : MonoBehaviour
{
	public delegate void HandlerDelegate(SimpleButton source);
	public event HandlerDelegate ButtonUpEvent;
	
	private void OnMouseUpAsButton()
	{
		// Callers switch a button off through enabled, which the mouse message itself ignores.
		if(!enabled || ButtonUpEvent == null)
		{
			return;
		}
		
		ButtonUpEvent(this);
	}
}
