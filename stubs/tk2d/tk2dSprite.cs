// Stand-in for the 2D Toolkit sprite renderer: the art's sprite collection is missing, so a placeholder
// collection numbers each sprite name the first time it is asked.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	private static Dictionary<string, int> _placeholderCollection = new Dictionary<string, int>();

	[SerializeField] private int _spriteId;
	[SerializeField] private Color _color = Color.white;

	public int spriteId
	{
		get { return _spriteId; }
		set { _spriteId = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public int GetSpriteIdByName(string pName)
	{
		int id;
		if (!_placeholderCollection.TryGetValue(pName, out id))
		{
			id = _placeholderCollection.Count;
			_placeholderCollection.Add(pName, id);
		}
		return id;
	}
}
