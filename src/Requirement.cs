using System;

/// <summary>
/// One condition of a quest, read from the quests file as "RequirementType [suffix]". The battle
/// sets the Global.req* flags while the matching quest is active; the campaign checks the rest
/// against the player's progress.
/// </summary>
public class Requirement
{
	/// <summary>
	/// LEVEL_WON and LEVEL_GOLD take a CampaignLevels name as suffix, EXPERIENCE_LEVEL a number.
	/// </summary>
	public enum RequirementType
	{
		LEVEL_WON,
		LEVEL_GOLD,
		EXPERIENCE_LEVEL,
		ABACUS,
		SCEPTER,
		ALCHEMY,
		CLOAK,
		SKY_ISLAND
	}

	private int ID;
	private RequirementType type;
	private string suffix;
	private string reqString;

	public Requirement(int _ID, RequirementType _type, string _suffix)
	{
		this.ID = _ID;
		this.type = _type;
		this.suffix = _suffix;
		this.reqString = string.Empty;
	}

	public Requirement(Requirement other)
	{
		this.ID = other.ID;
		this.type = other.type;
		this.suffix = other.suffix;
		this.reqString = other.reqString;
	}

	/// <summary>
	/// Builds the line shown in the quest window: the title of the campaign text entry
	/// "Requirement_TYPE", followed by the level's name or the number of the suffix.
	/// </summary>
	public void setReqString()
	{
		ChapterTextContainer text = Global.campaignText.getEvent("Requirement_" + this.type.ToString());
		this.reqString = (text != null) ? text.getChapterName() : this.type.ToString();
		if (this.type == RequirementType.LEVEL_WON || this.type == RequirementType.LEVEL_GOLD)
		{
			ChapterTextContainer chapter = Global.campaignText.getChapter(this.getLevel());
			this.reqString += " " + ((chapter != null) ? chapter.getChapterName() : this.suffix);
		}
		else if (this.suffix != string.Empty)
		{
			this.reqString += " " + this.suffix;
		}
	}

	private Player.CampaignLevels getLevel()
	{
		return (Player.CampaignLevels)Enum.Parse(typeof(Player.CampaignLevels), this.suffix);
	}

	/// <summary>
	/// True when the condition holds now.
	/// </summary>
	public bool isMet()
	{
		switch (this.type)
		{
		case RequirementType.LEVEL_WON:
			return Global.player.getCampaignLevel(this.getLevel()) >= (int)ButtonLevel.LevelState.BRONZE;
		case RequirementType.LEVEL_GOLD:
			return Global.player.getCampaignLevel(this.getLevel()) >= (int)ButtonLevel.LevelState.GOLD;
		case RequirementType.EXPERIENCE_LEVEL:
			return Global.player.getExperienceLevel() >= int.Parse(this.suffix);
		case RequirementType.ABACUS:
			return Global.reqAbacus;
		case RequirementType.SCEPTER:
			return Global.reqScepter;
		case RequirementType.ALCHEMY:
			return Global.reqAlchemy;
		case RequirementType.CLOAK:
			return Global.reqCloak;
		case RequirementType.SKY_ISLAND:
			return Global.bFoundSkyIsland;
		}
		return false;
	}

	public string getReqString()
	{
		return this.reqString;
	}
}
