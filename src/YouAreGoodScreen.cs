/*
 * Fades in a localized four-line message, then on the first mouse release fades out and loads
 * MainMenu after half a second.
 */
using UnityEngine;
using System.Collections;

public class YouAreGoodScreen : MonoBehaviour {
		
	private CameraFade fade;
	private bool _isLoadingLevel; //If the scene is loading

	void Start () {
		fade = gameObject.AddComponent<CameraFade>();
		fade.FadeIn();

		string text = Language.Get("YOU ARE REALLY GOOD!");
		text += "\n" + Language.Get("BUT ARE YOU GOOD ENOUGH");
		text += "\n" + Language.Get("TO RECEIVE GOLD STARS");
		text += "\n" + Language.Get("ON ALL THE LEVELS?");
		GetComponentInChildren<SimpleText>().SetText(text);
	}
	
	void Update () {
		if (Input.GetMouseButtonUp(0)) {
			// Ignores later releases, so the fade and load start only once.
			if (_isLoadingLevel) {return;}
			_isLoadingLevel = true;
			StartCoroutine(LoadLevel("MainMenu"));
		}
	}

	IEnumerator LoadLevel(string levelName) {
		fade.FadeOut();
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(levelName);
	}
}
