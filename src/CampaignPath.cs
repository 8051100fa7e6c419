using UnityEngine;

/// <summary>
/// The painted path from one level to the next on the campaign map. ButtonLevel draws its outgoing
/// paths, inside the campaign camera's transform, once the level has been won.
/// </summary>
public class CampaignPath
{
	/// <summary>
	/// Half-size of the overlay sprite in map units, before the interface scale.
	/// </summary>
	private const float PATH_SIZE = 100f;

	private Vector2 pos;
	private float rotation;
	private string texture;

	/// <summary>
	/// _pos is the overlay's centre in map units (the same units as the level positions),
	/// _rotation is in degrees and _texture names the overlay sprite (MapPathOverlay01..05).
	/// </summary>
	public CampaignPath(Vector2 _pos, float _rotation, string _texture)
	{
		this.pos = _pos * Global.INTERFACE_SCALE_RATIO;
		this.rotation = _rotation;
		this.texture = _texture;
	}

	public void render()
	{
		OpenGLUtils.push();
		OpenGLUtils.translate(this.pos.x, this.pos.y, 0f);
		OpenGLUtils.rotate(this.rotation, 0f, 0f, 1f);
		OpenGLUtils.scale(PATH_SIZE * Global.INTERFACE_SCALE_RATIO, PATH_SIZE * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject(this.texture);
		OpenGLUtils.pop();
	}
}
