/*
 * Icon that drifts downward during its three-second life; render adds the drift to a fixed offset
 * from the anchor, mirrored by orientation.
 */
using UnityEngine;

public class EmojiTsukkomi : Emoji{
	private Vector2 localPos;
	
	public EmojiTsukkomi() : base(EmojiType.E_TSUKKOMI)
	{
		texture = "emotion_pitiful";
		remainingTime = 3f;
		scale = 15 * Global.INTERFACE_SCALE_RATIO;
		localPos = new Vector2();
	}
	
	public override bool update()
	{
		// Drift runs only while more than one second remains, so about 2 s at 5 scaled units per
		// second, roughly 10 units in total, and then holds.
		if (remainingTime > 1)
		{
			localPos.y -= 5f * Global.INTERFACE_SCALE_RATIO * Time.deltaTime;
		}
		return base.update();
	}
	
	public override void render(Vector2 pos, int orientation)
	{
		Vector2 tempPos = new Vector2(pos.x - 15f * Global.INTERFACE_SCALE_RATIO * orientation, pos.y + 30 * Global.INTERFACE_SCALE_RATIO);
		tempPos += localPos;
		OpenGLUtils.push();
		OpenGLUtils.translate(tempPos.x, tempPos.y, 0);
		OpenGLUtils.scale(scale * orientation, scale, 1);
		Global.graphics.renderObject(texture);
		OpenGLUtils.pop();
	}
}
