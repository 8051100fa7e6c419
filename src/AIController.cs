/*
 * Runs the computer opponent for one chapter: it holds the opponent's gold, mana and research, its
 * ten card slots and a per-lane list of tracked units, and it spends them through card solvers, a
 * building controller and scripted level events. The constructor reads every setting from
 * Global.currentChapter, so that chapter must be set before construction. process() is the
 * per-frame entry point and calls, in fixed order, unit bookkeeping, one-lane sorting and
 * proximity scoring, card use, resource grants, building, events, unit specials and the
 * action-delay countdown. Solvers and the building controller receive this instance and act
 * through its public getters and modifiers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIController
{
	/// <summary>
	/// Solvers and the building controller are built here with a reference to this instance, so the
	/// fields they read (resources, cards, unitData) are filled in before they are created.
	/// </summary>
	public AIController(int _level, int _difficulty, List<Unit> _units, List<Unit> _playerUnits)
	{
		ButtonLevel currentChapter = Global.currentChapter;
		this.AIDifficulty = currentChapter.getAIDifficulty();
		this.AIExtraDelay = currentChapter.getAIExtraDelay();
		this.cardOddsArray = currentChapter.getCardOddsArray();
		this.gameType = currentChapter.getGameType();
		this.level = _level;
		this.difficulty = _difficulty;
		this.units = _units;
		this.playerUnits = _playerUnits;
		// Whatever the difficulty, EFFICIENCY_THRESHOLD is set here; useCard only plays a solver
		// whose rating is strictly above it.
		if (this.difficulty == Global.NORMAL_DIFFICULTY)
		{
			this.EFFICIENCY_THRESHOLD = 70f;
		}
		else
		{
			this.EFFICIENCY_THRESHOLD = 70f;
		}
		this.AIType = currentChapter.getAIType();
		this.levelEvents = currentChapter.getAIEvents();
		// The first event is primed here and the rest are advanced by processEvents; a chapter
		// with no events leaves currentEvent null, so processEvents skips straight to the spawn
		// queue.
		if (this.levelEvents.Count > 0)
		{
			this.eventNo = 0;
			this.currentEvent = this.levelEvents[0];
			if (this.currentEvent.requiredSlide > -1)
			{
				this.bWaitingForSlide = true;
			}
			else
			{
				this.bWaitingForSlide = false;
			}
			this.eventTimer = this.currentEvent.time;
		}
		else
		{
			this.currentEvent = null;
		}
		// In BATTLE mode remainingEnemies starts as the total number of cards across all wave
		// events, and skirmishDelay gives five seconds before bEndSkirmish is set once that count
		// reaches zero.
		if (Global.currentChapter.getGameType() == WindowGame.GameMode.BATTLE)
		{
			this.remainingEnemies = 0;
			for (int i = 0; i < this.levelEvents.Count; i++)
			{
				if (this.levelEvents[i].type == 0)
				{
					WaveEvent waveEvent = (WaveEvent)this.levelEvents[i];
					this.remainingEnemies += waveEvent.cards.Length;
				}
			}
			this.bEndSkirmish = false;
			this.skirmishDelay = 5f;
		}
		this.reinforcementSystem = currentChapter.getAIReinforcements();
		// The timer is only primed when both reinforcement flags are on, which matches the check
		// process() makes before calling processExtraResources.
		if (this.reinforcementSystem.bEnabled && this.reinforcementSystem.bResources)
		{
			this.extraResourcesTime = this.reinforcementSystem.resourceTime;
		}
		this.eventCardQueue = new List<EventCard>();
		this.eventCardTimer = 0f;
		// abilities comes from the strategy data, and setStartingResources reads ability 30 from
		// it, so this order must stay.
		this.strategyData = new AIStrategies(currentChapter.getAISKillPoints());
		this.abilities = this.strategyData.getAbilities();
		this.setStartingResources();
		this.unit_discount = 0f;
		this.mil_discount = 0f;
		this.cards = new Card[10];
		this.unlockedCards = 4;
		// Siege starts with all ten slots unlocked and 5000 more of each resource, added on top of
		// the starting values; for example 700 becomes 5700.
		if (this.gameType == WindowGame.GameMode.SIEGE)
		{
			this.unlockedCards = 10;
			this.gold += 5000;
			this.mana += 5000;
			this.research += 5000;
		}
		// Slots below unlockedCards start EMPTY and the rest LOCKED; modifyUnlockedCards later
		// keeps this split in step with the unlocked count.
		for (int j = 0; j < this.unlockedCards; j++)
		{
			this.cards[j] = new EmptyCard(j, this.AIFaction);
		}
		for (int k = this.unlockedCards; k < 10; k++)
		{
			this.cards[k] = new LockedCard(k, this.AIFaction);
		}
		this.cardCount = 0;
		this.buildingManager = new AIBuildingController(this);
		this.unitData = new List<AIUnitData>[5];
		for (int l = 0; l < 5; l++)
		{
			this.unitData[l] = new List<AIUnitData>();
		}
		// Solver i checks entry i + 3 of this array in useCard, so 33 solver slots need 36
		// entries; for example the infantry solver at index 0 reads entry 3.
		this.availableCards = new int[36];
		for (int m = 0; m < 36; m++)
		{
			this.availableCards[m] = 0;
		}
		this.currentSortIndex = 0;
		// The solver array has gaps (for example 9, 10, 18, 19, 24 and 26 to 32 stay null), and
		// both useCard and drawDebug skip null entries.
		this.solvers = new AICardSolver[33];
		this.solvers[0] = new AICardSolver_Infantry(this, WindowGame.Cards.W_INFANTRY);
		this.solvers[1] = new AICardSolver_Archer(this, WindowGame.Cards.W_ARCHER);
		this.solvers[2] = new AICardSolver_Cavalry(this, WindowGame.Cards.W_CAVALRY);
		this.solvers[3] = new AICardSolver_Trap(this, WindowGame.Cards.W_TRAP);
		this.solvers[4] = new AICardSolver_Trap(this, WindowGame.Cards.W_TRAP2);
		this.solvers[5] = new AICardSolver_Tower(this, WindowGame.Cards.W_TOWER);
		this.solvers[6] = new AICardSolver_Tower(this, WindowGame.Cards.W_TOWER2);
		this.solvers[7] = new AICardSolver_Artillery(this, WindowGame.Cards.W_ARTILLERY);
		this.solvers[8] = new AICardSolver_Artillery(this, WindowGame.Cards.W_ARTILLERY2);
		this.solvers[11] = new AICardSolver_Training1(this, WindowGame.Cards.K_TRAINING_INFANTRY);
		this.solvers[12] = new AICardSolver_Training2(this, WindowGame.Cards.K_TRAINING_ARCHER);
		this.solvers[13] = new AICardSolver_Training3(this, WindowGame.Cards.K_TRAINING_CAVALRY);
		this.solvers[14] = new AICardSolver_Conversion(this, WindowGame.Cards.K_CONVERSION);
		this.solvers[15] = new AICardSolver_Attack(this, WindowGame.Cards.K_ATTACK);
		this.solvers[16] = new AICardSolver_Defense(this, WindowGame.Cards.K_DEFENSE);
		this.solvers[17] = new AICardSolver_Speed(this, WindowGame.Cards.K_SPEED);
		this.solvers[20] = new AICardSolver_Absorption(this, WindowGame.Cards.M_ABSORPTION);
		this.solvers[21] = new AICardSolver_Absorption(this, WindowGame.Cards.M_ABSORPTION2);
		this.solvers[22] = new AICardSolver_Spirit(this, WindowGame.Cards.M_SPIRIT);
		this.solvers[23] = new AICardSolver_Lightning(this, WindowGame.Cards.M_LIGHTNING);
		this.solvers[25] = new AICardSolver_Regeneration(this, WindowGame.Cards.M_HEAL);
		// Starts with one second before the first card can be used, since useCard only runs once
		// this reaches exactly zero.
		this.actionDelay = 1f;
		if (Global.player.getFaction() == Player.Factions.SAMURAI_DOGS)
		{
			this.AIFaction = Player.Factions.NINJA_CATS;
		}
		else
		{
			this.AIFaction = Player.Factions.SAMURAI_DOGS;
		}
	}

	private void setStartingResources()
	{
		// Each resource starts at 700, gets 100 more with ability 30 and 200 more on the final
		// secret level; with both, each starts at 1000.
		this.gold = 700;
		this.research = 700;
		this.mana = 700;
		if (this.getAIAbility(30) == 1)
		{
			this.gold += 100;
			this.research += 100;
			this.mana += 100;
		}
		if (Global.currentChapter.getLevel() == Player.CampaignLevels.FINAL_SECRET)
		{
			this.gold += 200;
			this.research += 200;
			this.mana += 200;
		}
	}

	public int getRemainingEnemies()
	{
		return this.remainingEnemies;
	}

	public void increaseRemainingEnemies()
	{
		this.remainingEnemies++;
	}

	public void decreaseRemainingEnemies()
	{
		this.remainingEnemies--;
	}

	public bool getAIAbility(Player.SkillTypes skill)
	{
		// Unlike the int overload, this indexes the array directly with no range check.
		return this.abilities[(int)skill] == 1;
	}

	public int getAIAbility(int i)
	{
		// Indices outside 0 to 40 read as 0, meaning the ability is not held.
		if (i >= 0 && i < 41)
		{
			return this.abilities[i];
		}
		return 0;
	}

	/// <summary>
	/// Counts owned abilities in fixed index ranges: MIGHT 0 to 10, MAGIC 11 to 23, MARTIAL 24 to
	/// 35; any other branch returns 0.
	/// </summary>
	public int getAIAbilitiesNo(Card.SkillBranch branch)
	{
		int count = 0;
		switch (branch)
		{
		case Card.SkillBranch.MIGHT:
			for (int i = 0; i <= 10; i++)
			{
				if (this.abilities[i] == 1)
				{
					count++;
				}
			}
			break;
		case Card.SkillBranch.MAGIC:
			for (int j = 11; j <= 23; j++)
			{
				if (this.abilities[j] == 1)
				{
					count++;
				}
			}
			break;
		case Card.SkillBranch.MARTIAL:
			for (int k = 24; k <= 35; k++)
			{
				if (this.abilities[k] == 1)
				{
					count++;
				}
			}
			break;
		}
		return count;
	}

	public int getEmptyCardSlot()
	{
		// Returns the lowest unlocked EMPTY slot, or -1 when every unlocked slot holds a card.
		for (int i = 0; i < this.unlockedCards; i++)
		{
			if (this.cards[i].getType() == WindowGame.Cards.EMPTY)
			{
				return i;
			}
		}
		return -1;
	}

	public void discardCard()
	{
		this.buildingManager.discardCard();
	}

	public int getAILevel()
	{
		return this.level;
	}

	public List<AIUnitData>[] getUnitData()
	{
		return this.unitData;
	}

	public float getUnitDiscount()
	{
		return this.unit_discount;
	}

	public float getMagicDiscount()
	{
		return this.magic_discount;
	}

	public float getMilDiscount()
	{
		return this.mil_discount;
	}

	public int getUnlockedCards()
	{
		return this.unlockedCards;
	}

	public int getAvailableCards(int pos)
	{
		return this.availableCards[pos];
	}

	public void modifyAvailableCards(int pos, int val)
	{
		this.availableCards[pos] += val;
	}

	public int getGold()
	{
		return this.gold;
	}

	public void addGold(int val)
	{
		this.gold += val;
	}

	public void decreaseGold(int val)
	{
		this.gold -= val;
	}

	public int getMana()
	{
		return this.mana;
	}

	public void addMana(int val)
	{
		this.mana += val;
	}

	public void decreaseMana(int val)
	{
		this.mana -= val;
	}

	public int getResearch()
	{
		return this.research;
	}

	public void addResearch(int val)
	{
		this.research += val;
	}

	public void decreaseResearch(int val)
	{
		this.research -= val;
	}

	public double getActionDelay()
	{
		return (double)this.actionDelay;
	}

	public void setActionDelay(float delay)
	{
		// AIExtraDelay from the chapter is added to every delay that is set, so slower chapters
		// lengthen every wait between card plays.
		this.actionDelay = delay + this.AIExtraDelay;
	}

	public void SetAIBuilding(Building b)
	{
		this.buildingManager.SetAIBuilding(b);
	}

	public void destroyAIBuilding(int slot)
	{
		this.buildingManager.destroyAIBuilding(slot);
	}

	public int getDifficulty()
	{
		return this.difficulty;
	}

	public Player.Factions getFaction()
	{
		return this.AIFaction;
	}

	public ButtonLevel.AIType getAIType()
	{
		return this.AIType;
	}

	public void registerUnit(Unit u)
	{
		AIUnitData item = new AIUnitData(u);
		// Within a lane, player units go to the front and opponent units to the back; sortLanes
		// later reorders each lane one at a time.
		if (u.getPlayer() == WindowGame.Players.PLAYER)
		{
			this.unitData[u.getLane()].Insert(0, item);
		}
		else
		{
			this.unitData[u.getLane()].Add(item);
		}
	}

	public WindowGame.GameMode getGameType()
	{
		return this.gameType;
	}

	public AIStrategies getStrategyData()
	{
		return this.strategyData;
	}

	public void modifyUnitDiscount(float val)
	{
		// Discounts are kept between 0 and 0.25; for example 0.2 plus 0.1 is stored as 0.25.
		this.unit_discount = Utilities.constrain(this.unit_discount + val, 0f, 0.25f);
	}

	public void modifyMagicDiscount(float val)
	{
		this.magic_discount = Utilities.constrain(this.magic_discount + val, 0f, 0.25f);
	}

	public void modifyMilDiscount(float val)
	{
		this.mil_discount = Utilities.constrain(this.mil_discount + val, 0f, 0.25f);
	}

	public void modifyUnlockedCards(int val)
	{
		// The count is kept between 4 and 10. Newly unlocked LOCKED slots become EMPTY, and slots
		// past the new count become LOCKED, taking one off cardCount for each card that was still
		// held there. Going from 6 to a request of -3 gives 4, so slots 4 and 5 are locked.
		this.unlockedCards = Utilities.constrain(this.unlockedCards + val, 4, 10);
		for (int i = 0; i < this.unlockedCards; i++)
		{
			if (this.cards[i].getType() == WindowGame.Cards.LOCKED)
			{
				this.cards[i] = new EmptyCard(i, this.AIFaction);
			}
		}
		for (int j = this.unlockedCards; j < 10; j++)
		{
			if (this.cards[j].getType() != WindowGame.Cards.LOCKED)
			{
				if (this.cards[j].getType() != WindowGame.Cards.EMPTY)
				{
					this.cardCount--;
				}
				this.cards[j] = new LockedCard(j, this.AIFaction);
			}
		}
	}

	/// <summary>
	/// Dead units are dropped, and units whose lane changed are moved to the list of their new lane
	/// and their flag is cleared. j only advances when nothing was removed at j, so the entry that
	/// shifts into place is not skipped.
	/// </summary>
	private void updateUnits()
	{
		for (int i = 0; i < 5; i++)
		{
			int j = 0;
			while (j < this.unitData[i].Count)
			{
				AIUnitData data = this.unitData[i][j];
				if (!data.alive())
				{
					this.unitData[i].RemoveAt(j);
				}
				else if (data.getRef().needsAILaneUpdate)
				{
					data.getRef().needsAILaneUpdate = false;
					this.unitData[data.getLane()].Add(data);
					this.unitData[i].RemoveAt(j);
				}
				else
				{
					j++;
				}
			}
		}
	}

	private void sortLanes()
	{
		// Only one lane is sorted per frame, in round-robin order, so every lane is re-sorted once
		// every five frames.
		this.unitData[this.currentSortIndex].Sort();
		this.currentSortIndex = (this.currentSortIndex + 1) % 5;
	}

	/// <summary>
	/// Works on the lane at currentSortIndex, which sortLanes has already moved on to the next
	/// lane. Every score is reset to zero first, then pairs closer in x than PROXIMITY_THRESHOLD
	/// (75) change both scores.
	/// </summary>
	private void calculateProximities()
	{
		for (int i = 0; i < this.unitData[this.currentSortIndex].Count; i++)
		{
			this.unitData[this.currentSortIndex][i].setProximity(0);
		}
		for (int j = 0; j < this.unitData[this.currentSortIndex].Count - 1; j++)
		{
			AIUnitData first = this.unitData[this.currentSortIndex][j];
			int i;
			for (i = j + 1; i < this.unitData[this.currentSortIndex].Count; i++)
			{
				AIUnitData second = this.unitData[this.currentSortIndex][i];
				// The inner scan stops at the first unit at least 75 away in x, so it only counts
				// neighbours when the lane is in increasing x order.
				if ((float)(second.getX() - first.getX()) >= this.PROXIMITY_THRESHOLD)
				{
					break;
				}
				// A pair with an ENEMY unit takes one from both scores, and a pair with none adds
				// one to both. For example, a player unit at x 100 and an enemy at x 160 are 60
				// apart, so each loses one. No change is made when the first unit is a spirit.
				if (first.getPlayer() == WindowGame.Players.ENEMY || second.getPlayer() == WindowGame.Players.ENEMY)
				{
					if (first.getType() != WindowGame.Units.SPIRIT)
					{
						first.modifyProximity(-1);
						second.modifyProximity(-1);
					}
				}
				else if (first.getType() != WindowGame.Units.SPIRIT)
				{
					first.modifyProximity(1);
					second.modifyProximity(1);
				}
			}
		}
	}

	private void useCard()
	{
		// Starting from the threshold means no solver is chosen unless its rating beats 70. On a
		// tie the earlier solver is kept, and at most one card is applied per call.
		float bestRating = this.EFFICIENCY_THRESHOLD;
		AICardSolver bestSolver = null;
		AICardSolver.init();
		for (int i = 0; i < this.solvers.Length; i++)
		{
			// A solver is only rated while its card type has a positive count in availableCards.
			if (this.availableCards[i + 3] > 0 && this.solvers[i] != null)
			{
				this.solvers[i].calculateEfficiency();
				if ((float)this.solvers[i].getRating() > bestRating)
				{
					bestRating = (float)this.solvers[i].getRating();
					bestSolver = this.solvers[i];
				}
			}
		}
		if (bestSolver != null)
		{
			bestSolver.applyCard();
		}
	}

	private void updateActionDelay()
	{
		if (this.actionDelay > 0f)
		{
			this.actionDelay -= Time.deltaTime;
		}
		// Clamping to zero matters because process() tests actionDelay == 0 before it calls
		// useCard.
		if (this.actionDelay < 0f)
		{
			this.actionDelay = 0f;
		}
	}

	private void printResources()
	{
		TextController.instance.print(450f * Global.INTERFACE_SCALE_RATIO, 150f * Global.INTERFACE_SCALE_RATIO, string.Concat(new object[]
		{
			"Gold: ",
			this.gold,
			" Mana: ",
			this.mana,
			" Cookies: ",
			this.research
		}));
	}

	private void printAICards()
	{
		for (int i = 0; i < this.cards.Length; i++)
		{
			if (this.cards[i] != null)
			{
				TextController.instance.print(550f * Global.INTERFACE_SCALE_RATIO, 400f * Global.INTERFACE_SCALE_RATIO - (float)(i * 20) * Global.INTERFACE_SCALE_RATIO, this.cards[i].getType().ToString());
			}
		}
		TextController.instance.print(550f * Global.INTERFACE_SCALE_RATIO, 200f * Global.INTERFACE_SCALE_RATIO, "Card count: " + this.cardCount);
	}

	private void drawSortOrder()
	{
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < this.unitData[i].Count; j++)
			{
				Vector2 position = this.unitData[i][j].getPosition();
				TextController.instance.print((int)position.x, (int)position.y - 50, j.ToString());
			}
		}
	}

	private void drawProximities()
	{
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < this.unitData[i].Count; j++)
			{
				AIUnitData data = this.unitData[i][j];
				TextController.instance.print((int)data.getX(), (int)data.getY() - 50, data.getProximity().ToString());
			}
		}
	}

	private void drawPartitions()
	{
		for (int i = 0; i < 5; i++)
		{
			// Partitions form a grid of five lanes by eight columns.
			for (int j = 0; j < 8; j++)
			{
				for (int k = 0; k < Global.window_game.battlefield_partitions[i, j].Count; k++)
				{
					Unit unit = Global.window_game.battlefield_partitions[i, j][k];
					TextController.instance.print((int)unit.getFullPos().x, (int)unit.getFullPos().y - 50, string.Concat(new object[]
					{
						"Part: ",
						i,
						" - ",
						j
					}));
				}
			}
		}
	}

	private void triggerEvent()
	{
		// Type 0 is a wave, whose cards go into the spawn queue. Its spawnInterval replaces
		// currentSpawnInterval, and this also paces any cards still queued from earlier waves.
		if (this.currentEvent.type == 0)
		{
			WaveEvent waveEvent = (WaveEvent)this.currentEvent;
			for (int i = 0; i < waveEvent.cards.Length; i++)
			{
				this.eventCardQueue.Add(waveEvent.cards[i]);
			}
			this.currentSpawnInterval = this.currentEvent.spawnInterval;
		}
		else
		{
			BuildEvent buildEvent = (BuildEvent)this.currentEvent;
			this.buildingManager.eventBuild(buildEvent.lane, buildEvent.buildingType);
		}
	}

	private void processEvents()
	{
		if (this.currentEvent != null)
		{
			// The event fires on the frame after its timer reaches zero, because the countdown
			// branch only clamps it to zero and does not fire.
			if (this.eventTimer <= 0f)
			{
				this.triggerEvent();
				this.eventNo++;
				if (this.eventNo < this.levelEvents.Count)
				{
					this.currentEvent = this.levelEvents[this.eventNo];
					if (this.currentEvent.requiredSlide > -1)
					{
						this.bWaitingForSlide = true;
					}
					else
					{
						this.bWaitingForSlide = false;
					}
					this.eventTimer = this.currentEvent.time;
				}
				else
				{
					this.currentEvent = null;
				}
			}
			else
			{
				if (this.bWaitingForSlide)
				{
					int currentSlideNo = Global.window_game.getTutorialSystem().getCurrentSlideNo();
					// While waiting for a slide, the timer only runs when no tutorial slide is
					// showing (-1) or the slide number is past requiredSlide; with requiredSlide 2
					// it starts counting at slide 3.
					if (currentSlideNo == -1 || currentSlideNo >= this.currentEvent.requiredSlide + 1)
					{
						this.eventTimer -= Time.deltaTime;
					}
				}
				else
				{
					this.eventTimer -= Time.deltaTime;
				}
				if (this.eventTimer < 0f)
				{
					this.eventTimer = 0f;
				}
			}
		}
		if (this.eventCardQueue.Count > 0)
		{
			// One queued card spawns each time the spawn timer expires, so a wave spreads out over
			// time.
			if (this.eventCardTimer <= 0f)
			{
				EventCard eventCard = this.eventCardQueue[0];
				switch (eventCard.card)
				{
				case WindowGame.Cards.W_INFANTRY:
					// Infantry meant for tutLane is sent to a random other lane, trying up to ten
					// times. If every try lands on the same lane it falls back to the next lane,
					// wrapping round, so tutLane 4 gives lane 0.
					if (eventCard.lane != this.tutLane)
					{
						Global.window_game.addEnemy(eventCard.lane, WindowGame.Units.INFANTRY);
					}
					else
					{
						int lane = eventCard.lane;
						for (int tries = 0; lane == eventCard.lane && tries < 10; tries++)
						{
							lane = UnityEngine.Random.Range(0, 5);
						}
						if (lane == eventCard.lane)
						{
							lane = (eventCard.lane + 1) % 5;
						}
						Global.window_game.addEnemy(lane, WindowGame.Units.INFANTRY);
					}
					break;
				case WindowGame.Cards.W_ARCHER:
					// On this level, archers spawn from a new archer card with upgrade 1 turned
					// on, instead of the default spawn.
					if (Global.currentChapter.getLevel() == Player.CampaignLevels.SKIRMISH_PORTALS2)
					{
						Card card = new ArcherCard(0, this.AIFaction);
						card.upgrade[1] = true;
						Global.window_game.addEnemy(eventCard.lane, WindowGame.Units.ARCHER, card);
					}
					else
					{
						Global.window_game.addEnemy(eventCard.lane, WindowGame.Units.ARCHER);
					}
					break;
				case WindowGame.Cards.W_CAVALRY:
					Global.window_game.addEnemy(eventCard.lane, WindowGame.Units.CAVALRY);
					break;
				case WindowGame.Cards.M_SPIRIT:
					Global.window_game.addEnemy(eventCard.lane, WindowGame.Units.SPIRIT);
					break;
				}
				// A card type not handled above is still taken off the queue, without spawning
				// anything.
				this.eventCardQueue.RemoveAt(0);
				// The next spawn waits 80% to 100% of the current interval; with an interval of 2
				// seconds that is between 1.6 and 2 seconds.
				this.eventCardTimer = Utilities.map(UnityEngine.Random.value, 0f, 1f, 0.8f, 1f) * this.currentSpawnInterval;
			}
			else
			{
				this.eventCardTimer -= Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Only live, unstunned, non-immolated, grounded units are checked. The first special that
	/// fires ends the scan, so at most one unit uses a special per frame.
	/// </summary>
	private void processBattlefield()
	{
		for (int i = 0; i < this.units.Count; i++)
		{
			Unit unit = this.units[i];
			if (unit.alive() && !unit.getStunned() && !unit.getImmolated() && !unit.bFlying)
			{
				switch (unit.getType())
				{
				case WindowGame.Units.INFANTRY:
					if (this.processInfantry((UnitInfantry)unit))
					{
						return;
					}
					break;
				case WindowGame.Units.ARCHER:
					if (this.processArcher((UnitArcher)unit))
					{
						return;
					}
					break;
				case WindowGame.Units.CAVALRY:
					if (this.processCavalry((UnitCavalry)unit))
					{
						return;
					}
					break;
				}
			}
		}
	}

	private bool processInfantry(UnitInfantry u)
	{
		// The lane escape needs upgrade 0 and one of these: the unit is in battle, has 2 or less
		// health, or its lane's building slot is 12. Even then it fires on about one frame in a
		// hundred.
		if (u.upgrades[0] && (u.getBattleStatus() || u.getHealth() <= 2 || Global.window_game.getBuildingSlot(u.getLane()) == 12) && UnityEngine.Random.Range(0, 100) == 0)
		{
			int lane = u.getLane();
			List<int> lanes = new List<int>();
			// Neighbouring lanes whose building slot is not 12 are preferred; only a unit at 2
			// health or less falls back to any neighbour that exists.
			if (lane - 1 >= 0 && Global.window_game.getBuildingSlot(lane - 1) != 12)
			{
				lanes.Add(lane - 1);
			}
			if (lane + 1 <= 4 && Global.window_game.getBuildingSlot(lane + 1) != 12)
			{
				lanes.Add(lane + 1);
			}
			if (lanes.Count == 0 && u.getHealth() <= 2)
			{
				if (lane - 1 >= 0)
				{
					lanes.Add(lane - 1);
				}
				if (lane + 1 <= 4)
				{
					lanes.Add(lane + 1);
				}
			}
			if (lanes.Count == 0)
			{
				return false;
			}
			// When leaving a fight, the first opponent takes damage equal to its own maxHealth
			// before the unit disengages.
			if (u.getBattleStatus())
			{
				u.getOpponents()[0].decreaseHealth(u.getOpponents()[0].maxHealth, CollectableSystem.EAttackType.KNOWLEDGE_CLASS1);
				u.disengage();
			}
			// With two candidate lanes one is picked at random. The unit is healed to full either
			// way, and upgrade 0 is used up so this only happens once.
			if (lanes.Count == 2)
			{
				u.changeLane(lanes[UnityEngine.Random.Range(0, 2)], true);
				u.setHealth(u.maxHealth);
			}
			else
			{
				u.changeLane(lanes[0], true);
				u.setHealth(u.maxHealth);
			}
			u.upgrades[0] = false;
			return true;
		}
		return false;
	}

	private bool processArcher(UnitArcher u)
	{
		// The cooldown is reset whenever it has run out, even if no shot is fired.
		if (u.upgrades[0] && u.AISpecialCurrentTime <= 0f)
		{
			u.AISpecialCurrentTime = UnitArcher.AISpecialTime;
			// Walks its own lane from the back of the list and only checks the first opposing unit
			// found; the break afterwards stops the lane search.
			for (int i = this.unitData[u.getLane()].Count - 1; i >= 0; i--)
			{
				Unit target = this.unitData[u.getLane()][i].getRef();
				if (target.getPlayer() != u.getPlayer())
				{
					List<Unit> hitUnits = Global.window_game.lineTraceUnits(u.getActualCenterEstimate(), target.getFullPos(), u.upgrades[1]);
					// The score counts opposing units on the traced line minus friendly ones.
					// Example: three opponents and one ally give 2, which is enough to fire.
					int score = 0;
					for (int j = 0; j < hitUnits.Count; j++)
					{
						if (hitUnits[j].getPlayer() != u.getPlayer())
						{
							score++;
						}
						else
						{
							score--;
						}
					}
					// A score of 1 is also enough when the target is within one battle cell of the
					// archer.
					if (score >= 2 || (score >= 1 && (target.getFullPos() - u.getFullPos()).magnitude <= Global.BATTLE_CELL_WIDTH))
					{
						this.shootLaserBeam(hitUnits);
						Vector2 direction = target.getActualCenterEstimate() - u.getActualCenterEstimate();
						direction.Normalize();
						List<Vector2> points = new List<Vector2>();
						// The visual bolt starts 40 scaled units in front of the archer along the
						// aim direction and runs 800 scaled units from there.
						points.Add(u.getActualCenterEstimate() + direction * 40f * Global.INTERFACE_SCALE_RATIO);
						points.Add(points[0] + direction * 800f * Global.INTERFACE_SCALE_RATIO);
						Global.window_game.addLightning(points, true);
						u.upgrades[0] = false;
						return true;
					}
					break;
				}
			}
			List<int> targetLanes = new List<int>();
			// Candidate lanes are every other lane holding at least one opposing unit, tried in
			// shuffled order.
			for (int k = 0; k < 5; k++)
			{
				if (k != u.getLane() && this.unitData[k].Count > 0)
				{
					for (int l = 0; l < this.unitData[k].Count; l++)
					{
						if (this.unitData[k][l].getPlayer() != u.getPlayer())
						{
							targetLanes.Add(k);
							break;
						}
					}
				}
			}
			if (targetLanes.Count > 0)
			{
				Utilities.Shuffle<int>(ref targetLanes);
				for (int m = 0; m < targetLanes.Count; m++)
				{
					Unit laneTarget = this.unitData[targetLanes[m]][UnityEngine.Random.Range(0, this.unitData[targetLanes[m]].Count)].getRef();
					// Up to ten more random picks are made to avoid choosing a friendly unit; if
					// all of them are friendly, the lane is skipped.
					for (int n = 0; laneTarget.getPlayer() == u.getPlayer() && n < 10; n++)
					{
						laneTarget = this.unitData[targetLanes[m]][UnityEngine.Random.Range(0, this.unitData[targetLanes[m]].Count)].getRef();
					}
					if (laneTarget.getPlayer() != u.getPlayer())
					{
						List<Unit> laneHitUnits = Global.window_game.lineTraceUnits(u.getActualCenterEstimate(), laneTarget.getFullPos(), u.upgrades[1]);
						int laneScore = 0;
						for (int h = 0; h < laneHitUnits.Count; h++)
						{
							if (laneHitUnits[h].getPlayer() != u.getPlayer())
							{
								laneScore++;
							}
							else
							{
								laneScore--;
							}
						}
						// Shots into other lanes need a net score of at least 2, with no
						// close-range exception.
						if (laneScore >= 2)
						{
							this.shootLaserBeam(laneHitUnits);
							Vector2 laneDirection = laneTarget.getActualCenterEstimate() - u.getActualCenterEstimate();
							laneDirection.Normalize();
							List<Vector2> lanePoints = new List<Vector2>();
							lanePoints.Add(u.getActualCenterEstimate() + laneDirection * 40f * Global.INTERFACE_SCALE_RATIO);
							lanePoints.Add(lanePoints[0] + laneDirection * 800f * Global.INTERFACE_SCALE_RATIO);
							Global.window_game.addLightning(lanePoints, true);
							u.upgrades[0] = false;
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	private bool processCavalry(UnitCavalry u)
	{
		// Looks at the cavalry's current partition and the one before it, counting only units
		// within 100 scaled units.
		if (u.upgrades[0] && u.AISpecialCurrentTime <= 0f)
		{
			u.AISpecialCurrentTime = UnitCavalry.AISpecialTime;
			int score = 0;
			for (int i = 0; i <= 1; i++)
			{
				if (u.getCurrentPartition() - i >= 0)
				{
					List<Unit> partition = Global.window_game.battlefield_partitions[u.getLane(), u.getCurrentPartition() - i];
					for (int j = 0; j < partition.Count; j++)
					{
						Unit unit = partition[j];
						if (u != unit && Utilities.distance(u.getFullPos(), unit.getFullPos()) <= 100f * Global.INTERFACE_SCALE_RATIO)
						{
							// Opponents add to the score and allies take away from it: infantry,
							// cavalry and spirits count 3 and archers 2. Towers count 3 only with
							// upgrade 3, and walls count 3 only with upgrade 3 while the cavalry
							// is in partition 0 or 1. For example, an enemy infantry and an enemy
							// archer next to an allied archer give 3 + 2 - 2 = 3, which triggers a
							// charge.
							int sign = (u.getPlayer() == unit.getPlayer()) ? -1 : 1;
							switch (unit.getType())
							{
							case WindowGame.Units.INFANTRY:
								score += 3 * sign;
								break;
							case WindowGame.Units.ARCHER:
								score += 2 * sign;
								break;
							case WindowGame.Units.CAVALRY:
								score += 3 * sign;
								break;
							case WindowGame.Units.TOWER:
								if (u.upgrades[3])
								{
									score += 3 * sign;
								}
								break;
							case WindowGame.Units.WALL:
								if (u.upgrades[3] && u.getCurrentPartition() <= 1)
								{
									score += 3 * sign;
								}
								break;
							case WindowGame.Units.SPIRIT:
								score += 3 * sign;
								break;
							}
						}
					}
				}
			}
			if (score >= 3)
			{
				u.charge(1f);
				return true;
			}
		}
		return false;
	}

	private void shootLaserBeam(List<Unit> hitUnits)
	{
		// Every unit on the traced line is hit, allies included, taking 3 or 4 damage and a stun
		// of 12 to 15 seconds.
		for (int i = 0; i < hitUnits.Count; i++)
		{
			Unit unit = hitUnits[i];
			unit.decreaseHealth(UnityEngine.Random.Range(0, 2) + 3, CollectableSystem.EAttackType.KNOWLEDGE_CLASS1);
			unit.stun(12f + UnityEngine.Random.value * 3f);
		}
	}

	private void processExtraResources()
	{
		// Each time the timer runs out, the fixed reinforcement amounts are added and the timer
		// restarts from resourceTime.
		if (this.extraResourcesTime <= 0f)
		{
			this.gold += this.reinforcementSystem.gold;
			this.mana += this.reinforcementSystem.mana;
			this.research += this.reinforcementSystem.cookies;
			this.extraResourcesTime = this.reinforcementSystem.resourceTime;
		}
		else
		{
			this.extraResourcesTime -= Time.deltaTime;
		}
	}

	public void process()
	{
		// Unit lists are cleaned and one lane is sorted and scored before any card or special is
		// chosen, so those decisions see the current frame's unit data.
		this.updateUnits();
		this.sortLanes();
		this.calculateProximities();
		if (this.actionDelay == 0f)
		{
			this.useCard();
		}
		if (this.reinforcementSystem.bEnabled && this.reinforcementSystem.bResources)
		{
			this.processExtraResources();
		}
		// Peaceful AI types skip the building controller completely.
		if (this.AIType > ButtonLevel.AIType.PEACEFUL)
		{
			this.buildingManager.process();
		}
		this.processEvents();
		this.processBattlefield();
		this.updateActionDelay();
		// Once the remaining enemy count is zero, skirmishDelay counts down, and bEndSkirmish is
		// set when it runs out.
		if (this.remainingEnemies == 0)
		{
			this.skirmishDelay -= Time.deltaTime;
			if (this.skirmishDelay <= 0f)
			{
				this.skirmishDelay = 0f;
				this.bEndSkirmish = true;
			}
		}
	}

	public bool getSkirmishEndImmediate()
	{
		// Both end checks need the event list and the spawn queue to be used up; they differ only
		// in the window_game query they call.
		return this.currentEvent == null && this.eventCardQueue.Count == 0 && Global.window_game.allEnemiesDead();
	}

	public bool getSkirmishEndDelayed()
	{
		return this.currentEvent == null && this.eventCardQueue.Count == 0 && Global.window_game.getEnemyCount() == 0;
	}

	public bool getBattleEnd()
	{
		return this.bEndSkirmish;
	}

	public AIReinforcements getReinforcementSystem()
	{
		return this.reinforcementSystem;
	}

	public void drawDebug()
	{
		if (this.UNIT_SORTING)
		{
			this.drawSortOrder();
		}
		if (this.UNIT_PROXIMITY)
		{
			this.drawProximities();
		}
		if (this.UNIT_PARTITION)
		{
			this.drawPartitions();
		}
		for (int i = 0; i < this.solvers.Length; i++)
		{
			if (this.solvers[i] != null)
			{
				this.solvers[i].drawDebug();
			}
		}
		if (this.AI_CARDS)
		{
			this.printAICards();
		}
		if (this.RESOURCES)
		{
			this.printResources();
		}
	}

	private readonly float PROXIMITY_THRESHOLD = 75f;

	private int level;

	private WindowGame.GameMode gameType;

	private int difficulty;

	/// <summary>
	/// Lane whose infantry wave spawns are moved to another lane by processEvents; -1 by default.
	/// </summary>
	public int tutLane = -1;

	private ButtonLevel.AIType AIType;

	private AIBuildingController buildingManager;

	private int gold;

	private int mana;

	private int research;

	private int[] abilities;

	private Player.Factions AIFaction;

	private AIStrategies strategyData;

	private float actionDelay;

	/// <summary>
	/// Number of held cards; modifyUnlockedCards takes one off for each held card lost when slots
	/// are locked.
	/// </summary>
	public int cardCount;

	public Card[] cards;

	private int unlockedCards;

	public bool pendingCard;

	public float pendingCardTime;

	private float unit_discount;

	private float magic_discount;

	private float mil_discount;

	private int currentSortIndex;

	/// <summary>
	/// Per-card-type counts, with entry i + 3 matching solver i.
	/// </summary>
	private int[] availableCards;

	private AICardSolver[] solvers;

	private List<LevelEvent> levelEvents;

	private int eventNo;

	private LevelEvent currentEvent;

	private List<EventCard> eventCardQueue;

	private float eventCardTimer;

	private float eventTimer;

	/// <summary>
	/// Spawn pacing for queued wave cards, set by the most recently triggered wave.
	/// </summary>
	private float currentSpawnInterval;

	private bool bWaitingForSlide;

	private AIReinforcements reinforcementSystem;

	private float extraResourcesTime;

	private int remainingEnemies;

	private bool bEndSkirmish;

	private float skirmishDelay;

	public readonly float AIDifficulty;

	public readonly float AIExtraDelay;

	public float[] cardOddsArray;

	private List<Unit> units;

	private List<Unit> playerUnits;

	/// <summary>
	/// One list of tracked units per lane (five lanes), kept up to date by registerUnit,
	/// updateUnits and sortLanes.
	/// </summary>
	private List<AIUnitData>[] unitData;

	private readonly float EFFICIENCY_THRESHOLD;

	/// <summary>
	/// Debug switches read only by drawDebug.
	/// </summary>
	private readonly bool UNIT_SORTING;

	private readonly bool UNIT_PROXIMITY;

	private readonly bool UNIT_PARTITION;

	private readonly bool AI_CARDS;

	private readonly bool RESOURCES;
}
