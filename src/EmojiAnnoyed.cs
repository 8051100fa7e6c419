/*
 * Pulsing annoyed icon: update swings a scale multiplier before the base two-second countdown, and
 * render draws it beside the anchor, mirrored by orientation.
 */
using UnityEngine;

public class EmojiAnnoyed : Emoji{
	private int scaleDir;
	private float scaleModifier;
	
	public EmojiAnnoyed() : base(EmojiType.E_MUKATSUKU)
	{
		texture = "emotion_annoyed";
		remainingTime = 2f;
		scale = 10 * Global.INTERFACE_SCALE_RATIO;
		scaleDir = 1;
		scaleModifier = 1;
	}
	
	public override bool update()
	{
		scaleModifier += scaleDir * Time.deltaTime;
		// The direction flips at the 0.7 and 1.3 bounds; at one unit per second the multiplier
		// goes from 1 to 1.3 in 0.3 s, then back down.
		if(scaleModifier <= 0.7f || 1.3f <= scaleModifier) scaleDir *= -1;
		return base.update();
	}
	
	public override void render(Vector2 pos, int orientation)
	{
		Vector2 tempPos = new Vector2(pos.x - 15f * Global.INTERFACE_SCALE_RATIO * orientation, pos.y + 30 * Global.INTERFACE_SCALE_RATIO);
		OpenGLUtils.push();
		OpenGLUtils.translate(tempPos.x, tempPos.y, 0);
		OpenGLUtils.scale(scale * scaleModifier * orientation, scale * scaleModifier, 1);
		Global.graphics.renderObject(texture);
		OpenGLUtils.pop();
	}
}
