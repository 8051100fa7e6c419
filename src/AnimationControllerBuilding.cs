/*
 * Animation controller for buildings: it marks the entity type as a building and starts idle with
 * no switch pending, while render, updateAnimState and debugAnimStates do nothing.
 */
using UnityEngine;

public class AnimationControllerBuilding : AnimationController{
	protected WindowGame.Buildings buildingType;
	
	public AnimationControllerBuilding(Player.Factions _faction, WindowGame.Buildings _buildingType, bool mirrored): base( _faction, mirrored){
		
		type = EntityType.BUILDING;
		buildingType = _buildingType;
		
		currentAnimState = AnimState.ANIM_IDLE;
		nextAnimState = AnimState.ANIM_IDLE;
		bAnimChange = false;
	}
	
	public override void render(){
		
	}

	protected override void updateAnimState(){
		
	}

    public override void debugAnimStates()
    {

    }
}
