using UnityEngine;

/// <summary>
/// Yes/no prompt with a body text under the title; Start and Update come from ConfirmScreen.
/// </summary>
public class Alert : ConfirmScreen
{
	public GameObject lblBody;
	
	/// <summary>
	/// Shows the text as given, so callers localize it first; an empty text leaves no body.
	/// </summary>
	public void SetBodyText(string pText)
	{
		lblBody.GetComponentInChildren<SimpleText>().SetText(pText);
	}
}
