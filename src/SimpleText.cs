using UnityEngine;

/// <summary>
/// A text on the tk2dTextMesh of its object, shown as given or looked up by string ID.
/// </summary>
public class SimpleText : Entity
{
	/// <summary>
	/// Looked up on each use rather than cached in Awake: texts are set by other scripts' Start,
	/// on pooled and on instantiated copies, possibly before this object's own Awake.
	/// </summary>
	protected tk2dTextMesh textMesh
	{
		get
		{
			return GetComponent<tk2dTextMesh>();
		}
	}
	
	public virtual void SetText(string text)
	{
		Show(text);
	}
	
	public virtual void SetStringID(string stringID)
	{
		Show(Language.Get(stringID));
	}
	
	/// <summary>
	/// Letter spacing; negative values draw the letters closer together.
	/// </summary>
	public float Spacing
	{
		set
		{
			textMesh.spacing = value;
			textMesh.Commit();
		}
	}
	
	/// <summary>
	/// Takes the text the scene gave the mesh as a string ID, so call it once only: a second call
	/// would look up the already localized text.
	/// </summary>
	public void UseCurrentTextAsStringID()
	{
		SetStringID(textMesh.text);
	}
	
	private void Show(string pText)
	{
		textMesh.text = pText;
		textMesh.Commit();
	}
}
