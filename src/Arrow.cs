using UnityEngine;

/// <summary>
/// Links two skill buttons; position and size are stored in scaled interface units.
/// </summary>
public class Arrow{
	
	private int state;
	private ButtonSkill inSkill;
	private ButtonSkill outSkill;
	private float posX, posY;
	private int width, height;
	private float rotation;
	
	public Arrow(float _posX, float _posY, float rot, ButtonSkill _in, ButtonSkill _out){
		inSkill = _in;
		outSkill = _out;
		// Position and the fixed 25 unit size use the interface ratio, e.g. ratio 2 gives 50 by
		// 50.
		posX = _posX * Global.INTERFACE_SCALE_RATIO;
		posY = _posY * Global.INTERFACE_SCALE_RATIO;
		width = (int)(25 * Global.INTERFACE_SCALE_RATIO);
		height = (int)(25 * Global.INTERFACE_SCALE_RATIO);
		rotation = rot;
		
		state = 0;
	}

	/// <summary>
	/// Draws the arrow sprite at its place in tree space (inside the SkillTreeCamera transform),
	/// dimmed while the skill it leads to is locked.
	/// </summary>
	public void render()
	{
		if (state == (int)ButtonSkill.SkillState.LOCKED)
		{
			OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
		}
		OpenGLUtils.push();
		OpenGLUtils.translate(posX, posY, 0f);
		OpenGLUtils.rotate(rotation, 0f, 0f, 1f);
		OpenGLUtils.scale(width, height, 1f);
		Global.graphics.renderObject("skill_arrow");
		OpenGLUtils.pop();
		OpenGLUtils.blendModeReplace();
	}
	
	public void setState(int _state){
		state = _state;
	}
	
	public ButtonSkill getInButton(){
		return inSkill;
	}
	
	public ButtonSkill getOutButton(){
		return outSkill;
	}
}
