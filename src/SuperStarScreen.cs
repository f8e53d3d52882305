/*
 * Congratulation screen for gold stars on all levels; the expert setting picks its star sprite and
 * text. Continue raises ScreenClosed for the owner. The share button posts one of two stream
 * messages, also chosen by the expert setting, and locks both buttons for a second.
 */
using UnityEngine;


public class SuperStarScreen : MonoBehaviour {

	public GameObject star,btn0,btn1, txt0,txt1,txt2, txt3;
	
	/// <summary>
	/// Raised only if something subscribed; the screen never hides or destroys itself.
	/// </summary>
	public event CompleteHandler ScreenClosed;
	public delegate void CompleteHandler();
		
	void Start () {
		Time.timeScale = 1;
		if(UserSettings.I.expert)
		{
			// In expert mode the star sprite is swapped by name; normal mode keeps the sprite the
			// scene assigned.
			star.GetComponent<tk2dSprite>().spriteId = star.GetComponent<tk2dSprite>().GetSpriteIdByName("SuperstarExpert");

			txt0.GetComponent<SimpleText>().SetStringID("YOU HAVE RECEIVED EXPERT");
			txt1.GetComponent<SimpleText>().SetStringID("GOLD STARS ON ALL LEVELS V2");
			txt2.GetComponent<SimpleText>().SetStringID("THE TRUE MASTERS ENVY");
			txt3.GetComponent<SimpleText>().SetStringID("YOUR SKILLS!");
		}
		else
		{
			txt0.GetComponent<SimpleText>().SetStringID("YOU HAVE RECEIVED");
			txt1.GetComponent<SimpleText>().SetStringID("GOLD STARS ON ALL LEVELS!");		
			txt2.GetComponent<SimpleText>().SetStringID("YOU ARE THE TRUE MASTER");
			txt3.GetComponent<SimpleText>().SetStringID("OF DARK NEBULA!");
		}
		
		btn0.GetComponent<SimpleButton>().ButtonUpEvent += onPostOnFacebook;
		btn1.GetComponent<SimpleButton>().ButtonUpEvent += onContinue;
			
	}
	
	void onContinue(SimpleButton source)
	{
		if(ScreenClosed != null)
		ScreenClosed();
	}
	
	
	void SetEnabled()
	{
		SetEnabled(true);
	}
	
	void SetEnabled(bool on)
	{
		btn0.GetComponentInChildren<SimpleButton>().enabled = on;
		btn1.GetComponentInChildren<SimpleButton>().enabled = on;
	}
	
	void onPostOnFacebook(SimpleButton source)
	{
		SetEnabled(false);		
		// Invoke needs the argument-less overload to re-enable the buttons after 1 s.
		Invoke("SetEnabled", 1f);
		
		if(UserSettings.I.expert)
		{
			DarkNebulaFacebook.PostDemonToStream();
		}
		else
		{
			DarkNebulaFacebook.PostTrueMasterToStream();
		}
		
		
	}

}
