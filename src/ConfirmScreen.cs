/*
 * Yes/no dialog built on SimpleScreen: btn0 raises EventYES, while btn1 and the Escape key raise
 * EventNO, and the title and labels are set by string ID or literal text.
 */
using UnityEngine;

public class ConfirmScreen : SimpleScreen
{
	/// <summary>
	/// Stored so that a SetYes or SetNo call made before Start is still applied when Start labels
	/// the buttons.
	/// </summary>
	string _yesID 			= "YES";
	string _noID 			= "NO";
	
	private void Start()
	{
		btn0.GetComponentInChildren<SimpleText>().SetStringID(_yesID);
        btn0.GetComponentInChildren<SimpleButton>().ButtonUpEvent += delegate
        {
            // Raised without a null check, so a handler must be attached before the button can be
            // pressed.
            EventYES();
        };
		
        btn1.GetComponentInChildren<SimpleText>().SetStringID(_noID);
        btn1.GetComponentInChildren<SimpleButton>().ButtonUpEvent += delegate
        {
            EventNO();
        };
	}
	
	public void SetTitle(string stringID)
	{
        lblTitle.GetComponentInChildren<SimpleText>().SetStringID(stringID);
	}
	
	public void SetTitleText(string str)
	{
        lblTitle.GetComponentInChildren<SimpleText>().SetText(str);
	}
	
	public void SetYes(string stringID)
	{
		_yesID				= stringID;
		btn0.GetComponentInChildren<SimpleText>().SetStringID(_yesID);
	}
	
	public void SetNo(string stringID)
	{
		_noID				= stringID;
		btn1.GetComponentInChildren<SimpleText>().SetStringID(_noID);
	}
	
	public event HandlerDelegate EventYES;
	public event HandlerDelegate EventNO;
	
	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			EventNO();
		}
	}
}
