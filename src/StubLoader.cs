using UnityEngine;

/// <summary>
/// The near-empty in-between scene: the scene being left is unloaded before the next one loads.
/// </summary>
public class StubLoader : MonoBehaviour
{
	/// <summary>
	/// Scene name, set before loading the "StubLoader" scene.
	/// </summary>
	public static string LevelToLoad;
	
	private void Start()
	{
		Application.LoadLevel(LevelToLoad);
	}
}
