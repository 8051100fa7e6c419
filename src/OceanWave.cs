/*
 * One wave that swings back and forth in x and y on cosine curves, each axis at its own rate and
 * starting phase, and draws its sprite at the current point.
 */
using UnityEngine;

public class OceanWave {
	//global constants
	readonly Vector2 xMargins;
	readonly Vector2 yMargins;
	
	//variables
	Vector2 pos;
	Vector2 posVal;
	Vector2 rateOfChange;

	public OceanWave(float _yPos)
	{
		//global constants
		xMargins = new Vector2(325f * Global.INTERFACE_SCALE_RATIO,525f * Global.INTERFACE_SCALE_RATIO);
		yMargins = new Vector2(_yPos - 4 * Global.INTERFACE_SCALE_RATIO,_yPos + 4 * Global.INTERFACE_SCALE_RATIO);
		
		//variables
		rateOfChange = new Vector2(0.15f,0.5f);
		// Random starting phase in [0, π) keeps the waves out of step with each other.
		posVal = new Vector2(Random.value * 3.14159f, Random.value * 3.14159f);
		// Holds until the first update, then the cosine formula takes over.
		pos = new Vector2(100f * Global.INTERFACE_SCALE_RATIO, _yPos);
	}

	public void render()
	{
        OpenGLUtils.push();
        OpenGLUtils.translate(pos.x, pos.y, 0);
        OpenGLUtils.scale(Global.window_campaign.mapSectionScale * 1.5f, Global.window_campaign.mapSectionScale * 1.5f, 1);
        Global.graphics.renderObject("campaign_wave");
        OpenGLUtils.pop();
    }

	public void update()
	{
		posVal += rateOfChange * Time.fixedDeltaTime;
		// 325 + cos·200 gives x between 125 and 525 scaled units.
		pos.x = xMargins.x + Mathf.Cos(posVal.x) * (xMargins.y - xMargins.x);
		// y moves between _yPos - 12 and _yPos + 4 scaled units, off-centre from the starting
		// height.
		pos.y = yMargins.x + Mathf.Cos(posVal.y) * (yMargins.y - yMargins.x);
	}

	public Vector2 getPos()
	{return pos;}
}
