using System.Collections.Generic;

/// <summary>
/// The campaign's quests. A quest is started by a level (ButtonLevel.levelCompleted), completes
/// when all its requirements hold, and completing it opens its hidden level. The status of each
/// quest lives in the profile: 0 not started, 1 active, 2 completed.
/// The quest window lists the started quests on the left; the selected one shows its description
/// in the campaign's quests window and its requirements below it.
/// </summary>
public class QuestSystem
{
	/// <summary>
	/// The order is the order of the quest digits in the save.
	/// </summary>
	public enum Quests
	{
		QUEST_MEMORY_CRYSTAL,
		QUEST_MIGHT_CHALLENGE,
		QUEST_MYSTICAL_ABACUS,
		QUEST_SCEPTER,
		QUEST_MARTIAL_CHALLENGE,
		QUEST_STORM,
		QUEST_ALCHEMY,
		QUEST_MAGIC_CHALLENGE,
		QUEST_SKY_FORTRESS
	}

	private const int QUEST_COUNT = 9;

	private const int STATUS_INACTIVE = 0;
	private const int STATUS_ACTIVE = 1;
	private const int STATUS_COMPLETED = 2;

	/// <summary>
	/// The level each quest opens, indexed by Quests.
	/// </summary>
	private static readonly Player.CampaignLevels[] questLevels = new Player.CampaignLevels[]
	{
		Player.CampaignLevels.W_KNOWLEDGE_CAVE,
		Player.CampaignLevels.W_CLAN_CHALLENGE,
		Player.CampaignLevels.K_ABACUS_CAVE,
		Player.CampaignLevels.K_SCEPTER_CAVE,
		Player.CampaignLevels.K_CLAN_CHALLENGE,
		Player.CampaignLevels.M_CLOAK_CAVE,
		Player.CampaignLevels.M_ALCHEMY_CAVE,
		Player.CampaignLevels.M_CLAN_CHALLENGE,
		Player.CampaignLevels.FINAL_SECRET
	};

	// Layout of the quest list (on the bamboo) and of the requirement lines, in 800x450 units.
	private const float LIST_X = 215f;
	private const float LIST_TOP_Y = 340f;
	private const float LIST_ROW_HEIGHT = 40f;
	private const float LIST_HALF_WIDTH = 110f;
	private const float REQUIREMENTS_X = 500f;
	private const float REQUIREMENTS_TOP_Y = 100f;
	private const float REQUIREMENTS_ROW_HEIGHT = 20f;

	private QuestTextContainer[] texts;
	private List<Requirement>[] requirements;
	private int selectedQuest;
	private int shownQuest;

	public QuestSystem()
	{
		Global.questsText.initData();
		this.texts = new QuestTextContainer[QUEST_COUNT];
		this.requirements = new List<Requirement>[QUEST_COUNT];
		for (int i = 0; i < QUEST_COUNT; i++)
		{
			this.texts[i] = Global.questsText.getQuest((Quests)i);
			if (this.texts[i] != null)
			{
				this.requirements[i] = this.texts[i].getRequirements();
			}
			else
			{
				Utilities.LogError("Quest text not found: " + ((Quests)i).ToString());
				this.requirements[i] = new List<Requirement>();
			}
		}
		this.selectedQuest = -1;
		this.shownQuest = -1;
	}

	private int getStatus(int quest)
	{
		return Global.player.getQuestStatus((Quests)quest);
	}

	/// <summary>
	/// True once any quest has been started; the quest button shows only then.
	/// </summary>
	public bool available()
	{
		for (int i = 0; i < QUEST_COUNT; i++)
		{
			if (this.getStatus(i) >= STATUS_ACTIVE)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True for an active or completed quest.
	/// </summary>
	public bool questUnlocked(Quests ID)
	{
		return this.getStatus((int)ID) >= STATUS_ACTIVE;
	}

	public bool questCompleted(Quests ID)
	{
		return this.getStatus((int)ID) >= STATUS_COMPLETED;
	}

	/// <summary>
	/// Starts a quest that has not been started and selects it in the quest window.
	/// </summary>
	public void activateQuest(Quests ID)
	{
		if (this.getStatus((int)ID) == STATUS_INACTIVE)
		{
			Global.player.setQuestStatus(ID, STATUS_ACTIVE);
			this.selectedQuest = (int)ID;
		}
	}

	/// <summary>
	/// Marks the quest completed and opens its level. The battle flag that met the requirement
	/// is used up. The sky fortress opens the hidden level with its own story event.
	/// </summary>
	public void completeQuest(Quests ID)
	{
		if (this.getStatus((int)ID) >= STATUS_COMPLETED)
		{
			return;
		}
		Global.player.setQuestStatus(ID, STATUS_COMPLETED);
		switch (ID)
		{
		case Quests.QUEST_MYSTICAL_ABACUS:
			Global.reqAbacus = false;
			break;
		case Quests.QUEST_SCEPTER:
			Global.reqScepter = false;
			break;
		case Quests.QUEST_ALCHEMY:
			Global.reqAlchemy = false;
			break;
		case Quests.QUEST_STORM:
			Global.reqCloak = false;
			break;
		case Quests.QUEST_SKY_FORTRESS:
			Global.bFoundSkyIsland = false;
			Global.bFoundBottle = false;
			break;
		}
		Player.CampaignLevels level = QuestSystem.questLevels[(int)ID];
		if (ID == Quests.QUEST_SKY_FORTRESS)
		{
			Global.window_campaign.unlockHiddenLevel();
		}
		else if (Global.player.getCampaignLevel(level) == (int)ButtonLevel.LevelState.HIDDEN)
		{
			Global.window_campaign.unlockChapter(level);
		}
		Global.player.updateProfileData();
	}

	/// <summary>
	/// Completes every active quest whose requirements all hold. Called when the campaign opens.
	/// </summary>
	public void updateStatus()
	{
		for (int i = 0; i < QUEST_COUNT; i++)
		{
			if (this.getStatus(i) == STATUS_ACTIVE && this.requirementsMet(i))
			{
				Global.window_campaign.completeQuest((Quests)i);
			}
		}
	}

	private bool requirementsMet(int quest)
	{
		if (this.requirements[quest].Count == 0)
		{
			return false;
		}
		for (int j = 0; j < this.requirements[quest].Count; j++)
		{
			if (!this.requirements[quest][j].isMet())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The started quests, in Quests order, as they are listed in the window.
	/// </summary>
	private List<int> getListedQuests()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < QUEST_COUNT; i++)
		{
			if (this.getStatus(i) >= STATUS_ACTIVE)
			{
				list.Add(i);
			}
		}
		return list;
	}

	/// <summary>
	/// A tap on a quest's name in the list selects it.
	/// </summary>
	public void processInput()
	{
		if (!(Global.singleTap || Global.doubleTap))
		{
			return;
		}
		List<int> listed = this.getListedQuests();
		for (int i = 0; i < listed.Count; i++)
		{
			float rowY = (LIST_TOP_Y - LIST_ROW_HEIGHT * (float)i) * Global.INTERFACE_SCALE_RATIO;
			if (Global.cursorX > (LIST_X - LIST_HALF_WIDTH) * Global.INTERFACE_SCALE_RATIO && Global.cursorX < (LIST_X + LIST_HALF_WIDTH) * Global.INTERFACE_SCALE_RATIO && Global.cursorY > rowY - LIST_ROW_HEIGHT * 0.5f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < rowY + LIST_ROW_HEIGHT * 0.5f * Global.INTERFACE_SCALE_RATIO)
			{
				this.selectedQuest = listed[i];
				return;
			}
		}
	}

	private string getQuestName(int quest)
	{
		return (this.texts[quest] != null) ? this.texts[quest].getQuestName() : ((Quests)quest).ToString();
	}

	/// <summary>
	/// Draws the list of started quests and the requirements of the selected one; the selected
	/// quest's description goes to the campaign's quests window. Completed quests and met
	/// requirements are drawn in green, the selected quest in gold.
	/// </summary>
	public void render()
	{
		List<int> listed = this.getListedQuests();
		if (listed.Count == 0)
		{
			return;
		}
		if (!listed.Contains(this.selectedQuest))
		{
			this.selectedQuest = listed[0];
		}
		if (this.shownQuest != this.selectedQuest)
		{
			List<string> description = (this.texts[this.selectedQuest] != null) ? this.texts[this.selectedQuest].getDescription() : new List<string>();
			Global.window_campaign.setQuestDescription(new TextContainer(this.getQuestName(this.selectedQuest), description));
			this.shownQuest = this.selectedQuest;
		}
		TextController.instance.setFont(TextController.FontType.MEDIUM_FONT);
		TextController.instance.centerAlignment();
		for (int i = 0; i < listed.Count; i++)
		{
			if (listed[i] == this.selectedQuest)
			{
				TextController.instance.enableCustomColor(1f, 0.85f, 0.3f, 1f);
			}
			else if (this.getStatus(listed[i]) >= STATUS_COMPLETED)
			{
				TextController.instance.enableCustomColor(0.5f, 1f, 0.5f, 1f);
			}
			else
			{
				TextController.instance.enableCustomColor(1f, 1f, 1f, 1f);
			}
			TextController.instance.print(LIST_X * Global.INTERFACE_SCALE_RATIO, (LIST_TOP_Y - LIST_ROW_HEIGHT * (float)i) * Global.INTERFACE_SCALE_RATIO, this.getQuestName(listed[i]));
		}
		bool completed = this.getStatus(this.selectedQuest) >= STATUS_COMPLETED;
		List<Requirement> reqs = this.requirements[this.selectedQuest];
		for (int j = 0; j < reqs.Count; j++)
		{
			if (completed || reqs[j].isMet())
			{
				TextController.instance.enableCustomColor(0.5f, 1f, 0.5f, 1f);
			}
			else
			{
				TextController.instance.enableCustomColor(1f, 1f, 1f, 1f);
			}
			TextController.instance.print(REQUIREMENTS_X * Global.INTERFACE_SCALE_RATIO, (REQUIREMENTS_TOP_Y - REQUIREMENTS_ROW_HEIGHT * (float)j) * Global.INTERFACE_SCALE_RATIO, reqs[j].getReqString());
		}
		TextController.instance.resetProperties();
	}
}
