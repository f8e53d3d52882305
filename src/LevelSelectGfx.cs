/*
 * Switches a level button sprite between its selected and unlocked images, taking the level from
 * the object name after "Selected".
 */
using UnityEngine;

public class LevelSelectGfx : MonoBehaviour {
	private tk2dSprite _sprite;
	private string _level;
	private void Awake() {
		_sprite = GetComponent<tk2dSprite>();
		_level = gameObject.name.Substring("Selected".Length);
	}
	
	private void Update() {
		
	}
	
	public void SetState(bool on) {
		if (on) {
			// A one-digit level gets a leading zero, so "3" picks "Select03".
			if (_level.Length == 1) {
				_sprite.spriteId = _sprite.GetSpriteIdByName("Select0" + _level);
			} else {
				_sprite.spriteId = _sprite.GetSpriteIdByName("Select" + _level);
			}
		} else {
			_sprite.spriteId = _sprite.GetSpriteIdByName("unlocked_" + _level);
		}
	}
}
