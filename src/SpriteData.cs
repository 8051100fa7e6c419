/*
 * Stores a sprite's name, texture name and four texture coordinates, plus a half-size scale: a
 * size of (0.5, 0.25) on a 256×128 texture gives (64, 16).
 */
using UnityEngine;

public class SpriteData{
	private string spriteName;
	private string textureName;
	public Vector2[] t;
	public Vector2 scale;
	
	public SpriteData(string _spriteName, string _textureName, Vector2[] _t, Vector2 size, Vector2 textureSize){
		spriteName = _spriteName;
		textureName = _textureName;
		t = new Vector2[4];
		// Copies only the first four entries; _t needs at least four.
		for(int i = 0; i < 4; i++){
			t[i] = _t[i];
		}
		scale = new Vector2();
		scale.x = size.x * textureSize.x * 0.5f;
		scale.y = size.y * textureSize.y * 0.5f;
	}
	
	public string getName(){
		return spriteName;
	}
	
	public string getTextureName(){
		return textureName;
	}
}
