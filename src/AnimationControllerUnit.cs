/*
 * Animates one battle unit. It picks the unit's frame set from the faction's animation table,
 * draws it at the unit's position with tints for morale, stun, defeat fade and hits, and runs a
 * state machine that drives walking and melee exchanges. In the ATTACK case, the attacking
 * controller calls performAttack and schedules the opponent's controller to idle until this
 * animation's notifier time, then play TAKE_DAMAGE or EVADE. Both of those lead back into ATTACK,
 * so the two units take turns. Traps, towers and walls always stay idle.
 */
using UnityEngine;

public class AnimationControllerUnit : AnimationController
{
	private Unit unit;
	
	/// <summary>
	/// Half of this value is the fade window for the defeat animation in render.
	/// </summary>
	public static readonly float DEATH_TIME = 10.0f;
	
	/// <summary>
	/// Frame sets are chosen by table column: 0 for infantry and spirit, 1 for archer, 2 for
	/// cavalry, 3 for wall, 4 for trap and 5 for tower. size_modifier comes from the same entry.
	/// </summary>
	public AnimationControllerUnit(Unit _unit,bool mirrored):base(_unit.getFaction(),mirrored)
	{
		type = EntityType.UNIT;
		unit = _unit;
		audioUnitStateController = new AudioUnitStateController(unit);

		switch(unit.getType())
		{
		case WindowGame.Units.INFANTRY:
			size_modifier = Global.animationData[(int)faction,0].unitHeight;
			if (mirrored)
			{
				initAnimations(Global.animationData[(int)faction,0].mirrored_animations);
			}				
			else
			{
				initAnimations(Global.animationData[(int)faction,0].normal_animations);
			}
			break;

		case WindowGame.Units.SPIRIT:
			size_modifier = Global.animationData[(int)faction,0].unitHeight;
			if (mirrored)
			{
				initAnimations(Global.animationData[(int)faction,0].mirrored_animations);
			}				
			else
			{
				initAnimations(Global.animationData[(int)faction,0].normal_animations);
			}
			break;

		case WindowGame.Units.ARCHER:
			size_modifier = Global.animationData[(int)faction,1].unitHeight;
			if (mirrored)
			{
				initAnimations(Global.animationData[(int)faction,1].mirrored_animations);
			}
			else
			{
				initAnimations(Global.animationData[(int)faction,1].normal_animations);
			}
			break;

		case WindowGame.Units.CAVALRY:
			size_modifier = Global.animationData[(int)faction,2].unitHeight;
			if (mirrored)
			{
				initAnimations(Global.animationData[(int)faction,2].mirrored_animations);
			}				
			else
			{
				initAnimations(Global.animationData[(int)faction,2].normal_animations);
			}
			break;

		case WindowGame.Units.WALL:
			size_modifier = Global.animationData[(int)faction,3].unitHeight;
			if (mirrored)
			{
				initAnimations(Global.animationData[(int)faction,3].mirrored_animations);
			}				
			else
			{
				initAnimations(Global.animationData[(int)faction,3].normal_animations);
			}
			break;

		case WindowGame.Units.TRAP:
			size_modifier = Global.animationData[(int)faction,4].unitHeight;
			if (mirrored)
			{
				initAnimations(Global.animationData[(int)faction,4].mirrored_animations);
			}
			else
			{
				initAnimations(Global.animationData[(int)faction,4].normal_animations);
			}
			break;

		case WindowGame.Units.TOWER:
			size_modifier = Global.animationData[(int)faction,5].unitHeight;
			if (mirrored)
			{
				initAnimations(Global.animationData[(int)faction,5].mirrored_animations);
			}
			else
			{
				initAnimations(Global.animationData[(int)faction,5].normal_animations);
			}
			break;

		default:
			break;
		}
		
		// Static structures start idle; every other unit starts walking.
		if (unit.getType() == WindowGame.Units.TRAP || unit.getType() == WindowGame.Units.TOWER || unit.getType() == WindowGame.Units.WALL)
		{
			playAnimation(AnimState.ANIM_IDLE,AnimState.ANIM_NONE);
		}
		else
		{
			playAnimation(AnimState.ANIM_MOVE,AnimState.ANIM_NONE);
		}
	}
	
	/// <summary>
	/// x matches the anchor render draws from, plus the frame's animCenter scaled and mirrored by
	/// orientation. y is the unit position plus 5 interface-scaled units.
	/// </summary>
	public Vector2 getActualCenter()
	{
		Vector2 pos = new Vector2();
		pos.x = unit.getFullPos().x - Global.BATTLE_UNIT_HALF_SIZE  * (float)orientation - currentAnimation.animOffset.x * (float)orientation * size_modifier;
		pos.y = unit.getFullPos().y + 5.0f * Global.INTERFACE_SCALE_RATIO;

	
		pos.x += currentAnimation.animCenter.x * size_modifier * (float)orientation;

		return pos;
	}
	
	/// <summary>
	/// Same x as getFeetPosition, but y is the unit's raw position.
	/// </summary>
	public Vector2 getFeetPositonYCentered()
	{
		Vector2 pos = new Vector2();
		pos.x = unit.getFullPos().x - Global.BATTLE_UNIT_HALF_SIZE  * (float)orientation - currentAnimation.animOffset.x * (float)orientation * size_modifier;
		pos.y = unit.getFullPos().y;

		return pos;
	}
	
	/// <summary>
	/// Uses the same anchor as render's translation, except that y adds 15 interface-scaled units
	/// where render adds 10.
	/// </summary>
	public Vector2 getFeetPosition()
	{
		Vector2 pos = new Vector2();
		pos.x = unit.getFullPos().x - Global.BATTLE_UNIT_HALF_SIZE  * (float)orientation - currentAnimation.animOffset.x * (float)orientation * size_modifier;
		pos.y = unit.getFullPos().y + 15.0f * Global.INTERFACE_SCALE_RATIO - Global.BATTLE_UNIT_HALF_SIZE - currentAnimation.animOffset.y * size_modifier;
		return pos;
	}
	
	/// <summary>
	/// Copies another controller's state and jumps to the same relative point of this controller's
	/// matching animation. Example: a source at currentTime 0.3 of totalPlayTime 0.6 is halfway, so
	/// with animLength 0.8 this one is set to 0.4 before update() runs on it.
	/// </summary>
	public void copyData(AnimationController a)
	{
		currentAnimState = a.getCurrentAnimState();
		nextAnimState = a.getNextAnimState();
		currentAnimation = animations[(int)currentAnimState];
		currentAnimation.totalPlayTime = a.currentAnimation.totalPlayTime;
		currentAnimation.currentTime = Utilities.map(a.currentAnimation.currentTime/a.currentAnimation.totalPlayTime,0.0f,1.0f,0.0f,currentAnimation.animLength);
		currentAnimation.update();
	}
	
	public override void render()
	{
		render(new Vector4(0.0f,0.0f,0.0f,-1.0f));
	}
	
	public override void render(Vector4 rgba)
	{
		float alpha = 1.0f;
		// Defeated units other than walls fade: alpha is totalPlayTime over 5, constrained to
		// 0..1, so 2.5 gives 0.5 and 5 or more stays opaque.
		if (currentAnimState == AnimState.ANIM_DEFEAT && unit.getType() != WindowGame.Units.WALL)
		{
			alpha = Utilities.constrain(currentAnimation.totalPlayTime/(0.5f * DEATH_TIME),0.0f,1.0f);
		}
		
		// The white modulate carries the fade alpha even when no tint applies. Positive morale or
		// life absorption then tints green, negative morale or ability negation tints red, and a
		// stun greys the unit, each with the same alpha.
		OpenGLUtils.blendModeModulate(1.0f,1.0f,1.0f,alpha);

		if (unit.morale > 0 || unit.bLifeAbsorbtion)
		{
			OpenGLUtils.blendModeModulate(0.7f,1.0f,0.7f,alpha);
		}
		else if (unit.morale < 0 || unit.bAbilityNegation) 
		{
			OpenGLUtils.blendModeModulate(1.0f,0.7f,0.7f,alpha);
		}
	
		if (unit.getStunTime() > 0)
		{
			OpenGLUtils.blendModeModulate(0.5f,0.5f,0.5f,alpha);
		}

		if (rgba.w >= 0.0f)
		{
			// The additive highlight is multiplied by the fade alpha, so it fades with the unit.
			OpenGLUtils.blendModeAdditive(rgba.x,rgba.y,rgba.z,alpha * rgba.w);
		}
		
		OpenGLUtils.push();

		if (currentAnimation.bAnimated)
		{
			Global.defaultMaterial.SetTexture("_MainTex",Global.graphics.texture_sheets[currentAnimation.currentSprite.getTextureName()].textureID);
			Global.defaultMaterial.SetPass(0);
			
			float scaleX = currentAnimation.currentSprite.scale.x;
			float scaleY = currentAnimation.currentSprite.scale.y;


			OpenGLUtils.translate(unit.getFullPos().x - Global.BATTLE_UNIT_HALF_SIZE  * (float)orientation - currentAnimation.animOffset.x * (float)orientation * size_modifier,unit.getFullPos().y + 10f * Global.INTERFACE_SCALE_RATIO - Global.BATTLE_UNIT_HALF_SIZE - currentAnimation.animOffset.y * size_modifier,0.0f);

			// unit.rot is applied about a point one scaled sprite size from the anchor: translate
			// there, rotate around z, then translate back.
			OpenGLUtils.translate(scaleX * size_modifier,scaleY * size_modifier,0.0f);
			OpenGLUtils.rotate(unit.rot, 0.0f, 0.0f, 1.0f);
			OpenGLUtils.translate(-scaleX * size_modifier,-scaleY * size_modifier,0.0f);

			OpenGLUtils.scale(scaleX * size_modifier,scaleY * size_modifier,1.0f);

			// One scaled-unit shift on each axis, then an x scale by orientation that flips the
			// frame when orientation is negative.
			OpenGLUtils.translate((float)orientation,1.0f,0.0f);
			OpenGLUtils.scale((float)orientation,1.0f,1.0f);
			currentAnimation.animatedMesh.draw();
		}
		else
		{
			// States without frames fall back to a sphere at the unit, tinted green for evade,
			// yellow for damage and red for defeat.
			if (currentAnimState == AnimState.ANIM_EVADE)
			{
				OpenGLUtils.blendModeModulate(0.3f,1.0f,0.3f,alpha);
			}
			
			if (currentAnimState == AnimState.ANIM_TAKE_DAMAGE)
			{
				OpenGLUtils.blendModeModulate(1.0f,1.0f,0.3f,alpha);
			}
			
			if (currentAnimState == AnimState.ANIM_DEFEAT)
			{
				OpenGLUtils.blendModeModulate(1.0f,0.3f,0.3f,alpha);
			}
			
			OpenGLUtils.translate(unit.getFullPos().x,unit.getFullPos().y + 15f * Global.INTERFACE_SCALE_RATIO,0.0f);
			OpenGLUtils.scale(Global.BATTLE_UNIT_HALF_SIZE * orientation,Global.BATTLE_UNIT_HALF_SIZE,1.0f);
			Global.graphics.renderObject("center_sphere");
		}
		
		OpenGLUtils.pop();
		
		OpenGLUtils.blendModeReplace();
	}
	
	protected override void signalDefeat()
	{
		// Walls never report their death animation as finished through this path.
		if (unit.getType() != WindowGame.Units.WALL)
		{
			unit.bDeathAnimationFinished = true;
		}
	}
	
	protected override void updateAnimState()
	{
		if (unit.getType() == WindowGame.Units.TRAP || unit.getType() == WindowGame.Units.TOWER || unit.getType() == WindowGame.Units.WALL)
		{
			nextAnimState = AnimState.ANIM_IDLE;
		}
		else
		{
			switch(currentAnimState)
			{
			case AnimState.ANIM_MOVE:
				
				if (unit.getStunned())
				{
					nextAnimState = AnimState.ANIM_IDLE;
				}
				else
				{
					// On the first walking pass after a temporary reversal, bTempReverse is
					// cleared and orientation is reset to 1.
					if (bTempReverse)
					{
						bTempReverse = false;
						setOrientation(1);
					}
					
					unit.setMoving(true);
					nextAnimState = AnimState.ANIM_MOVE;
				}
				break;
				
			case AnimState.ANIM_IDLE:

				unit.setMoving(false);
				
				if (unit.getStunned())
				{
					nextAnimState = AnimState.ANIM_IDLE;
				}
				else if (unit.getBattleStatus())
				{
					if (unit.getOpponents()[0].getStunned())
					{
						nextAnimState = AnimState.ANIM_ATTACK;
					}
					else
					{
						nextAnimState = AnimState.ANIM_IDLE;
					}
				}
				else
				{
					nextAnimState = AnimState.ANIM_MOVE;
				}
				
				break;
				
			case AnimState.ANIM_ATTACK:

				unit.setMoving(false);

				if (unit.getBattleStatus()) 
				{
					Unit opp = unit.getOpponents()[0];
					// If the opponent is still busy, idle for the rest of its animation and then
					// retry the attack.
					if (opp.animController.currentAnimState != AnimState.ANIM_IDLE)
					{
						playAnimation(AnimState.ANIM_IDLE,opp.animController.currentAnimation.getRemainingAnimationTime(),AnimState.ANIM_ATTACK);
					}
					else
					{
						// Unless either unit is on the back layer, the attacker is drawn in front
						// of its opponent and its render cell is updated.
						if (unit.renderLayer != Unit.Layer.BACK && opp.renderLayer != Unit.Layer.BACK)
						{
							unit.renderLayer = Unit.Layer.FRONT;
							opp.renderLayer = Unit.Layer.MIDDLE;
							Global.window_game.renderLayers.updateCell(unit);
						}
						
						// Damage above zero schedules the opponent's hit reaction and a timed
						// health loss at this animation's notifier time. Zero or less makes the
						// opponent evade at that moment instead.
						int damage = unit.performAttack();
					
						if (damage > 0)
						{
							opp.animController.playAnimation(AnimState.ANIM_IDLE,(currentAnimation.getTimeUntilNotifier()),AnimState.ANIM_TAKE_DAMAGE);
							
							opp.decreaseHealthTimed(damage,(currentAnimation.getTimeUntilNotifier()),unit);
						}
						else
						{
							opp.animController.playAnimation(AnimState.ANIM_IDLE,(currentAnimation.getTimeUntilNotifier()),AnimState.ANIM_EVADE);
						}
						
						// Stunned opponents, towers and walls never answer, so the attacker
						// strikes again. A living opponent gets its turn while this unit idles,
						// and a dead one lets this unit walk on.
						if (opp.getStunned() || opp.getType() == WindowGame.Units.TOWER || opp.getType() == WindowGame.Units.WALL)
						{
							nextAnimState = AnimState.ANIM_ATTACK;
						}
						else if (opp.alive())
						{
							nextAnimState = AnimState.ANIM_IDLE;
						}
						else
						{
							nextAnimState = AnimState.ANIM_MOVE;
						}
					}
				}
				else 
				{
					nextAnimState = AnimState.ANIM_MOVE;
				}
				break;
				
				
			// After evading or taking damage, a unit idles if stunned, counterattacks while the
			// battle lasts, or walks on once the battle is over.
			case AnimState.ANIM_EVADE:

				unit.setMoving(false);

				if (unit.getStunned())
				{
					nextAnimState = AnimState.ANIM_IDLE;
				}
				else if (unit.getBattleStatus()) 
				{
					nextAnimState = AnimState.ANIM_ATTACK;
				}
				else 
				{
					nextAnimState = AnimState.ANIM_MOVE;
				}
				break;
				
				
			case AnimState.ANIM_TAKE_DAMAGE:
				unit.setMoving(false);

				if (unit.getStunned())
				{
					nextAnimState = AnimState.ANIM_IDLE;
				}
				else if (unit.getBattleStatus()) 
				{
					nextAnimState = AnimState.ANIM_ATTACK;
				}
				else 
				{
					nextAnimState = AnimState.ANIM_MOVE;
				}
				break;

				
			// Each shooting state plays once, then the unit walks on.
			case AnimState.ANIM_SHOOT_STRAIGHT:
				
				unit.setMoving(false);
				
				nextAnimState = AnimState.ANIM_MOVE;
				break;
				
				
			case AnimState.ANIM_SHOOT_UP_MID:
				
				unit.setMoving(false);
				
				nextAnimState = AnimState.ANIM_MOVE;
				break;
				
				
			case AnimState.ANIM_SHOOT_UP_HIGH:
				
				unit.setMoving(false);
				
				nextAnimState = AnimState.ANIM_MOVE;
				break;
				
				
			case AnimState.ANIM_SHOOT_DOWN_MID:
				
				unit.setMoving(false);
				
				nextAnimState = AnimState.ANIM_MOVE;
				break;
				
				
			case AnimState.ANIM_SHOOT_DOWN_LOW:
				
				unit.setMoving(false);
				
				nextAnimState = AnimState.ANIM_MOVE;
				break;
				
				
			default:

				unit.setMoving(false);

				nextAnimState = AnimState.ANIM_IDLE;
				break;
			}
		}
		
	}
	
	public override void debugAnimStates()
	{
		// Prints the current state, next state and battle status in small text beside the unit: to
		// its left for the player's units and to its right for others. Text settings are reset
		// afterwards.
		TextController.instance.enableCustomScale(0.5f);
		
		if (unit.getPlayer() == WindowGame.Players.PLAYER)
		{
			TextController.instance.print(unit.getFullPos().x - 80.0f * Global.INTERFACE_SCALE_RATIO,unit.getFullPos().y - 50.0f * Global.INTERFACE_SCALE_RATIO,currentAnimState.ToString());
			TextController.instance.print(unit.getFullPos().x - 80.0f * Global.INTERFACE_SCALE_RATIO,unit.getFullPos().y - 60.0f * Global.INTERFACE_SCALE_RATIO,nextAnimState.ToString());
			
			TextController.instance.print(unit.getFullPos().x - 80.0f * Global.INTERFACE_SCALE_RATIO,unit.getFullPos().y - 40.0f * Global.INTERFACE_SCALE_RATIO,unit.getBattleStatus().ToString());
		}
		else
		{
			TextController.instance.print(unit.getFullPos().x + 30f * Global.INTERFACE_SCALE_RATIO,unit.getFullPos().y - 50f * Global.INTERFACE_SCALE_RATIO,currentAnimState.ToString());
			TextController.instance.print(unit.getFullPos().x + 30.0f * Global.INTERFACE_SCALE_RATIO,unit.getFullPos().y - 60.0f * Global.INTERFACE_SCALE_RATIO,nextAnimState.ToString());
			
			TextController.instance.print(unit.getFullPos().x + 30.0f * Global.INTERFACE_SCALE_RATIO,unit.getFullPos().y - 40.0f * Global.INTERFACE_SCALE_RATIO,unit.getBattleStatus().ToString());
		}
		
		TextController.instance.resetProperties();
	}
}
