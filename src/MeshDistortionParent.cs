using UnityEngine;

/// <summary>
/// Gives each object below it that has a renderer a MeshDistortion.
/// </summary>
public class MeshDistortionParent : MonoBehaviour
{
	void Start()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.gameObject.AddComponent<MeshDistortion>();
		}
	}
}
