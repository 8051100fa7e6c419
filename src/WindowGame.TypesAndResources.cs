/*
 * Part of the battle window: declares the enums for cards, buildings, unit types, battle events,
 * game modes, sides and selection kinds. It renders the end-of-battle credits, the start countdown
 * and the remaining-enemy count, and queues medal, level-up and orb reward animations on
 * movieController. The rest is the resource and unit interface other classes call. Gold, mana and
 * research are clamped to 0..9999, discounts to 0..0.25 and unlocked card slots to 4..10. Enemy
 * units are built by type into opponent_units, with traps and towers marking lane_collision, while
 * opponent resources go through the AI controller held in opponent.
 */
using System.Collections.Generic;
using UnityEngine;
using Echo17.EndGame;

public partial class WindowGame  {
	
	/// <summary>Number of lanes of the battlefield.</summary>
	public const int LANE_COUNT = 5;

	//=================
	//PUBLIC ENUM
	//=================
	public enum Cards
	{
		/// <summary>
		/// Values follow declaration order from LOCKED = 0, so inserting an entry renumbers every
		/// later one; CARDS_NO comes last and equals the number of entries before it.
		/// </summary>
		LOCKED = 0,
		EMPTY,
		
		//Hidden
		HIDDEN,
		
		//Warfare
		W_INFANTRY,
		W_ARCHER,
		W_CAVALRY,
		W_TRAP,
		W_TRAP2, //UPGRADE OF W_TRAP
		W_TOWER,
		W_TOWER2, //UPGRADE OF W_TOWER
		W_ARTILLERY,
		W_ARTILLERY2, //UPGRADE OF W_ARTILLERY
		
		//Warfare Secondary
		WS_BUSHIDO,
		WS_FERAL,
		
		//Kinetics
		K_TRAINING_INFANTRY,
		K_TRAINING_ARCHER,
		K_TRAINING_CAVALRY,
		K_CONVERSION,
		K_ATTACK,
		K_DEFENSE,
		K_SPEED,
		
		//Kinetics Secondary
		KS_MUSASHI,
		KS_SENDZUME,
		
		//Magic Cards
		M_ABSORPTION,
		M_ABSORPTION2, //UPGRADE OF M_ABSORPTION
		M_SPIRIT,
		M_LIGHTNING,
		M_LIGHTNING2, //UPGRADE OF M_LIGHTNING
		M_HEAL,
		M_HEAL2, //UPGRADE OF M_HEAL
		M_PORTAL,
		M_BLACK_HOLE,
		M_TIME_STOP,
		M_MIRROR,
		
		//Magic Secondary
		MS_FUSHICHOU,
		MS_FFB,
		
		CARDS_NO
	};

	public enum Buildings {
		FARM = 0,
		BARRACKS1,
		BARRACKS2,
		BARRACKS3,
		MARKET,
		SCHOOL1,
		SCHOOL2,
		SCHOOL3,
		SHRINE,
		LIBRARY1,
		LIBRARY2,
		LIBRARY3,
		BANNER,
		BUILDINGS_NO
	};

	/// <summary>
	/// addEnemy has a case for each of these seven types.
	/// </summary>
	public enum Units {
		INFANTRY = 0,
		ARCHER,
		CAVALRY,
		TRAP,
		TOWER,
		WALL,
		SPIRIT
	};

	public enum BattleEvent {
		EVENT_NONE = 0,
		ENGINEER_EVENT,
		LIGHTNING_STORM_EVENT,
		CAVALRY_CHARGE_EVENT,
		BATTLE_EVENT_NO
	};
	
	private enum StrategyTab
	{
		SUBMENU_BUILD = 0,
		SUBMENU_CARDS,
		SUBMENU_RESOURCE_BUILDING
	};
	
	public enum GameMode {
		TUTORIAL = 0,
		VERSUS,
		BATTLE,
		SURVIVAL,
		CAVE_FIGHT,
		CAVE_TREASURE,
		SIEGE,
		TEAM_BATTLE,
		TEAM_SIEGE,
		GAME_MODE_NO
	};

	public enum Players {
		PLAYER = 0,
		ENEMY
	};

	// INPUTS
	public enum SelectType {
		NONE = 0,
		LANE,
		SLOT,
		POSITION,
		CARD,
		MAGIC,
		SELECT_TYPE_NO
	};

    /// <summary>
    /// Called per frame. It first fades a black full-screen quad in while fadeTimer counts down,
    /// then scrolls the credits and fades their text out. When that fade ends, it grants
    /// experience, records the result and switches to the campaign menu.
    /// </summary>
    void renderCredits()
    {
		float alphaVal = 1.0f;
		if(fadeTimer > 0.0f)
		{
			// With fadeTimer at 1.5 the overlay alpha is 0.5; at 0 it is fully opaque.
			alphaVal = 1.0f - (fadeTimer/3.0f);
			
			fadeTimer -= Time.deltaTime;
			
			if(fadeTimer < 0)
			{
				fadeTimer = 0.0f;
			}
		}
		else
        {
            // Scrolls at 30 scaled units per second until the limit; after that, creditsEndFade
            // drops by 0.25 per second.
            if (creditsYPos < 3940.0f * Global.INTERFACE_SCALE_RATIO)
            {
                creditsYPos += 30.0f * Global.INTERFACE_SCALE_RATIO * Time.deltaTime;
            }
            else
            {
                creditsEndFade -= Time.deltaTime * 0.25f;
            }
			
		}
		
		// Text alpha clamps at 0, so going from 0 down to -0.25 holds an empty screen for one more
		// second before the wrap-up runs.
		if(creditsEndFade <= -0.25f)
		{
			//Give actual experience
			bCredits = false;

			// Experience is the filled bar fraction plus newXP, truncated to int.
			Global.player.addExperience((int)((barScale*percentVal)+newXP));
			Utilities.Log("EXPERIENCE: "+Global.player.getExperience());
			
			// The level is marked completed only when the opponent has no lives left.
			if(opponentLives <= 0)
			{
				Global.currentChapter.levelCompleted(true, bSurvivor);
			}
			
            //Meta Event Hint
			if(Global.consecutiveLosses >= 3)
			{
                Global.consecutiveLosses = 0;
                Global.window_campaign.activateStoryEvent("Event_Hint_Retries");
			}
			
			// Profile data is updated only after experience and level completion have been
			// applied.
			Global.player.updateProfileData();
			

            GameController.instance.signalWindowChange(GameController.GameWindows.BATTLE_MENU, GameController.GameWindows.CAMPAIGN_MENU);
			bEndLevel = false;
		}
		
		OpenGLUtils.blendModeModulate( 0, 0, 0, alphaVal );
		
		OpenGLUtils.push();
		OpenGLUtils.translate( Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT, 0 );
		OpenGLUtils.scale( Global.SCREEN_WIDTH, Global.SCREEN_HEIGHT, 1 );
		Global.graphics.renderObject("white_texture");
		OpenGLUtils.pop();
		
		OpenGLUtils.blendModeReplace();

		TextController.instance.centerAlignment();
		
		TextController.instance.enableCustomColor(1.0f, 1.0f, 1.0f, Utilities.constrain(creditsEndFade, 0, 1));
		for (int i = 0; i < Global.creditsText.Count; ++i) {
			string t = Global.creditsText[i];
			
			// Header font for the first line, any line following an empty one, and the last three
			// lines; every other line uses the medium font.
			if(i == 0 ||
            		(Global.creditsText[i-1] == string.Empty ||
            		i >= Global.creditsText.Count - 3)){
				TextController.instance.setFont(TextController.FontType.HEADER_FONT);
			} else {
				TextController.instance.setFont(TextController.FontType.MEDIUM_FONT);
			}
			
            // Lines are spaced 30 scaled units apart, measured from creditsYPos, so the whole
            // block moves as creditsYPos grows.
            TextController.instance.print(Global.SCREEN_HALF_WIDTH, creditsYPos - i * 30.0f * Global.INTERFACE_SCALE_RATIO, t);
		}
		
		TextController.instance.resetProperties();
    }

    void renderRemainingEnemies()
    {
        // Hidden when no enemies remain, while the level is ending, or while help is open.
        if(opponent.getRemainingEnemies() > 0 && !bEndLevel && !helpSystem.active())
        {
            TextController.instance.centerAlignment();
            TextController.instance.print(Global.SCREEN_HALF_WIDTH, 400.0f*Global.INTERFACE_SCALE_RATIO, Global.miscText["remaining_enemies"]+": "+opponent.getRemainingEnemies());
            TextController.instance.resetProperties();
        }
    }

	/// <summary>
	/// Counts down by frame time and prints the whole seconds left, switching to the go text below
	/// one second; e.g. 2.4 prints 2 and 0.7 prints go. Values between -1 and 0 also truncate to 0
	/// and keep showing go.
	/// </summary>
	void renderStartCountdown()
	{
		startGameCounter -= Time.deltaTime;
		
		int seconds = (int)startGameCounter;
		
		TextController.instance.setFont(TextController.FontType.MENU_FONT);
		TextController.instance.centerAlignment();
		TextController.instance.enableCustomColor(1.0f, 0, 0, 1.0f);

		float scaleVal = 1.0f - (startGameCounter - seconds);
		scaleVal = Utilities.constrain(scaleVal, 0.6f, 1);
		
		if(seconds == 0)
		{
			TextController.instance.print(425.0f*Global.INTERFACE_SCALE_RATIO, 250.0f*Global.INTERFACE_SCALE_RATIO, Global.miscText["go"]);
		}
		else
		{
			TextController.instance.print(425.0f*Global.INTERFACE_SCALE_RATIO, 250.0f*Global.INTERFACE_SCALE_RATIO, seconds.ToString());
		}
		
		TextController.instance.resetProperties();
	}

	/// <summary>
	/// medal 0 to 3 picks the sprite and an x position, starting at 310 and stepping by 60. Before
	/// level 3 of a chapter, medals 2 and 3 are skipped. type 0 uses the first pair of key lists
	/// and any other type uses the second. Medal values outside 0 to 3 add nothing.
	/// </summary>
	void initMedalAnims( int medal, int type)
	{
		//Don't render defender or strategist medal for the first levels of a chapter.
		if((int)Global.currentChapter.getLevel() < 3 && medal > 1)
		{
			return;
		}
		
		float anim_time = 0;
		
		List< float > scale_times = new List<float>();
		List< float > scale_values = new List<float>();
		List< float > scale_times2 = new List<float>();
		List< float > scale_values2 = new List<float>();
		
		scale_times.Add(25);
		scale_values.Add(0);
		scale_times.Add(40);
		scale_values.Add(1);
		
		scale_times2.Add(70);
		scale_values2.Add(0);
		scale_times2.Add(25);
		scale_values2.Add(0.5f);
		
		switch(medal)
		{
		case 0:
			if(type == 0)
                movieController.addScaleAnimation(new Vector2(310, 290), scale_times, scale_values, "medal_first_try", 1, -2, anim_time, true);
			else
                movieController.addScaleAnimation(new Vector2(310, 290), scale_times2, scale_values2, "medal_first_try", 1, 0, anim_time, true);
			// Each added animation is followed right away by makeTemporary.
			movieController.makeTemporary();
			break;
		case 1:
			if(type == 0)
                movieController.addScaleAnimation(new Vector2(370, 290), scale_times, scale_values, "medal_survivor", 1, -2, anim_time, true);
			else
                movieController.addScaleAnimation(new Vector2(370, 290), scale_times2, scale_values2, "medal_survivor", 1, 0, anim_time, true);
			movieController.makeTemporary();
			break;
		case 2:
			if(type == 0)
                movieController.addScaleAnimation(new Vector2(430, 290), scale_times, scale_values, "medal_defender", 1, -2, anim_time, true);
			else
                movieController.addScaleAnimation(new Vector2(430, 290), scale_times2, scale_values2, "medal_defender", 1, 0, anim_time, true);
			movieController.makeTemporary();
			break;
		case 3:
			if(type == 0)
                movieController.addScaleAnimation(new Vector2(490, 290), scale_times, scale_values, "medal_strategist", 1, -2, anim_time, true);
			else
                movieController.addScaleAnimation(new Vector2(490, 290), scale_times2, scale_values2, "medal_strategist", 1, 0, anim_time, true);
			movieController.makeTemporary();
			break;
        default:
			break;
		}
	}

    /// <summary>
    /// Queues a single scale animation of the skill point icon and marks it temporary.
    /// </summary>
    void initLevelUpAnim()
    {
        List< float > scale_times = new List<float>();
		List< float > scale_values = new List<float>();
		
		scale_times = new List<float>();
		scale_values = new List<float>();
		scale_times.Add(20);
		scale_values.Add(0);
		scale_times.Add(40);
		scale_values.Add(1.5f);
	
		movieController.addScaleAnimation(new Vector2(515, 330), scale_times, scale_values, "skill_point", 1, -1, 0, true);

		movieController.makeTemporary();
    }
	
	/// <summary>
	/// For each orb kind with a positive count, plays its sound once, then queues a move and a
	/// scale animation per orb at that kind's x (280, 400, 520). anim_time restarts at 0 for each
	/// kind, so the three kinds animate side by side.
	/// </summary>
	void initOrbAnims()
	{
		float anim_time = 0;
		List< Vector2 > cur_pos = new List<Vector2>();
		List< float > scale_times = new List<float>();
		List< float > scale_values = new List<float>();
		
		if(newMightOrbs > 0)
		{
			AudioController.instance.QueueEvent(new AudioEvent("UI_BE_NewMightOrb", AUDIOEVENTACTION.Play));
			
			anim_time = 0;
			for(int i = 0; i < newMightOrbs; ++i)
			{
				cur_pos = new List<Vector2>();
				scale_times = new List<float>();
                cur_pos.Add(new Vector2(280, 205));
				scale_times.Add(0.15f);
				
                movieController.addMoveAnimation(new Vector2(280, 250), cur_pos, scale_times, "orb_might", 25, 0, 7, anim_time, true);
				movieController.makeTemporary();
				// Each orb advances anim_time by 0.15 and then by 0.12, so orb k starts moving at
				// 0.27k; three orbs start at 0, 0.27 and 0.54.
				anim_time += 0.15f;
				
				scale_times = new List<float>();
				scale_values = new List<float>();
				
				scale_times.Add(25);
				scale_values.Add(0);
				scale_times.Add(40);
				scale_values.Add(0.12f);
				
				movieController.addScaleAnimation(new Vector2(280, 205), scale_times, scale_values, "orb_might", 1, -7, anim_time, true);
				movieController.makeTemporary();
				anim_time += 0.12f;
			}
			
			// The kind's display time is 0.3 per orb, e.g. 0.9 for three orbs.
			newMightOrbsTime = newMightOrbs*0.3f;
		}
		
		if(newMagicOrbs > 0)
		{
			AudioController.instance.QueueEvent(new AudioEvent("UI_BE_NewMagicOrb", AUDIOEVENTACTION.Play));
			
			anim_time = 0;
			for(int i = 0; i < newMagicOrbs; ++i)
			{
				cur_pos = new List<Vector2>();
				scale_times = new List<float>();
                cur_pos.Add(new Vector2(400, 205));
				scale_times.Add(0.15f);
				
                movieController.addMoveAnimation(new Vector2(400, 250), cur_pos, scale_times, "orb_magic", 25, 0, 7, anim_time, true);
				movieController.makeTemporary();
				anim_time += 0.15f;
				
				scale_times = new List<float>();
				scale_values = new List<float>();
				
				scale_times.Add(25);
				scale_values.Add(0);
				scale_times.Add(40);
				scale_values.Add(0.12f);
				
                movieController.addScaleAnimation(new Vector2(400, 205), scale_times, scale_values, "orb_magic", 1, -7, anim_time, true);
				movieController.makeTemporary();
				anim_time += 0.12f;
			}
			
			newMagicOrbsTime = newMagicOrbs*0.3f;
		}
		
		if(newTacticsOrbs > 0)
		{
			AudioController.instance.QueueEvent(new AudioEvent("UI_BE_NewTacticOrb", AUDIOEVENTACTION.Play));
			
			anim_time = 0;
			for(int i = 0; i < newTacticsOrbs; ++i)
			{
				cur_pos = new List<Vector2>();
				scale_times = new List<float>();
                cur_pos.Add(new Vector2(520, 205));
				scale_times.Add(0.15f);
				
                movieController.addMoveAnimation(new Vector2(520, 250), cur_pos, scale_times, "orb_martial", 25, 0, 7, anim_time, true);
				movieController.makeTemporary();
				anim_time += 0.15f;
				
				scale_times = new List<float>();
				scale_values = new List<float>();
				
				scale_times.Add(25);
				scale_values.Add(0);
				scale_times.Add(40);
				scale_values.Add(0.12f);
				
                movieController.addScaleAnimation(new Vector2(520, 205), scale_times, scale_values, "orb_martial", 1, -7, anim_time, true);
				movieController.makeTemporary();
				anim_time += 0.12f;
			}
			
			newTacticsOrbsTime = newTacticsOrbs*0.3f;
		}
	}

	public void addGold( int _gold)
	{
		// Negative amounts spend gold but stop at 0: 50 plus -80 gives 0, and 9990 plus 20 gives
		// 9999.
		gold = Utilities.constrain(gold + _gold, 0, 9999);
	}
	
	public void addOpponentGold( int _gold)
	{
		// Opponent resources are held by the AI controller, not by this window.
		opponent.addGold(_gold);
	}

	public int getMana()
	{
		return mana;
	}
	
	public void addMana( int _mana)
	{
		// Same 0..9999 clamp as gold.
		mana = Utilities.constrain(mana + _mana, 0, 9999);
	}

    public void addOpponentMana(int _mana)
    {
        opponent.addMana(_mana);
    }

	public void addResearch(int _research)
	{
		// Same 0..9999 clamp as gold.
		research = Utilities.constrain(research + _research, 0, 9999);
	}

    public void addOpponentResearch(int _research)
    {
        opponent.addResearch(_research);
    }
	
	public void addLightning( List<Vector2> locations, bool bArcher)
	{
		lightningBolts.Add(new Lightning(locations, true));
	}
	
	public void addLightning( List<Vector2> locations)
	{
		lightningBolts.Add(new Lightning(locations));
	}

	/// <summary>
	/// Handles the single-point strikes sent by lightning storms.
	/// </summary>
	public void addLightning(Vector2 location)
	{
		lightningBolts.Add(new Lightning(location));
		
		//IF THE PLAYER HAS AN UPGRADE, ENVIRONMENTAL LIGHTNING CAN ACTIVATE WARDS
		if(Global.player.getAbility((int)Player.SkillList.ENVIRONMENT_ACTIVATES_WARDS)==Player.Skill.ACTIVE)
		{
			List< WardStruct > wards = battlefield.getWards();
			
			for(int i = 0; i < wards.Count; ++i)
			{
				if(wards[i].bStormActive == false)
				{
					wards[i].processLightning(location);
				}
			}
		}
	}
	
	public void addProjectile( Vector2 start, int atk, Unit source, Unit target, bool powerShot)
	{
		// A projectile missing its source or target is dropped without adding anything.
		if(source != null && target != null)
	    {
            projectiles.Add(new Projectile(start, atk, source, target, powerShot));
        }
	}
	
	/// <summary>
	/// The shorter overloads default slot to 0 and card to null.
	/// </summary>
	public Unit addEnemy(int lane, Units type)
    {
        return addEnemy(lane, type, 0, null);
    }
	
	public Unit addEnemy(int lane, Units type, Card usedCard)
    {
        return addEnemy(lane, type, 0, usedCard);
    }
	
	public Unit addEnemy(int lane, Units type, int slot, Card usedCard)
	{
		Unit unit = null;
		switch(type)
		{
		case Units.INFANTRY:
			unit = new UnitInfantry(Players.ENEMY, lane, usedCard);
			break;
		case Units.SPIRIT:
			unit = new UnitSpirit(Players.ENEMY, lane, usedCard);
			break;
		case Units.ARCHER:
			unit = new UnitArcher(Players.ENEMY, lane, usedCard);
			break;
		case Units.CAVALRY:
			unit = new UnitCavalry(Players.ENEMY, lane, usedCard);
			break;
		case Units.TRAP:
			unit = new UnitTrap(Players.ENEMY, lane, slot, usedCard);
			// Traps and towers occupy a slot in the lane grid; towers are also recorded in
			// collision_references so the occupant of that cell can be found.
			lane_collision[lane][slot] = 1;
			break;
		case Units.TOWER:
			unit = new UnitTower(Players.ENEMY, lane, slot, usedCard);
			lane_collision[lane][slot] = 1;
			collision_references[lane, slot] = unit;
			break;
		case Units.WALL:
			unit = new UnitWall(Players.ENEMY, lane, usedCard);
			break;
		}
		
		// unit stays null only for a type value outside the cases above, and then nothing is
		// added.
		if(unit!=null)
		{
			// The animation controller is set up before the unit joins opponent_units.
			unit.initAnimController();
			opponent_units.Add(unit);
			return unit;
		}
		
		return null;
	}

    /// <summary>
    /// Moves a unit from the player's list to the opponent's; swapOpponentUnit does the reverse.
    /// </summary>
    public void swapPlayerUnit(Unit u)
    {
        player_units.Remove(u);
        opponent_units.Add(u);
    }

    public void swapOpponentUnit(Unit u)
    {
        opponent_units.Remove(u);
        player_units.Add(u);
    }

	public void AIDeployCard( Cards type, int lane, int pos)
	{
		AIDeployCard( type, lane, pos, 0);
	}

	public void AIDeployCard( Cards type, int lane, int pos, int cardSlot)
	{
		// Only artillery, conversion, lightning, heal and absorption cards act here; any other
		// type does nothing. The y passed is the centre of the lane: card height plus half a cell
		// plus lane times cell height.
		switch(type)
		{
		case Cards.W_ARTILLERY:
			battlefield.processExplosion(pos, lane, Players.ENEMY, 0);
			// The explosion effect is drawn at 1.2 times the card height plus the lane offset.
			Global.effects.addSystem(pos, (int)(Global.BATTLE_CARD_HEIGHT * 1.2f) + (lane * Global.BATTLE_CELL_HEIGHT), 1);
			break;
		case Cards.W_ARTILLERY2:
			// The upgraded artillery passes 1 instead of 0 to processExplosion.
			battlefield.processExplosion(pos, lane, Players.ENEMY, 1);
			Global.effects.addSystem(pos, (int)(Global.BATTLE_CARD_HEIGHT * 1.2f) + (lane * Global.BATTLE_CELL_HEIGHT), 1);
			break;
		case Cards.K_CONVERSION:
			battlefield.processConversion(pos, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (Global.BATTLE_CELL_HEIGHT * lane), Players.ENEMY);
			break;
		case Cards.M_LIGHTNING:
			battlefield.processLightning(pos, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (Global.BATTLE_CELL_HEIGHT * lane), Players.ENEMY);
			break;
		case Cards.M_HEAL:
			battlefield.processHeal(pos, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (Global.BATTLE_CELL_HEIGHT * lane), Players.ENEMY);
			break;
		case Cards.M_ABSORPTION:
			// cardSlot is 0 when called through the short overload; the upgraded absorption
			// differs only by passing true.
			battlefield.processAbsorption(pos, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (Global.BATTLE_CELL_HEIGHT * lane), cardSlot, false, Players.ENEMY);
			break;
		case Cards.M_ABSORPTION2:
			battlefield.processAbsorption(pos, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (Global.BATTLE_CELL_HEIGHT * lane), cardSlot, true, Players.ENEMY);
			break;
		}
	}

    /// <summary>
    /// Resources are stored as ints and returned as float.
    /// </summary>
    public float getPlayerGold()
    {
        return gold;
    }

    public float getOpponentGold()
    {
        return opponent.getGold();
    }

    public float getPlayerMana()
    {
        return mana;
    }

    public float getOpponentMana()
    {
        return opponent.getMana();
    }

    public float getPlayerCookies()
    {
        return research;
    }

    /// <summary>
    /// Cookies are the research value.
    /// </summary>
    public float getOpponentCookies()
    {
        return opponent.getResearch();
    }
    
    //Giving discount (0.125 = 12.5% discount)
    public float getUnitDiscount()
    {
        return unit_discount;
    }
    
    public float getTacticsDiscount()
    {
        return mil_discount;
    }
    
    public float getMagicDiscount()
    {
        return magic_discount;
    }

    /// <summary>
    /// Adds a delta and clamps the result to 0..0.25: 0.2 plus 0.1 gives 0.25.
    /// </summary>
    public void modifyUnitDiscount( float val )
    {
        unit_discount = Utilities.constrain(unit_discount + val, 0, 0.25f);
    }

    public void modifyMagicDiscount( float val )
    {
        magic_discount = Utilities.constrain(magic_discount + val, 0, 0.25f);
    }

    public void modifyMilDiscount( float val )
    {
        mil_discount = Utilities.constrain(mil_discount + val, 0, 0.25f);
    }

    public AIController getAI()
    {
        return opponent;
    }

    public List<Unit> getPlayerUnits()
    {
        return player_units;
    }

    public List<Unit> getOpponentUnits()
    {
        return opponent_units;
    }

    public float getElapsedTime()
    {
        return elapsedTime;
    }

    /// <summary>
    /// Clamps the count to 4..10. Locked slots below it become empty cards, and any non-locked slot
    /// at or above it becomes a locked card, discarding the card held there. cards needs at least
    /// 10 entries; e.g. going from 6 to 5 locks slot 5.
    /// </summary>
    public void modifyUnlockedCards(int val)
    {
        unlockedCards = Utilities.constrain(unlockedCards + val, 4, 10);
        for (int i = 0; i < unlockedCards; ++i)
        {
            if (cards[i].getType() == Cards.LOCKED) cards[i] = new EmptyCard(i, Global.player.getFaction());
        }

        for (int i = unlockedCards; i < 10; ++i)
        {
            if (cards[i].getType() != Cards.LOCKED) cards[i] = new LockedCard(i, Global.player.getFaction());
        }
    }
	
	/// <summary>
	/// lane_collision is indexed by lane, then slot; addEnemy writes 1 there for traps and towers.
	/// </summary>
	public int getLaneCollision(int lane, int slot)
	{
		return lane_collision[lane][slot];
	}
	
	public void modifyLaneCollision(int lane, int slot, int val)
    {
        lane_collision[lane][slot] = val;
    }
	
	public TutorialSystem getTutorialSystem()
    {
        return tutorialController;
    }
	
	public CollectableSystem getCollectableSystem()
	{
		return collectables;
	}

    public int getEnemyCount()
    {
        return opponent_units.Count;
    }

    /// <summary>
    /// True only if every opponent unit is in its defeat animation; an empty list gives true.
    /// </summary>
    public bool allEnemiesDead()
    {
        bool b = true;
        for (int i = 0; i < opponent_units.Count; ++i)
        {
            if (opponent_units[i].animController.currentAnimation.stateName != AnimationController.AnimState.ANIM_DEFEAT) b = false;
        }
        return b;
    }

	/// <summary>
	/// True while the game menu, the end of level, strategy mode or help is showing.
	/// </summary>
	public bool menuOpen () {
		if (bGameMenu || bEndLevel || bStrategyMode || helpSystem.active()) {
			return true;
		} else {
			return false;
		}
	}
	
	public BattlefieldActions getBattlefield()
	{
		return battlefield;
	}

    /// <summary>
    /// Overwrites the lane's frozen time rather than adding to it; Portal copies this value to its
    /// end lane.
    /// </summary>
    public void freezeTime(int lane, float time)
    {
        frozenTime[lane] = time;
    }
	
	public SelectType getSelectMode()
	{
		return selectMode;
	}
	
	public Card getSelectedCard()
	{
		return selectedCard;
	}
}
