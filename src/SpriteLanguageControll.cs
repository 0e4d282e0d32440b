/*
 * On Awake, looks up the sprite name stored under SpriteNameKey for the current language and
 * resizes the sprite to that image.
 */
using UnityEngine;

public class SpriteLanguageControll : MonoBehaviour {
	
	public string SpriteNameKey;
	
	private UISprite sprite;
	
	void Awake () {
		
		sprite = GetComponent<UISprite>();
		sprite.spriteName = Singleton<LanguageManager>.Instance.getValue(SpriteNameKey);
		sprite.MakePixelPerfect();
		
	}
	
}
