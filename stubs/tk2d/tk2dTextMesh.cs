// Stand-in for the 2D Toolkit text mesh: keeps the text and its layout; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public float spacing;
	public Vector3 charScale = Vector3.one;

	// The real one rebuilds its mesh from text, spacing and charScale here.
	public void Commit()
	{
	}
}
