/*
 * Runs one frame of the battle screen. render() first recomputes Global.PAUSE_GAME from the
 * end-of-level, strategy, tutorial, start, menu and help state. It then reads input and calls
 * processData to advance the simulation, caps the player's resources, and draws every layer in a
 * fixed back-to-front order. processData moves buildings, units, projectiles, the opponent, lane
 * hazards and effects forward only while unpaused, and it enforces a timed ending at 540 and 600
 * seconds. The five lanes are shared indices into frozenTime, timeBeams, burningAreas, portals and
 * renderLayers, and a lane's centre y is BATTLE_CARD_HEIGHT plus half a cell plus lane times cell
 * height. Lists are pruned in place with RemoveAt(i) followed by i--, so the element that shifts
 * into slot i is not skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using Glu;
using System;
using RestApi_CS_Source;
using api_callback_status;
using RestKit_CS_Source;
using playnomics;
using Prime31;

public partial class WindowGame {

	/// <summary>
	/// Per-lane draw-order holder: lane effects are added to and removed from it, dead or killed
	/// units are taken off it, and its effects advance once per unpaused frame.
	/// </summary>
	public RenderDepthController renderLayers;

	//--------------------------------------------//

	void renderSelectInterface()
	{		
		// Called from render only when selectMode is non-zero. Outside BATTLE mode the recycle
		// icon (upgraded art when ability 37 equals 1) sits just above the point 2.5 cells up the
		// right edge, and the transmutation icon sits just below it when ability 39 equals 1. Both
		// draw before the early return, so they stay visible behind menus and help.
		if (gameType != GameMode.BATTLE)
		{

			OpenGLUtils.push();
			OpenGLUtils.translate(Global.SCREEN_WIDTH - 30 * Global.INTERFACE_SCALE_RATIO, Global.BATTLE_CARD_HEIGHT + 2.5f * Global.BATTLE_CELL_HEIGHT + (30 * Global.INTERFACE_SCALE_RATIO), 0);
			OpenGLUtils.scale(30 * Global.INTERFACE_SCALE_RATIO, 30 * Global.INTERFACE_SCALE_RATIO, 1);
			if (Global.player.getAbility(37) == 1) Global.graphics.renderObject("recycle_icon_upgraded");
			else Global.graphics.renderObject("recycle_icon");
			OpenGLUtils.pop();

			if (Global.player.getAbility(39) == 1)
			{
				OpenGLUtils.push();
				OpenGLUtils.translate(Global.SCREEN_WIDTH - 30 * Global.INTERFACE_SCALE_RATIO, Global.BATTLE_CARD_HEIGHT + 2.5f * Global.BATTLE_CELL_HEIGHT - (30 * Global.INTERFACE_SCALE_RATIO), 0);
				OpenGLUtils.scale(30 * Global.INTERFACE_SCALE_RATIO, 30 * Global.INTERFACE_SCALE_RATIO, 1);
				Global.graphics.renderObject("transmutation_icon");
				OpenGLUtils.pop();
			}
		}
			
		// Any mode other than LANE resets the chevron bounce, so the next lane selection starts at
		// offset 0 moving right.
		if (selectMode != SelectType.LANE)
		{
			chevronsDir = 1;
			chevronsPos = 0.0f;
		}

		// Mode-specific hints are suppressed while the end screen, game menu or help overlay is
		// up.
		if (bEndLevel || bGameMenu || helpSystem.active()) 
			return;

		switch (selectMode)
		{
			case SelectType.LANE:
				renderChevrons();
				break;
			// Marks every free cell of the 5 lanes by 4 columns with a half-transparent build
			// icon. lane_collision is indexed [lane][column], and 1 means occupied. Column j is
			// centred at 1.5 + j cell widths, so column 0 sits one and a half cells in.
			case SelectType.SLOT:
				// Draw indicator to where player can place stuff
				for (int i=0; i<5; i++)
				{
					for (int j=0; j<4; j++)
					{
						if (lane_collision[i][j] != 1)
						{
							OpenGLUtils.blendModeModulate(1, 1, 1, 0.5f);
							OpenGLUtils.push();
							OpenGLUtils.translate((Global.BATTLE_CELL_WIDTH * 1.5f) + (j * Global.BATTLE_CELL_WIDTH),Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT+(i * Global.BATTLE_CELL_HEIGHT),0);
							OpenGLUtils.scale(20 * Global.INTERFACE_SCALE_RATIO, 20 * Global.INTERFACE_SCALE_RATIO, 1);
							Global.graphics.renderObject("icon_build");
							OpenGLUtils.pop();
							OpenGLUtils.blendModeReplace();
						}
					}
				}
				break;
			// A dark translucent strip 500 by 25 scaled units, centred 100 units up, with a white
			// hint on top; CARD and MAGIC reuse the same backdrop.
			case SelectType.POSITION:
				OpenGLUtils.blendModeModulate(0, 0, 0, 0.7f);
				OpenGLUtils.push();
				OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, 0);
				OpenGLUtils.scale(500 * Global.INTERFACE_SCALE_RATIO, 25 * Global.INTERFACE_SCALE_RATIO, 1);
				Global.graphics.renderObject("white_texture");
				OpenGLUtils.pop();
				OpenGLUtils.blendModeReplace();
				TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
				TextController.instance.enableCustomColor (1, 1, 1, 1); 
				TextController.instance.centerAlignment ();
				TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, Global.miscText ["hint01"]);
				TextController.instance.resetProperties ();
				break;
			case SelectType.CARD:
				OpenGLUtils.blendModeModulate(0, 0, 0, 0.7f);
				OpenGLUtils.push();
				OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, 0);
				OpenGLUtils.scale(500 * Global.INTERFACE_SCALE_RATIO, 25 * Global.INTERFACE_SCALE_RATIO, 1);
				Global.graphics.renderObject("white_texture");
				OpenGLUtils.pop();
				OpenGLUtils.blendModeReplace();
				TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
				TextController.instance.enableCustomColor (1, 1, 1, 1); 
				TextController.instance.centerAlignment ();

				// Checks all ten card slots for one that is filled, has a non-zero type and
				// accepts the selected card's type. The result picks the combine hint (hint02) or
				// the plain hint (hint03).
				bool bCanBeCombined = false;

				for (int i=0; i<10; i++)
				{
					if (cards[i] != null && (int)cards[i].getType() != 0 && cards[i].allowsCombining(selectedCard.getType()))
					{
						bCanBeCombined = true;
						break;
					}
				}

				if (bCanBeCombined)
					TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, Global.miscText ["hint02"]);
				else
					TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, Global.miscText ["hint03"]);
				TextController.instance.resetProperties ();
				break;
			case SelectType.MAGIC:
				OpenGLUtils.blendModeModulate(0, 0, 0, 0.7f);
				OpenGLUtils.push();
				OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, 0);
				OpenGLUtils.scale(500 * Global.INTERFACE_SCALE_RATIO, 25 * Global.INTERFACE_SCALE_RATIO, 1);
				Global.graphics.renderObject("white_texture");
				OpenGLUtils.pop();
				OpenGLUtils.blendModeReplace();

				// The listed single-target spells share hint04; every other spell type is tested
				// by its own independent if below.
				if (selectedCard.getType() == Cards.M_LIGHTNING || selectedCard.getType() == Cards.M_ABSORPTION 
					|| selectedCard.getType() == Cards.M_ABSORPTION2 || selectedCard.getType() == Cards.M_HEAL || selectedCard.getType() == Cards.M_HEAL2)
				{
					TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
					TextController.instance.enableCustomColor (1, 1, 1, 1); 
					TextController.instance.centerAlignment ();
					TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, Global.miscText ["hint04"]);
					TextController.instance.resetProperties ();
				}

				if (selectedCard.getType() == Cards.M_LIGHTNING2)
				{
					// Chain lightning in state 1 also prints the running mana cost.
					if (battlefield.getChainLightningState() == 1)
					{
						battlefield.printCurrentManaCost();
					}
					TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
					TextController.instance.enableCustomColor (1, 1, 1, 1); 
					TextController.instance.centerAlignment ();
					TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, Global.miscText ["hint05"]);
					TextController.instance.resetProperties ();
				}
				if (selectedCard.getType() == Cards.M_PORTAL)
				{
					// Portal state 0 shows the first-step hint; state 1 or higher shows the second
					// hint, and exactly 2 also prints the mana cost.
					if (battlefield.getPortalState() >= 1)
					{
						if (battlefield.getPortalState() == 2)
							battlefield.printCurrentManaCost();

						TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
						TextController.instance.enableCustomColor (1, 1, 1, 1); 
						TextController.instance.centerAlignment ();
						TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, Global.miscText ["hint06"]);
						TextController.instance.resetProperties ();
					}
					else
					{
						TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
						TextController.instance.enableCustomColor (1, 1, 1, 1); 
						TextController.instance.centerAlignment ();
						TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, Global.miscText ["hint07"]);
						TextController.instance.resetProperties ();
					}
				}
				if (selectedCard.getType() == Cards.M_BLACK_HOLE)
				{
					TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
					TextController.instance.enableCustomColor (1, 1, 1, 1); 
					TextController.instance.centerAlignment ();
					TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, Global.miscText ["hint08"]);
					TextController.instance.resetProperties ();
				}
				if (selectedCard.getType() == Cards.M_TIME_STOP)
				{
					TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
					TextController.instance.enableCustomColor (1, 1, 1, 1); 
					TextController.instance.centerAlignment ();
					TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, Global.miscText ["hint09"]);
					TextController.instance.resetProperties ();
				}
				if (selectedCard.getType() == Cards.M_MIRROR)
				{
					TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
					TextController.instance.enableCustomColor (1, 1, 1, 1); 
					TextController.instance.centerAlignment ();
					TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, Global.miscText ["hint10"]);
					TextController.instance.resetProperties ();

					// Mirror additionally draws a thin vertical divider, 2 by 250 scaled units, at
					// screen centre.
					OpenGLUtils.blendModeModulate(0, 0, 0, 0.7f);
					OpenGLUtils.push();
					OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT, 0);
					OpenGLUtils.scale(2 * Global.INTERFACE_SCALE_RATIO, 250 * Global.INTERFACE_SCALE_RATIO, 1);
					Global.graphics.renderObject("white_texture");
					OpenGLUtils.pop();
					OpenGLUtils.blendModeReplace();
				}

				if (selectedCard.getType()  == Cards.K_CONVERSION)
				{
					TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
					TextController.instance.enableCustomColor (1, 1, 1, 1); 
					TextController.instance.centerAlignment ();
					TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, Global.miscText ["hint11"]);
					TextController.instance.resetProperties ();
				}
				break;
		}
	}

	void renderChevrons()
	{
		// Bounces chevronsPos between 0 and 1 at one unit per second of scaled frame time,
		// clamping it and flipping chevronsDir at either end. Example: at 0.98 with direction 1
		// and deltaTime 0.05 the position clamps to 1.0 and the direction becomes -1. The position
		// maps to a 0 to 10 scaled-unit sway right of x = 150.
		chevronsPos = Utilities.constrain(chevronsPos + (chevronsDir * Time.deltaTime), 0.0f, 1.0f);

		if (chevronsPos <= 0.0f || chevronsPos >= 1.0f)
		{
				chevronsDir *= -1;
		}

		
		// One chevron per lane, on the lane's centre line.
		for (int i=0; i<5; i++)
		{
			OpenGLUtils.push();
			OpenGLUtils.translate(((150.0f) + (chevronsPos * 10.0f))*Global.INTERFACE_SCALE_RATIO,Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT+(i * Global.BATTLE_CELL_HEIGHT),0);
			OpenGLUtils.scale(20 * Global.INTERFACE_SCALE_RATIO, 20 * Global.INTERFACE_SCALE_RATIO, 1);
			Global.graphics.renderObject("chevron");
			OpenGLUtils.pop();
		}
	}

	void renderAbilitiesInterface()
	{
                         
		// Drag feedback for the selected unit, using dragStartPos and dragEndPos from the current
		// drag; nothing draws once the unit is dead.
		if (selectedUnit != null && selectedUnit.alive())
		{
			// Infantry and cavalry show an arrow for drag/swipe
			// Archers show a line for aiming
			switch (selectedUnit.getType())
			{
			case Units.INFANTRY:
				// Infantry: the arrow is drawn one unit size below the unit with a -90 rotation
				// when the drag ended lower in y. Otherwise it is drawn above with +90, which
				// includes a drag with no vertical movement.
				if (dragEndPos.y < dragStartPos.y)
				{
					OpenGLUtils.push();
					OpenGLUtils.translate(selectedUnit.getPosX(),selectedUnit.getFullPos().y - Global.BATTLE_UNIT_SIZE,0);
					OpenGLUtils.scale(Global.BATTLE_CELL_QUARTER_WIDTH , Global.BATTLE_CELL_QUARTER_WIDTH, 1);
					OpenGLUtils.rotate(-90, 0, 0, 1);
					Global.graphics.renderObject("tut_arrow");
					OpenGLUtils.pop();
				}
				else
				{
					OpenGLUtils.push();
					OpenGLUtils.translate(selectedUnit.getPosX(),selectedUnit.getFullPos().y + Global.BATTLE_UNIT_SIZE,0);
					OpenGLUtils.scale(Global.BATTLE_CELL_QUARTER_WIDTH , Global.BATTLE_CELL_QUARTER_WIDTH, 1);
					OpenGLUtils.rotate(90, 0, 0, 1);
					Global.graphics.renderObject("tut_arrow");
					OpenGLUtils.pop();
				}
				break;
			case Units.ARCHER:
					
				// Archer aim line starts 40 scaled units out from the unit centre along the
				// direction to the drag end. If the drag end equals the centre, Unity's Normalize
				// leaves a zero vector and the line starts at the centre.
				Vector2 _slope = dragEndPos - selectedUnit.getActualCenterEstimate();
				_slope.Normalize();

				GameController.instance.drawLine(selectedUnit.getActualCenterEstimate()+_slope*(40 * Global.INTERFACE_SCALE_RATIO), dragEndPos, (int)(1 * Global.INTERFACE_SCALE_RATIO), 0.9f, 0.3f, 0.3f, 1.0f);
				break;
			case Units.CAVALRY:
				OpenGLUtils.push();
				// The cavalry arrow is fixed at twice BATTLE_MENU_HEIGHT to the right of the unit,
				// whatever the drag direction.
				OpenGLUtils.translate(selectedUnit.getPosX() + (2.0f * Global.BATTLE_MENU_HEIGHT), selectedUnit.getFullPos().y,0);
				OpenGLUtils.scale(Global.BATTLE_CELL_QUARTER_WIDTH , Global.BATTLE_CELL_QUARTER_WIDTH, 1);
				Global.graphics.renderObject("tut_arrow");
				OpenGLUtils.pop();
				break;
			}
		}
	}

	void drawLines()
	{
		// Each line with positive life is drawn using life as its alpha, and life is reduced by
		// decayRate times the frame time. Lines with life at or below zero are removed.
		for (int i=0; i<lineList.Count; i++)
		{
			DrawableLine _line = lineList[i];
			if (_line.life > 0)
			{
				GameController.instance.drawLine(_line.start, _line.end, _line.width, _line.R, _line.G, _line.B, _line.life);
				_line.life -= _line.decayRate * Time.deltaTime;
			}
			else
			{
				lineList.RemoveAt(i);
				i--;
			}
		}
	}

	void processData()
	{
		// Movie playback advances even while paused.
		movieController.update();

		// Starting buildings and walls are created on the first processed frame; clearing the flag
		// keeps this to a single run.
		if (bFirstFrameInit)
		{
			initStartingBuildings();
			createWalls();
			bFirstFrameInit = false;
		}
		
		// bStatsProcessed keeps victory processing to once. SURVIVAL wins on the opponent's
		// delayed skirmish end, and BATTLE wins on battle end; in BATTLE, finishing with any
		// player cards left also reports full progress on an achievement.
		if (gameType == GameMode.SURVIVAL && opponent.getSkirmishEndDelayed() && !bStatsProcessed)
			processVictory();

		if (gameType == GameMode.BATTLE && opponent.getBattleEnd() && !bStatsProcessed)
		{
			if (Global.window_game.getPlayerCardNo() > 0)
				SocialProfile.S_Instance().EarnedAchievementProgress(SocialProfile.AchievementID_e.A_LST_ACHIEVEMENT_24, 100.0f);
			processVictory();
		}
		
		// The tutorial runs while paused, since its own pause request is one of the inputs render
		// uses to compute PAUSE_GAME.
		tutorialController.process();
		
		// Simulation order: buildings, units and projectiles, opponent, battlefield entities, lane
		// specials, effects. elapsedTime advances only here, so paused time does not count toward
		// the timed ending.
		if (!Global.PAUSE_GAME)
		{
			processBuildings();

			processUnits();
                                                             
			opponent.process();

			battlefield.updateBattlefieldEntities();

			processSpecial();

			processAnimatedEffects();

			elapsedTime += Time.deltaTime;

			// After 540 seconds of unpaused play, both sides receive 1000 gold, mana and research
			// once, and render shows the countdown (600 minus elapsedTime, so 543.2 prints as 57).
			// The player's values are then capped at 9999 by render.
			if (!bInstantDeath && elapsedTime > 540)
			{
				bInstantDeath = true;
				gold += 1000;
				mana += 1000;
				research += 1000;
				opponent.addGold(1000);
				opponent.addMana(1000);
				opponent.addResearch(1000);
			}

			// At 600 seconds the flag is cleared and processDefeat is called.
			if (elapsedTime >= 600)
			{
				bInstantDeath = false;
                processDefeat();
			}
		}
		// The warning system updates whether or not the game is paused.
		warningSystem.update();



	}

	void processSpecial()
	{
		// Lane timers and hazards run first; cannons exist only in SIEGE mode.
		processFrozenTime();
		processBurningAreas();
		processPortals();
		processLightningStorms();
		processDruidLightningStorm();

		if (gameType == GameMode.SIEGE)
			processCannons();
	}

	void processFrozenTime()
	{
		// While a lane's frozenTime is positive it counts down in seconds, and timeBeams slides
		// that lane's overlay right by 25 scaled units per second. Once the timer goes below zero
		// both are reset, so renderFrozenTime stops drawing the lane.
		for (int i=0; i<5; i++)
		{
			if (frozenTime[i] > 0)
			{
				timeBeams[i] += Time.deltaTime * 25.0f * Global.INTERFACE_SCALE_RATIO;
				frozenTime[i] -= Time.deltaTime;
				if (frozenTime[i] < 0)
				{
					frozenTime[i] = 0;
					timeBeams[i] = 0.0f;
				}
			}
		}
	}

	void processCannons()
	{
		// A cannon whose update returns false is dropped by nulling its slot; the array keeps its
		// length.
		for(int i=0; i<siegeCannons.Length; i++)
		{
			if (siegeCannons[i] != null)
				if(!siegeCannons[i].update())
					siegeCannons[i] = null;
		}
	}

	void processDruidLightningStorm()
	{
		// Nothing happens until lightningStormDelay runs out, and lightningStormTime only counts
		// down after that. Each time the interval reaches zero, a bolt strikes a random lane from
		// 0 to 4 at x between 400 and 719 scaled units. The next strike is scheduled 0.5 to 2.0
		// seconds later, since Random.value covers 0 to 1.
		if (lightningStormTime > 0)
		{
			if (lightningStormDelay > 0)
			{
				lightningStormDelay -= Time.deltaTime;
				return;
			}

			if (lightningStormInterval <= 0.0f)
			{
				// Select kind of lane effect, and position vector
				Vector2 _pos = new Vector2();
				int _lane = UnityEngine.Random.Range(0, 5);

				_pos.x = (400+UnityEngine.Random.Range(0, 320)) * Global.INTERFACE_SCALE_RATIO;
				_pos.y = Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + Global.BATTLE_CELL_HEIGHT*(_lane);

				Global.window_game.addLightning(new Vector2(_pos.x,_pos.y));

				// Outside the winter environment each strike also adds a burning area at the
				// strike point and a fire effect 10 scaled units below the lane centre.
				if (Global.currentChapter.getEnvironment() != ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01)
				{
			
					Global.window_game.burningAreas[_lane].Add(new BurningArea(new Vector2(_pos.x,_pos.y), 10));
					addLaneEffect(_lane, new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_FIRE, new Vector2(_pos.x, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT+(_lane) * Global.BATTLE_CELL_HEIGHT)-(Vector2.up*10 * Global.INTERFACE_SCALE_RATIO), 10, 0.5f));
				}
				lightningStormInterval = 0.5f + (UnityEngine.Random.value * 1.5f);
			}

			lightningStormInterval -= Time.deltaTime;
			lightningStormTime -= Time.deltaTime;
		}
	}

	void processBurningAreas()
	{
		// A burning area's timer is not reduced while its lane is frozen; areas whose time is no
		// longer positive are removed.
		for (int i=0; i<5; i++)
		{
			for (int j=0; j<burningAreas[i].Count; j++)
			{
				BurningArea _burning = burningAreas[i][j];
				if (_burning.time > 0)
				{
					if (Global.window_game.frozenTime[i] <= 0)
						_burning.time -= Time.deltaTime;
				}
				else
				{
					burningAreas[i].RemoveAt(j);
					j--;
				}

			}
		}
	}
	public void processPortals()
	{
		// Portals follow the same rule as burning areas: they do not count down in a frozen lane
		// and are removed once their time runs out.
		for (int i=0; i<5; i++)
		{
			for (int j=0; j<portals[i].Count; j++)
			{
				Portal _portal = portals[i][j];
				if (_portal.time > 0)
				{
					if (Global.window_game.frozenTime[i] <= 0)
						_portal.time -= Time.deltaTime;
				}
				else
				{
					portals[i].RemoveAt(j);
					j--;
				}
			}
		}
	}
	public void processLightningStorms()
	{
		// A storm is removed when its processData returns true.
		for (int i=0; i<lightningStorms.Count; i++)
		{
			LightningStorm _storm = lightningStorms[i];
			if (_storm.processData())
			{
				lightningStorms.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Lane effects are handed to renderLayers, which updates them and draws them in that lane's
	/// order.
	/// </summary>
	public void addLaneEffect(int _lane, AnimatedEffectGeneric _effect)
	{
		renderLayers.addEffect(_lane, _effect);
	}

	public void addLaneEffect(int _lane, AnimatedEffectGeneric _effect, float scaleX, float scaleY)
	{
		renderLayers.addEffect(_lane, _effect, scaleX, scaleY);
	}

	/// <summary>
	/// Lookup for removal is by lane and position.
	/// </summary>
	public void removeLaneEffect(int _lane, Vector2 _pos)
	{
		renderLayers.removeEffect(_lane, _pos);
	}

	void processAnimatedEffects()
	{
		// Background and foreground effects are both removed when their update returns true.
		for (int i=0; i<Global.backgroundAnimatedEffects.Count; i++)
		{
			AnimatedEffectGeneric _effect = Global.backgroundAnimatedEffects[i];
			if (_effect.update())
			{
				Global.backgroundAnimatedEffects.RemoveAt(i);
				i--;
			}
		}

		for (int i=0; i<Global.animatedEffects.Count; i++)
		{
			AnimatedEffectGeneric _effect = Global.animatedEffects[i];
			if (_effect.update())
			{
				// A finished time-stop effect freezes the lane it sits in, using lane = (y -
				// BATTLE_CARD_HEIGHT) / BATTLE_CELL_HEIGHT with integer truncation. Example: with
				// a card height of 100 and a cell height of 60, y = 250 gives 150 / 60 = lane 2.
				if (_effect is AnimatedEffect)
				{
					AnimatedEffect _animEffect = (AnimatedEffect)_effect;
					if (_animEffect.getType() == AnimatedEffect.EffectType.EFFECT_TIME_STOP)
					{
						int _lane = (int)(_effect.getPos().y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;
						Global.window_game.frozenTime[_lane] = TIME_FREEZE;
					}
				}
                Global.animatedEffects.RemoveAt(i);
				i--;
			}
		}
		// renderLayers effects advance after both global effect lists.
		renderLayers.updateEffects();
	}

	public void killUnit(Unit u)
	{
		 // Kills the unit, then removes it from the player list when its owner is PLAYER and from
		 // the opponent list otherwise, and takes it off renderLayers in both cases.
		 if ((int)u.getPlayer() == (int)Players.PLAYER)
        {
            u.kill();
			player_units.Remove(u);
            renderLayers.removeUnit(u);
        }
        else
        {
            u.kill();
			opponent_units.Remove(u);
			renderLayers.removeUnit(u);
        }
	}

	void processUnits()
	{
		// Process Player Units
		for (int i=0; i<player_units.Count; i++)
		{
			// Units that are not fully dead update; fully dead ones are killed, removed and taken
			// off renderLayers. The opponent loop below applies the same rule.
			Unit u = player_units[i];
			if (!u.fullyDead())
			{
				u.update();
			}
			else
			{
				u.kill();
				player_units.RemoveAt(i);
				i--;
                renderLayers.removeUnit(u);
			}
		}

		for (int i=0; i<opponent_units.Count; i++)
		{
			Unit u = opponent_units[i];
			if (!u.fullyDead())
			{
				u.update();
			}
			else
			{
				u.kill();
				opponent_units.RemoveAt(i);
				i--;
                renderLayers.removeUnit(u);
			}
		}

		// Process Projectiles
		for (int i=0; i<projectiles.Count; i++)
		{
			Projectile _proj = projectiles[i];
			
			// Each projectile steps once per whole unit of Time.timeScale, so at speed 2 it
			// updates twice per frame. A finished projectile is removed and its inner loop stops.
			int n = (int)(Time.timeScale / 1.0f);

			for (int j=0; j<n; j++)
			{
				if (!_proj.status())
				{
					_proj.update();
				}
				else
				{
					projectiles.RemoveAt(i);
					i--;
					break;
				}
			}
		}
	}

	void processBuildings()
	{
		// Buildings are indexed [side, lane] over 2 sides and 5 lanes; none are processed after
		// the level ends or in strategy mode.
		for (int i=0; i<5; i++)
		{
			for (int j=0; j<2; j++)
			{
				if (buildings[j,i] != null && !bEndLevel && !bStrategyMode)
				{
					buildings[j,i].processData();
				}
			}
		}
	}

	void renderLightning()
	{
		// Lightning bolts are pruned here during drawing, once they are no longer alive.
		for (int i=0; i<lightningBolts.Count; i++)
		{
			Lightning _lightning = lightningBolts[i];
			if (_lightning.alive())
			{
				_lightning.render();
			}
			else
			{
				lightningBolts.RemoveAt(i);
                i--;
			}
		}
	}

	void renderFrozenTime()
	{
		// Each frozen lane gets two half-screen-wide frozen_lane quads side by side, both shifted
		// by timeBeams, so the pair moves right as the offset grows. The left quad is moved 1 unit
		// right, so the two slightly overlap.
		for (int i=0; i<5; i++)
		{
			if (frozenTime[i] > 0)
			{
				float _lane = Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT+(Global.BATTLE_CELL_HEIGHT*i);
				OpenGLUtils.push();
				OpenGLUtils.translate(timeBeams[i] + Global.SCREEN_HALF_WIDTH,_lane,0);
				OpenGLUtils.scale(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_WIDTH * 0.5f, 1);
				Global.graphics.renderObject("frozen_lane");
				OpenGLUtils.pop();

				OpenGLUtils.push();
				OpenGLUtils.translate(timeBeams[i] -Global.SCREEN_HALF_WIDTH + 1.0f,_lane,0);
				OpenGLUtils.scale(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_WIDTH * 0.5f, 1);
				Global.graphics.renderObject("frozen_lane");
				OpenGLUtils.pop();
			}
		}
	}

	void renderBackgroundEffects()
	{
		// Background effects draw before weather, collectables and foreground effects.
		for (int i=0; i<Global.backgroundAnimatedEffects.Count; i++)
		{
			Global.backgroundAnimatedEffects[i].render();
		}
	}

	void renderEffects()
	{
		// Draw order: fading lines, foreground effects, projectiles, emitters, lightning,
		// frozen-lane overlays, then battlefield input drawing on top.
		drawLines();

		for (int i=0; i<Global.animatedEffects.Count; i++)
		{
			Global.animatedEffects[i].render();
		}

		for (int i=0; i<projectiles.Count; i++)
		{
			projectiles[i].render();
		}

		Global.effects.drawEmitters();

		renderLightning();
		renderFrozenTime();

		battlefield.inputDraw();
	}

	void renderSnow()
	{
		// Snow particles update during rendering, and their back and front emitters draw together
		// at this point.
		if (snowParticles != null)
		{
			snowParticles.update();
			snowParticles.renderBackEmitters();
			snowParticles.renderFrontEmitters();
		}
	}

	void renderTopBar()
	{
		// Top bar: background, then three resource icons 100 scaled units apart. Gold, mana and
		// research values print 50 units right of each icon and are hidden once the level ends.
		OpenGLUtils.push();
		OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HEIGHT - 20 * Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(Global.FULLSCREEN_SCALE, Global.FULLSCREEN_SCALE, 1);
		Global.graphics.renderObject("battle_menu_bar");
		OpenGLUtils.pop();
		

		OpenGLUtils.push();
		OpenGLUtils.translate(20 * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 15 * Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(15 * Global.INTERFACE_SCALE_RATIO, 15 * Global.INTERFACE_SCALE_RATIO, 1);
		Global.graphics.renderObject("icon_gold");
		OpenGLUtils.pop();

		OpenGLUtils.push();
		OpenGLUtils.translate(120 * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 15 * Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(15 * Global.INTERFACE_SCALE_RATIO, 15 * Global.INTERFACE_SCALE_RATIO, 1);
		Global.graphics.renderObject("icon_magic");
		OpenGLUtils.pop();

		OpenGLUtils.push();
		OpenGLUtils.translate(220 * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 15 * Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(15 * Global.INTERFACE_SCALE_RATIO, 15 * Global.INTERFACE_SCALE_RATIO, 1);
		Global.graphics.renderObject("icon_cookie");
		OpenGLUtils.pop();

		if (!bEndLevel)
		{
			TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
			TextController.instance.centerAlignment ();
			TextController.instance.enableCustomColor (0.0f, 0.0f, 0.0f, 1); 
			TextController.instance.print (70 * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 15*Global.INTERFACE_SCALE_RATIO, gold.ToString());
			TextController.instance.print (170 * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 15*Global.INTERFACE_SCALE_RATIO, mana.ToString());
			TextController.instance.print (270 * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 15*Global.INTERFACE_SCALE_RATIO, research.ToString());
			TextController.instance.resetProperties ();
		}

		// Debug builds show a notice when extraPower equals 100.
		if (Global.DEBUG_VERSION)
		{
			if (extraPower == 100)
			{
				TextController.instance.centerAlignment ();
				TextController.instance.print (Global.SCREEN_HALF_WIDTH, 100*Global.INTERFACE_SCALE_RATIO, "Power Mode Enabled");
				TextController.instance.resetProperties ();
			}
		}

		OpenGLUtils.blendModeReplace();

		OpenGLUtils.push();
		OpenGLUtils.translate(625 * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 15 * Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(20 * Global.INTERFACE_SCALE_RATIO, 20 * Global.INTERFACE_SCALE_RATIO, 1);
		
		// The fast-speed icon appears only when timeScale is exactly 2.
		if (Time.timeScale == 2)
			Global.graphics.renderObject("icon_fast_speed");
		else
			Global.graphics.renderObject("icon_normal_speed");

		OpenGLUtils.pop();

		OpenGLUtils.push();
		OpenGLUtils.translate(740 * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HEIGHT - 15 * Global.INTERFACE_SCALE_RATIO, 0);
		OpenGLUtils.scale(17 * Global.INTERFACE_SCALE_RATIO, 17 * Global.INTERFACE_SCALE_RATIO, 1);
		Global.graphics.renderObject("icon_menu");
		OpenGLUtils.pop();

		if (!bEndLevel)
		{
			TextController.instance.setFont (TextController.FontType.SMALL_FONT);
			TextController.instance.centerAlignment ();
			TextController.instance.enableCustomColor (0.0f, 0.0f, 0.0f, 1); 
			TextController.instance.print (Global.SCREEN_HALF_WIDTH, Global.SCREEN_HEIGHT - 15*Global.INTERFACE_SCALE_RATIO, Global.currentChapter.getChapterName());
			TextController.instance.resetProperties ();
		}
	}
	
	public void render()
	{
		// Pause is recomputed before input and processing, so processData and the tutorial act on
		// this frame's state.
		if (bEndLevel || bStrategyMode || tutorialController.getPauseGame() || !bGameStarted || 
			bGameMenu || helpSystem.active())
			Global.PAUSE_GAME = true;
		else Global.PAUSE_GAME = false;

		// Ending the level also leaves strategy mode.
		if (bEndLevel)
			bStrategyMode = false;

		processInput();

		// Without a current chapter, only input is handled this frame.
		if (Global.currentChapter == null)
			return;

		processData();

		// Resources are capped after processing, so the top bar never shows more than 9999.
		if (gold > 9999)
			gold = 9999;
		if (research > 9999)
			research = 9999;
		if (mana > 9999)
			mana = 9999;

		// From here, later calls draw over earlier ones.
		renderUnits();
		renderBuildings();
		renderBackgroundEffects();

		if (levelEnvironment == ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01)
			renderSnow();

		collectables.render();

		renderEffects();

		// selectMode 0 means no selection interface.
		if ((int)selectMode > 0)
			renderSelectInterface();

		renderAbilitiesInterface();
		renderCards();
		renderTopBar();

		if (gameType == GameMode.BATTLE)
			renderRemainingEnemies();

		// The countdown shows during the final minute unless the end screen or menu is open.
		if (bInstantDeath && !bEndLevel && !bGameMenu)
		{
			TextController.instance.setFont (TextController.FontType.MEDIUM_FONT);
			TextController.instance.centerAlignment ();
			TextController.instance.print (Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT, Global.miscText ["end_game_mode"].Replace("%n", string.Format("{0:0}",(600-elapsedTime))));
			TextController.instance.resetProperties ();
		}

		opponent.drawDebug();

		if (bStrategyMode)
			renderStrategyMenu();

		warningSystem.render();

		if (bEndLevel && !bCredits)
			renderEndLevelScreen();

		if (!bGameMenu)
			tutorialController.render();

		movieController.render();

		// The start countdown appears only from levelNo 2 onward, before the game starts.
		if (!bGameStarted && levelNo >= 2)
			renderStartCountdown();

		if (bGameMenu)
			renderMenu();

		// Help draws after the menu, so it appears above it; credits draw last of all.
		if (helpSystem.active())
			helpSystem.render();

		if (bCredits)
			renderCredits();
	}
}
