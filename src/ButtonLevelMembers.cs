using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level button's state, medals, map links and the getters the battle reads from the level
/// script built in initLevelScripts.
/// </summary>
public partial class ButtonLevel
{
	/// <summary>
	/// Progress of a level as stored in the profile (0 to 5). The order matters: render and the
	/// campaign window compare states with &gt;= and &lt;. Each medal tier is one step, because
	/// the medals are earned in this order: first try, survivor (a win), defender, strategist.
	/// </summary>
	public enum LevelState
	{
		HIDDEN,
		UNLOCKED,
		PLAYED,
		BRONZE,
		SILVER,
		GOLD
	}

	/// <summary>
	/// NO_AI plays only the scripted events, PEACEFUL also plays cards, AI_TYPE1 adds the building
	/// manager, and from BALANCED up the AI builds and upgrades on its own.
	/// </summary>
	public enum AIType
	{
		NO_AI,
		PEACEFUL,
		AI_TYPE1,
		BALANCED,
		AI_TYPE2
	}

	public enum EnvironmentType
	{
		ENVIRONMENT_PLAINS01,
		ENVIRONMENT_WINTER01,
		ENVIRONMENT_JUNGLE01,
		ENVIRONMENT_SKY
	}

	/// <summary>
	/// Links a following level and the path drawn to it. levelCompleted unlocks every linked level.
	/// </summary>
	public void addLevelOut(ButtonLevel _level, CampaignPath _path)
	{
		this.outLevels.Add(_level);
		this.outPaths.Add(_path);
	}

	/// <summary>
	/// Opens a hidden level. A level that is already open keeps its progress. Quest levels open
	/// only through their quest (QuestSystem), so a path reaching them does nothing. With
	/// bSetCurrent the level becomes the current chapter, selected on the map and saved as the
	/// player's, unless it is demo-locked in a game that is not unlocked.
	/// </summary>
	public void unlock(bool bSetCurrent)
	{
		if (this.bQuestUnlock)
		{
			return;
		}
		if (Global.player.getCampaignLevel(this.level) == (int)ButtonLevel.LevelState.HIDDEN)
		{
			Global.player.setCampaignLevel(this.level, (int)ButtonLevel.LevelState.UNLOCKED);
		}
		this.update();
		if (bSetCurrent && (!this.isDemoLocked() || Global.levelUnlockValidated))
		{
			Global.player.setCurrentChapter(this.level);
			Global.window_campaign.setCurrentChapter(this.level);
		}
	}

	/// <summary>
	/// Makes this level the selected chapter and slides its summary in.
	/// </summary>
	private void selectChapter()
	{
		Global.currentChapter = this;
		Global.player.setCurrentChapter(this.level);
		Global.window_campaign.chapterSelect();
	}

	public bool isDemoLocked()
	{
		return this.bFeatureLock;
	}

	/// <summary>
	/// Raises the stored progress to the given medal tier; a level never loses a tier it has.
	/// </summary>
	private void awardMedal(ButtonLevel.LevelState medal)
	{
		if (Global.player.getCampaignLevel(this.level) < (int)medal)
		{
			Global.player.setCampaignLevel(this.level, (int)medal);
		}
		this.update();
	}

	public void awardFirstTry()
	{
		this.awardMedal(ButtonLevel.LevelState.PLAYED);
	}

	public void awardSurvivor()
	{
		this.awardMedal(ButtonLevel.LevelState.BRONZE);
	}

	public void awardDefender()
	{
		this.awardMedal(ButtonLevel.LevelState.SILVER);
	}

	public void awardStrategist()
	{
		this.awardMedal(ButtonLevel.LevelState.GOLD);
	}

	/// <summary>
	/// Reports the achievements for finishing the campaign routes: the tutorial (LAST_STAND), the
	/// warrior, magic and knowledge routes, and the castle siege.
	/// </summary>
	public void awardMiscAchievements()
	{
		switch (this.level)
		{
		case Player.CampaignLevels.LAST_STAND:
			SocialProfile.S_Instance().EarnedAchievementProgress(SocialProfile.AchievementID_e.A_LST_ACHIEVEMENT_1, 100f);
			break;
		case Player.CampaignLevels.WARRIOR7:
			SocialProfile.S_Instance().EarnedAchievementProgress(SocialProfile.AchievementID_e.A_LST_ACHIEVEMENT_2, 100f);
			break;
		case Player.CampaignLevels.MAGIC10:
			SocialProfile.S_Instance().EarnedAchievementProgress(SocialProfile.AchievementID_e.A_LST_ACHIEVEMENT_3, 100f);
			break;
		case Player.CampaignLevels.KNOWLEDGE10:
			SocialProfile.S_Instance().EarnedAchievementProgress(SocialProfile.AchievementID_e.A_LST_ACHIEVEMENT_4, 100f);
			break;
		case Player.CampaignLevels.CASTLE_SIEGE:
			SocialProfile.S_Instance().EarnedAchievementProgress(SocialProfile.AchievementID_e.A_LST_ACHIEVEMENT_5, 100f);
			break;
		}
	}

	public bool getFirstTry()
	{
		return this.state >= ButtonLevel.LevelState.PLAYED;
	}

	public bool getSurvivor()
	{
		return this.state >= ButtonLevel.LevelState.BRONZE;
	}

	public bool getDefender()
	{
		return this.state >= ButtonLevel.LevelState.SILVER;
	}

	public bool getStrategist()
	{
		return this.state >= ButtonLevel.LevelState.GOLD;
	}

	public ButtonLevel.LevelState getState()
	{
		return this.state;
	}

	public Player.CampaignLevels getLevel()
	{
		return this.level;
	}

	public Vector2 getPos()
	{
		return new Vector2(this.posX, this.posY);
	}

	/// <summary>
	/// Camera translation that shows this level in the half of the screen away from the summary
	/// panel: side 1 puts the panel on the right, so the level sits a quarter screen left of
	/// centre, and side -1 the other way. The camera draws map point p at screen x
	/// SCREEN_HALF_WIDTH + zoom * (p + translate).
	/// </summary>
	public Vector2 getCameraLocation(int side)
	{
		float zoom = Global.window_campaign.getCameraZoom();
		return new Vector2(-this.touchArea.x - (float)side * Global.SCREEN_WIDTH * 0.25f / zoom, -this.touchArea.y);
	}

	/// <summary>
	/// True while the full-screen briefing replaces the map.
	/// </summary>
	public bool getBriefing()
	{
		return this.bBriefing;
	}

	public string getChapterName()
	{
		if (this.briefing != null)
		{
			return this.briefing.getChapterName();
		}
		return this.level.ToString();
	}

	public TutorialSystem getTutorialSystem()
	{
		return this.tutorialController;
	}

	public ButtonLevel.EnvironmentType getEnvironment()
	{
		return this.environment;
	}

	public int getEnvironmentRandomSeed()
	{
		return this.envRandSeed;
	}

	public WindowGame.GameMode getGameType()
	{
		return this.gameType;
	}

	public List<Card> getStartingCards()
	{
		return this.startingCards;
	}

	public List<LevelBuilding> getStartingBuildings()
	{
		return this.startingBuildings;
	}

	public List<Vector2> getStartingTraps()
	{
		return this.startingTraps;
	}

	public List<Vector2> getStartingTowers()
	{
		return this.startingTowers;
	}

	public List<Vector2> getEnemyStartingTraps()
	{
		return this.enemyStartingTraps;
	}

	public List<Vector2> getEnemyStartingTowers()
	{
		return this.enemyStartingTowers;
	}

	public ButtonLevel.AIType getAIType()
	{
		return this.AI_type;
	}

	public float getAIDifficulty()
	{
		return this.AIDifficulty;
	}

	public float getAIExtraDelay()
	{
		return this.AIExtraDelay;
	}

	public int getAISKillPoints()
	{
		return this.AISkillPoints;
	}

	public List<LevelEvent> getAIEvents()
	{
		return this.levelEvents;
	}

	public AIReinforcements getAIReinforcements()
	{
		return this.aiReinforcements;
	}

	public bool getAIPredefinedStrategy()
	{
		return this.bPredefinedAIStrategy;
	}

	public int[] getAIAbilities()
	{
		return this.AIAbilities;
	}

	public int[] getAIBuildings()
	{
		return this.AIBuildings;
	}

	public float[] getCardOddsArray()
	{
		return this.cardOddsArray;
	}
}
