/// <summary>
/// Fills the lane texture names, the objectsDetail values and three tiers of prop definitions
/// inherited from EnvironmentTexturePack, building each prop through PropData so its scale is
/// multiplied by the interface ratio. The base constructor runs first, and every assignment indexes
/// into arrays it must already have created.
/// </summary>
public class JunglePack : EnvironmentTexturePack
{
	public JunglePack():base()
	{
		lanes[0] = "jungle_lane0";
		lanes[1] = "jungle_lane1";
		lanes[2] = "jungle_lane2";
		lanes[3] = "jungle_lane3";
		lanes[4] = "jungle_lane4";
		
		objectsDetail[0] = 10;
		objectsDetail[1] = 3;
		objectsDetail[2] = 2;
		
		objects[0] = new PropData[7];
		objects[0][0] = new PropData("jungle_prop_bush01", 30.0f);
		objects[0][1] = new PropData("jungle_prop_bush02", 20.0f);
		objects[0][2] = new PropData("jungle_prop_bush03", 15.0f);
		objects[0][3] = new PropData("jungle_prop_rock01", 25.0f);
		objects[0][4] = new PropData("jungle_prop_rock02", 25.0f);
		objects[0][5] = new PropData("jungle_prop_rock03", 25.0f);
		objects[0][6] = new PropData("jungle_prop_rock04", 25.0f);
		
		objects[1] = new PropData[5];
		objects[1][0] = new PropData("jungle_prop_fence01", 50.0f);
		objects[1][1] = new PropData("jungle_prop_totem01", 30.0f);
		objects[1][2] = new PropData("jungle_prop_totem02", 30.0f);
		objects[1][3] = new PropData("jungle_prop_tree_withered01", 30.0f);
		objects[1][4] = new PropData("jungle_prop_tree_withered02", 30.0f);
		
		objects[2] = new PropData[3];
		objects[2][0] = new PropData("jungle_prop_tree01", 90.0f);
		objects[2][1] = new PropData("jungle_prop_tree02", 90.0f);
		objects[2][2] = new PropData("jungle_prop_tree03", 90.0f);
	}
}

/// <summary>
/// Pairs a prop texture name with its display scale.
/// </summary>
public class PropData
{
	public string name;
	public float scale;
	
	public PropData(string _name, float _scale)
	{
		name=_name;
		// The stored scale already includes Global.INTERFACE_SCALE_RATIO, so 90.0f with a ratio of
		// 0.5 is stored as 45.
		scale=_scale*Global.INTERFACE_SCALE_RATIO;
	}
}
