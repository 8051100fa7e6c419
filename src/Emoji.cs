/*
 * Base for timed emotion icons: subclasses set texture, scale and lifetime, and update counts
 * remainingTime down, returning true once it runs out.
 */
using UnityEngine;

public abstract class Emoji{
	public enum EmojiType{
		E_TSUKKOMI,
		E_MUKATSUKU,
	};
	
	protected EmojiType emotion;
	protected float remainingTime;
	protected string texture;
	protected float scale;
	
	public Emoji(EmojiType e)
	{
		emotion = e;
	}
	
	public virtual bool update()
	{
		if (remainingTime > 0)
		{
			remainingTime -= Time.deltaTime;
			return false;
		}
		
		return true;
	}
	
	public abstract void render(Vector2 pos, int orientation);
}
