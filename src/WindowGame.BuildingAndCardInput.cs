/*
 * Turns taps and double-taps on the game window into building, strategy-menu and card actions for
 * the player's side. processBuildingInput maps the cursor to one of five building slots, collects
 * produced cards and can open the strategy menu. strategyMenuSetup configures that menu, and
 * processStrategyMenuInput drives it through processBuildScreenInput and processCardScreenInput. A
 * hand card picked with selectCard gets a selectMode from its type, and processSelectInput then
 * spends gold, mana or research to place units, traps, towers, explosions or card combinations, or
 * sells or converts the card. Global.input_processed is shared: once a handler sets it, later
 * checks of !Global.input_processed skip that tap.
 */
using System;
using UnityEngine;
using Echo17.EndGame;

public partial class WindowGame
{
	/// <summary>
	/// Returns true when the tap counts as handled here. In SURVIVAL and BATTLE modes it returns
	/// false after the card-collection step unless auto-select picked the collected card.
	/// </summary>
	private bool processBuildingInput()
	{
		// The int cast applies to the offset below the card row, then integer division gives the
		// row. With a 100-high card row, 80-high cells and cursorY 300: 200 / 80 = 2. Taps above
		// the row give 0 or a negative value, and the clamp keeps the result in 0..4.
		this.selectedBuildingSlot = Utilities.constrain((int)(Global.cursorY - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT, 0, 4);
		if (Global.singleTap || Global.doubleTap)
		{
			// A value of -1 in buildingSlots marks an empty slot. Collection needs an occupied
			// slot, a building whose card is ready and a free hand slot.
			if (this.buildingSlots[0, this.selectedBuildingSlot] != -1 && this.buildings[0, this.selectedBuildingSlot].getCardProductionState() && this.getEmptyCardSlot() != -1)
			{
				// The card's current on-screen location and scale are passed to addCard together
				// with the card.
				Vector2 cardLocation = this.buildings[0, this.selectedBuildingSlot].getCardLocation();
				float cardScale = this.buildings[0, this.selectedBuildingSlot].getCardScale();
				int pos = this.addCard(this.buildings[0, this.selectedBuildingSlot].getCard(false), cardLocation, cardScale);
				// addCard yields -1 when no position was used, and such a result is not selected.
				// After auto-selecting, the method returns early, so no swipe start is recorded
				// for that tap.
				if (Global.gamePrefs.bAutoSelectCard && pos != -1)
				{
					this.selectCard(pos);
					return true;
				}
			}
			// Only single taps record the swipe start point and time; double taps leave them
			// unchanged.
			if (Global.singleTap)
			{
				this.swipeStart = new Vector2(Global.cursorX, Global.cursorY);
				this.swipeTime = Time.time;
			}
		}
		// Building, menu opening and upgrades below this point happen only in modes other than
		// SURVIVAL and BATTLE.
		if (this.gameType == WindowGame.GameMode.SURVIVAL || this.gameType == WindowGame.GameMode.BATTLE)
		{
			return false;
		}
		// A tap on an empty slot opens the strategy menu on its build tab.
		if ((Global.singleTap || Global.doubleTap) && this.buildingSlots[0, this.selectedBuildingSlot] == -1)
		{
			// On slide 1 of the second tutorial, a tap on an empty slot is swallowed once any of
			// the five player slots holds a building.
			if (this.levelName == Player.CampaignLevels.TUTORIAL2 && this.tutorialController.getCurrentSlideNo() == 1)
			{
				for (int i = 0; i < 5; i++)
				{
					if (this.buildings[0, i] != null)
					{
						return true;
					}
				}
			}
			// A tap is also swallowed when a tutorial slide is due within the next quarter second.
			if (this.tutorialController.slidePending() && this.tutorialController.getTimeUntilNextSlide() < 0.25f)
			{
				return true;
			}
			this.bStrategyMode = true;
			this.strategyMenuSetup(WindowGame.StrategyTab.SUBMENU_BUILD);
			return true;
		}
		// An upgrade needs a double tap on an occupied slot whose type id is not 12, a building
		// that reports itself upgradeable, a level below 2, and the building's required player
		// ability equal to 1.
		if (Global.doubleTap && this.buildingSlots[0, this.selectedBuildingSlot] != -1 && this.buildingSlots[0, this.selectedBuildingSlot] != 12 && this.buildings[0, this.selectedBuildingSlot].getUpgradeable() && this.buildings[0, this.selectedBuildingSlot].getLevel() < 2 && Global.player.getAbility(this.buildings[0, this.selectedBuildingSlot].getAbilityRequirement()) == 1)
		{
			if (this.buildings[0, this.selectedBuildingSlot].enoughResources())
			{
				this.buildings[0, this.selectedBuildingSlot].upgrade();
			}
			else
			{
				// The building itself picks which resource warning to show.
				this.warningSystem.triggerWarning(this.buildings[0, this.selectedBuildingSlot].resourceTypeWarning(), 2f);
			}
		}
		// Every path that reaches this point reports the tap as handled, even when nothing
		// changed.
		return true;
	}

	/// <summary>
	/// Records the chosen tab, reports an analytics screen view with the level name appended, and
	/// sets the tactics window header. Every tab other than build also starts the menu slide and
	/// makes sure a valid building slot is selected.
	/// </summary>
	private void strategyMenuSetup(WindowGame.StrategyTab _menuType)
	{
		this.selectedStrategyTab = _menuType;
		if (this.selectedStrategyTab == WindowGame.StrategyTab.SUBMENU_BUILD)
		{
			Analytics.S_Instance().TrackScreenView(string.Concat(new object[]
			{
				"TacticsBuildWindow - ",
				this.levelName
			}));
			this.tacticsWindow.linkHeaderText(Global.miscText["buildings"]);
		}
		else
		{
			Analytics.S_Instance().TrackScreenView(string.Concat(new object[]
			{
				"TacticsCardWindow - ",
				this.levelName
			}));
			this.bMenuSliding = true;
			// The slide starts 30% of half the screen width to the left. With a half width of 480,
			// that is -144.
			this.menuSlidePosX = -Global.SCREEN_HALF_WIDTH * 0.3f;
			if (this.selectedStrategyTab == WindowGame.StrategyTab.SUBMENU_CARDS)
			{
				this.tacticsWindow.linkHeaderText(Global.miscText["cards"]);
			}
			else
			{
				this.tacticsWindow.linkHeaderText(Global.miscText["building"].ToUpper());
			}
			// If the selected slot is outside 0..4, the loop picks the highest-numbered slot
			// holding a BuildingCardGenerator, because it never breaks and later matches overwrite
			// earlier ones. With no such building, slot 2 is used.
			if (this.selectedBuildingSlot < 0 || this.selectedBuildingSlot >= 5)
			{
				bool found = false;
				int slot = 0;
				while (slot < 5)
				{
					if (this.buildings[0, slot] is BuildingCardGenerator)
					{
						this.selectedBuildingSlot = slot;
						found = true;
					}
					slot++;
				}
				if (!found)
				{
					this.selectedBuildingSlot = 2;
				}
			}
		}
	}

	/// <summary>
	/// Returns true when a menu control consumed the tap, which stops callers from treating it as
	/// battlefield input.
	/// </summary>
	private bool processStrategyMenuInput()
	{
		if (!Global.input_processed)
		{
			if (Global.singleTap || Global.doubleTap)
			{
				// The tactics window returns the label of the control that was hit. A match with
				// the localized close text leaves strategy mode.
				if (this.tacticsWindow.processInput() == Global.miscText["close"])
				{
					this.bStrategyMode = false;
					return true;
				}
			}
		}
		// If the build screen does not consume the tap, no other tab check matches, so the method
		// ends with false.
		if (this.selectedStrategyTab == WindowGame.StrategyTab.SUBMENU_BUILD && this.processBuildScreenInput())
		{
			return true;
		}
		if (this.selectedStrategyTab == WindowGame.StrategyTab.SUBMENU_CARDS)
		{
			if (!Global.input_processed && (Global.singleTap || Global.doubleTap))
			{
				// The card tab has three 70-unit buttons in one row (y 45..115, scaled by
				// INTERFACE_SCALE_RATIO): x 145..215 destroys the building, 215..285 toggles
				// details, and 285..355 upgrades. The upgrade button does not return, so control
				// goes on to processCardScreenInput.
				if (Global.cursorX >= 145f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 215f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 45f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 115f * Global.INTERFACE_SCALE_RATIO)
				{
					this.destroyBuilding(WindowGame.Players.PLAYER, this.selectedBuildingSlot, false);
					this.bStrategyMode = false;
					return true;
				}
				if (Global.cursorX >= 285f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 355f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 45f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 115f * Global.INTERFACE_SCALE_RATIO)
				{
					// The tab is only for card-producing buildings, so the selected slot's
					// building is cast to BuildingCardGenerator.
					BuildingCardGenerator buildingCardGenerator = (BuildingCardGenerator)this.buildings[0, this.selectedBuildingSlot];
					if (buildingCardGenerator != null && buildingCardGenerator.upgradeReqMet())
					{
						buildingCardGenerator.upgrade();
					}
				}
				if (Global.cursorX >= 215f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 285f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 45f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 115f * Global.INTERFACE_SCALE_RATIO)
				{
					// Setting input_processed keeps processCardScreenInput and the later handlers
					// from also acting on this tap.
					this.bTacticalDetails = !this.bTacticalDetails;
					Global.input_processed = true;
					return true;
				}
			}
			if (this.processCardScreenInput())
			{
				return true;
			}
		}
		// The resource-building tab has only the destroy button, at the same spot as on the card
		// tab.
		if (this.selectedStrategyTab == WindowGame.StrategyTab.SUBMENU_RESOURCE_BUILDING && !Global.input_processed && (Global.singleTap || Global.doubleTap) && Global.cursorX >= 145f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 215f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 45f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 115f * Global.INTERFACE_SCALE_RATIO)
		{
			this.destroyBuilding(WindowGame.Players.PLAYER, this.selectedBuildingSlot, false);
			this.bStrategyMode = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The build screen is a 3×2 grid of 100-unit buttons. The columns span x 200..300, 350..450
	/// and 500..600, need abilities 0, 11 and 24, and check gold, mana and research against
	/// BUILDING_PRICE. The lower row (y 240..340) only builds. The upper row (y 120..220) upgrades
	/// a matching building or replaces the slot with a new one. Bounds are strict, and every button
	/// hit returns true.
	/// </summary>
	private bool processBuildScreenInput()
	{
		if (!Global.input_processed && (Global.singleTap || Global.doubleTap))
		{
			if (Global.cursorX > 200f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 300f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 240f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 340f * Global.INTERFACE_SCALE_RATIO && Global.player.getAbility(0) == 1)
			{
				Building building = this.buildings[0, this.selectedBuildingSlot];
				if (this.gold >= WindowGame.BUILDING_PRICE && (building == null || building.getType() != WindowGame.Buildings.FARM))
				{
					// buildingSlots keeps the type id and buildings keeps the object for the same
					// slot, so both are written together. Clearing bStrategyMode closes the menu.
					this.buildingSlots[0, this.selectedBuildingSlot] = 0;
					this.buildings[0, this.selectedBuildingSlot] = new BuildingFarm(WindowGame.Players.PLAYER, this.selectedBuildingSlot);
					this.bStrategyMode = false;
				}
				else
				{
					this.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_GOLD, 2f);
				}
				return true;
			}
			if (Global.cursorX > 200f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 300f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 120f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 220f * Global.INTERFACE_SCALE_RATIO && Global.player.getAbility(0) == 1)
			{
				if (this.gold >= WindowGame.BUILDING_PRICE)
				{
					Building building = this.buildings[0, this.selectedBuildingSlot];
					// An upgradeable barracks below level 2 is upgraded when its ability
					// requirement is met, and the menu stays open. A barracks that fails these
					// checks is left as it is, yet the tap still returns true.
					if (building != null && building.getType() == WindowGame.Buildings.BARRACKS1 && building.getUpgradeable() && building.getLevel() < 2)
					{
						if (Global.player.getAbility(building.getAbilityRequirement()) == 1)
						{
							building.upgrade();
						}
					}
					else if (building == null || building.getType() != WindowGame.Buildings.BARRACKS1)
					{
						this.buildingSlots[0, this.selectedBuildingSlot] = 1;
						this.buildings[0, this.selectedBuildingSlot] = new BuildingBarracks(WindowGame.Players.PLAYER, this.selectedBuildingSlot);
						this.bStrategyMode = false;
					}
				}
				else
				{
					this.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_GOLD, 2f);
				}
				return true;
			}
			if (Global.cursorX > 350f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 450f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 240f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 340f * Global.INTERFACE_SCALE_RATIO && Global.player.getAbility(11) == 1)
			{
				Building building = this.buildings[0, this.selectedBuildingSlot];
				if (this.mana >= WindowGame.BUILDING_PRICE && (building == null || building.getType() != WindowGame.Buildings.SHRINE))
				{
					this.buildingSlots[0, this.selectedBuildingSlot] = 8;
					this.buildings[0, this.selectedBuildingSlot] = new BuildingLibrary(WindowGame.Players.PLAYER, this.selectedBuildingSlot);
					this.bStrategyMode = false;
				}
				else
				{
					this.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_MANA, 2f);
				}
				return true;
			}
			if (Global.cursorX > 350f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 450f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 120f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 220f * Global.INTERFACE_SCALE_RATIO && Global.player.getAbility(11) == 1)
			{
				if (this.mana >= WindowGame.BUILDING_PRICE)
				{
					Building building = this.buildings[0, this.selectedBuildingSlot];
					// Works like the barracks button, but with mana and library buildings.
					if (building != null && building.getType() == WindowGame.Buildings.LIBRARY1 && building.getUpgradeable() && building.getLevel() < 2)
					{
						if (Global.player.getAbility(building.getAbilityRequirement()) == 1)
						{
							building.upgrade();
						}
					}
					else if (building == null || building.getType() != WindowGame.Buildings.LIBRARY1)
					{
						this.buildingSlots[0, this.selectedBuildingSlot] = 9;
						this.buildings[0, this.selectedBuildingSlot] = new BuildingMagicAcademy(WindowGame.Players.PLAYER, this.selectedBuildingSlot);
						this.bStrategyMode = false;
					}
				}
				else
				{
					this.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_MANA, 2f);
				}
				return true;
			}
			if (Global.cursorX > 500f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 600f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 240f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 340f * Global.INTERFACE_SCALE_RATIO && Global.player.getAbility(24) == 1)
			{
				Building building = this.buildings[0, this.selectedBuildingSlot];
				if (this.research >= WindowGame.BUILDING_PRICE && (building == null || building.getType() != WindowGame.Buildings.MARKET))
				{
					this.buildingSlots[0, this.selectedBuildingSlot] = 4;
					this.buildings[0, this.selectedBuildingSlot] = new BuildingWorkshop(WindowGame.Players.PLAYER, this.selectedBuildingSlot);
					this.bStrategyMode = false;
				}
				else
				{
					this.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_RESEARCH, 2f);
				}
				return true;
			}
			if (Global.cursorX > 500f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 600f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 120f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 220f * Global.INTERFACE_SCALE_RATIO && Global.player.getAbility(24) == 1)
			{
				if (this.research >= WindowGame.BUILDING_PRICE)
				{
					Building building = this.buildings[0, this.selectedBuildingSlot];
					// Works like the barracks button, but with research and school buildings.
					if (building != null && building.getType() == WindowGame.Buildings.SCHOOL1 && building.getUpgradeable() && building.getLevel() < 2)
					{
						if (Global.player.getAbility(building.getAbilityRequirement()) == 1)
						{
							building.upgrade();
						}
					}
					else if (building == null || building.getType() != WindowGame.Buildings.SCHOOL1)
					{
						this.buildingSlots[0, this.selectedBuildingSlot] = 5;
						this.buildings[0, this.selectedBuildingSlot] = new BuildingMilitaryAcademy(WindowGame.Players.PLAYER, this.selectedBuildingSlot);
						this.bStrategyMode = false;
					}
				}
				else
				{
					this.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_RESEARCH, 2f);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Hands the tap to the selected building's card buttons. An empty slot only logs an error and
	/// returns false.
	/// </summary>
	private bool processCardScreenInput()
	{
		BuildingCardGenerator buildingCardGenerator = (BuildingCardGenerator)this.buildings[0, this.selectedBuildingSlot];
		if (buildingCardGenerator != null)
		{
			if (buildingCardGenerator.processCardButtonsInput())
			{
				return true;
			}
		}
		else
		{
			Utilities.LogError("Error! Wrong type of building selection?!");
		}
		return false;
	}

	/// <summary>
	/// The hand has positions 0..9. Any other value, including -1 from a failed addCard, returns at
	/// once and leaves the selection unchanged.
	/// </summary>
	private void selectCard(int pos)
	{
		if (pos < 0 || pos > 9)
		{
			return;
		}
		// The slot is recorded even when that hand position is empty, and then selectedCard
		// becomes null.
		this.selCardSlot = pos;
		this.selectedCard = this.cards[pos];
		if (this.selectedCard != null)
		{
			this.cardHighlightDir = 1;
			this.cardHighlight = 0f;
			// The mode chooses which branch of processSelectInput handles the next tap. LANE
			// places a unit in a row, SLOT places on a grid cell, POSITION targets a point, CARD
			// targets another hand card, and MAGIC passes input to the battlefield.
			switch (this.selectedCard.getType())
			{
			case WindowGame.Cards.W_INFANTRY:
				this.selectMode = WindowGame.SelectType.LANE;
				break;
			case WindowGame.Cards.W_ARCHER:
				this.selectMode = WindowGame.SelectType.LANE;
				// In the skirmish tutorial, choosing an archer shows slide 0 when the archer tries
				// counter equals 4.
				if (Global.currentChapter.getLevel() == Player.CampaignLevels.SKIRMISH_TUTORIAL && Global.archerLevelTries == 4)
				{
					this.tutorialController.activateSlide(0);
				}
				break;
			case WindowGame.Cards.W_CAVALRY:
				this.selectMode = WindowGame.SelectType.LANE;
				break;
			case WindowGame.Cards.W_TRAP:
				this.selectMode = WindowGame.SelectType.SLOT;
				break;
			case WindowGame.Cards.W_TRAP2:
				this.selectMode = WindowGame.SelectType.SLOT;
				break;
			case WindowGame.Cards.W_TOWER:
				this.selectMode = WindowGame.SelectType.SLOT;
				break;
			case WindowGame.Cards.W_TOWER2:
				this.selectMode = WindowGame.SelectType.SLOT;
				break;
			case WindowGame.Cards.W_ARTILLERY:
				this.selectMode = WindowGame.SelectType.POSITION;
				break;
			case WindowGame.Cards.W_ARTILLERY2:
				this.selectMode = WindowGame.SelectType.POSITION;
				break;
			case WindowGame.Cards.K_TRAINING_INFANTRY:
				this.selectMode = WindowGame.SelectType.CARD;
				break;
			case WindowGame.Cards.K_TRAINING_ARCHER:
				this.selectMode = WindowGame.SelectType.CARD;
				break;
			case WindowGame.Cards.K_CONVERSION:
				this.selectMode = WindowGame.SelectType.MAGIC;
				break;
			case WindowGame.Cards.K_TRAINING_CAVALRY:
				this.selectMode = WindowGame.SelectType.CARD;
				break;
			case WindowGame.Cards.K_ATTACK:
				this.selectMode = WindowGame.SelectType.CARD;
				break;
			case WindowGame.Cards.K_DEFENSE:
				this.selectMode = WindowGame.SelectType.CARD;
				break;
			case WindowGame.Cards.K_SPEED:
				this.selectMode = WindowGame.SelectType.CARD;
				break;
			case WindowGame.Cards.M_ABSORPTION:
				this.selectMode = WindowGame.SelectType.MAGIC;
				break;
			case WindowGame.Cards.M_ABSORPTION2:
				this.selectMode = WindowGame.SelectType.MAGIC;
				break;
			case WindowGame.Cards.M_SPIRIT:
				this.selectMode = WindowGame.SelectType.LANE;
				break;
			case WindowGame.Cards.M_LIGHTNING:
				this.selectMode = WindowGame.SelectType.MAGIC;
				break;
			case WindowGame.Cards.M_LIGHTNING2:
				this.selectMode = WindowGame.SelectType.MAGIC;
				break;
			case WindowGame.Cards.M_HEAL:
				this.selectMode = WindowGame.SelectType.MAGIC;
				break;
			case WindowGame.Cards.M_HEAL2:
				this.selectMode = WindowGame.SelectType.MAGIC;
				break;
			case WindowGame.Cards.M_PORTAL:
				this.selectMode = WindowGame.SelectType.MAGIC;
				break;
			case WindowGame.Cards.M_BLACK_HOLE:
				this.selectMode = WindowGame.SelectType.MAGIC;
				break;
			case WindowGame.Cards.M_TIME_STOP:
				this.selectMode = WindowGame.SelectType.MAGIC;
				break;
			case WindowGame.Cards.M_MIRROR:
				this.selectMode = WindowGame.SelectType.MAGIC;
				break;
			// A card type with no mapping is deselected the same way deselectCard does it.
			default:
				this.selectMode = WindowGame.SelectType.NONE;
				this.selectedCard = null;
				this.battlefield.clearInput();
				break;
			}
		}
	}

	/// <summary>
	/// Public reset of the card selection, which also clears any pending battlefield targeting.
	/// </summary>
	public void deselectCard()
	{
		this.selectMode = WindowGame.SelectType.NONE;
		this.selectedCard = null;
		this.battlefield.clearInput();
	}

	private void processCardInput()
	{
		if (Global.singleTap || Global.doubleTap)
		{
			this.battlefield.clearInput();
			// Integer division of cursor X by cell width gives the hand position. With 96-wide
			// cells, x 300 gives 3. Positions above 9 are ignored by selectCard.
			this.selectCard((int)Global.cursorX / Global.BATTLE_CELL_WIDTH);
		}
	}

	private void processBattlefieldInput()
	{
		if (Global.singleTap || Global.doubleTap)
		{
			// The unit trace runs before the loot check, so one tap can both pick up loot and
			// select units.
			this.selectedUnits = this.traceUnits(Global.cursorX, Global.cursorY);
			if (this.collectables.traceLoot(Global.cursorX, Global.cursorY))
			{
				// Picking up loot drops any card selection and marks the tap as used.
				this.selectMode = WindowGame.SelectType.NONE;
				this.selectedCard = null;
				this.battlefield.clearInput();
				Global.input_processed = true;
			}
			if (this.selectedUnits.Count > 0)
			{
				// Start and end are set to the tap point, so a drag begins with zero length.
				this.dragStartPos.x = Global.cursorX;
				this.dragStartPos.y = Global.cursorY;
				this.dragEndPos.x = Global.cursorX;
				this.dragEndPos.y = Global.cursorY;
			}
		}
	}

	/// <summary>
	/// Returns true only when the sell or alchemy button was used. Placements still return false.
	/// </summary>
	private bool processSelectInput()
	{
		if (this.gameType != WindowGame.GameMode.BATTLE && !Global.input_processed && (Global.singleTap || Global.doubleTap))
		{
			// The sell button sits in the rightmost column. It starts 2.5 cells below the card row
			// and is 60 scaled units tall. With a 100-high card row and 80-high cells, it starts
			// at y 300. These buttons do nothing in BATTLE mode.
			if (this.selectMode > WindowGame.SelectType.NONE && Global.cursorX >= Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH && Global.cursorY >= Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HEIGHT * 2.5f && Global.cursorY < Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HEIGHT * 2.5f + 60f * Global.INTERFACE_SCALE_RATIO)
			{
				this.deleteCard(this.selCardSlot);
				// With ability 37, selling refunds 20 of each resource plus 25 of the resource
				// that matches the card's branch. A MAGIC card gives gold +20, mana +45 and
				// research +20. selectedCard still holds the card, so its category can be read
				// after it leaves the hand.
				if (Global.player.getAbility(37) == 1)
				{
					this.gold += 20;
					this.mana += 20;
					this.research += 20;
					switch (this.selectedCard.getCategory())
					{
					case Card.SkillBranch.MIGHT:
						this.gold += 25;
						break;
					case Card.SkillBranch.MAGIC:
						this.mana += 25;
						break;
					case Card.SkillBranch.MARTIAL:
						this.research += 25;
						break;
					}
				}
				this.selectedCard = null;
				this.selectMode = WindowGame.SelectType.NONE;
				this.battlefield.clearInput();
				Global.input_processed = true;
				return true;
			}
			// The alchemy button sits just above the sell button and needs ability 39. The card is
			// removed, converted, then added back, and the selection moves to the hand slot the new
			// card fills.
			if (this.selectMode > WindowGame.SelectType.NONE && Global.player.getAbility(39) == 1 && Global.cursorX >= Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH && Global.cursorY >= Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HEIGHT * 2.5f - 60f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HEIGHT * 2.5f)
			{
				// The card is kept before deleteCard so it can be passed to processAlchemy.
				Card origCard = this.selectedCard;
				this.deleteCard(this.selCardSlot);
				int pos = this.addCard(this.processAlchemy(origCard));
				this.selectCard(pos);
				Global.input_processed = true;
				return true;
			}
		}
		// Magic targeting goes to the battlefield on every call, even without a tap. The selection
		// clears once the battlefield reports the spell done.
		if (this.selectMode == WindowGame.SelectType.MAGIC)
		{
			if (this.battlefield.processInput(this.selectedCard.getType(), this.selCardSlot))
			{
				this.selectedCard = null;
				this.selectMode = WindowGame.SelectType.NONE;
				this.battlefield.clearInput();
			}
		}
		else if (!Global.input_processed && (Global.singleTap || Global.doubleTap))
		{
			// Lane placement is allowed between the first and last columns, below the card row and
			// above the bottom menu.
			if (this.selectMode == WindowGame.SelectType.LANE && Global.cursorX >= Global.BATTLE_CELL_WIDTH && Global.cursorX < Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH && Global.cursorY >= Global.BATTLE_CARD_HEIGHT && Global.cursorY < Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT)
			{
				if (this.selectedCard.getType() == WindowGame.Cards.M_SPIRIT)
				{
					int cost = BuildingCardGenerator.prices[(int)this.selectedCard.getType()];
					// The discount is a fraction of the price. A cost of 75 with a 0.1 discount
					// needs 67.5 mana, and the int cast then takes 67.
					if ((float)this.mana >= (float)cost - this.magic_discount * (float)cost)
					{
						int lane = (int)(Global.cursorY - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;
						this.addPlayerUnit(new UnitSpirit(WindowGame.Players.PLAYER, lane, this.selectedCard));
						// The mana message is placed at the last entry of player_units, the unit
						// added on the line above.
						this.warningSystem.triggerManaChangeMessage(this.player_units[this.player_units.Count - 1].getFullPos(), 2f, -((float)cost - this.magic_discount * (float)cost));
						AudioController.instance.QueueEvent(new AudioEvent("UI_IG_PlaceUnit", AUDIOEVENTACTION.Play));
						Global.window_game.addUsedCard(this.selectedCard.getCategory());
						this.deleteCard(this.selCardSlot);
						this.mana -= (int)((float)cost - this.magic_discount * (float)cost);
					}
					else
					{
						this.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_MANA, 2f);
					}
				}
				else
				{
					int cost = BuildingCardGenerator.prices[(int)this.selectedCard.getType()];
					if ((float)this.gold >= (float)cost - this.unit_discount * (float)cost)
					{
						int lane = (int)(Global.cursorY - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;
						// Only infantry, archer and cavalry units are created in this lane branch.
						switch (this.selectedCard.getType())
						{
						case WindowGame.Cards.W_INFANTRY:
							this.addPlayerUnit(new UnitInfantry(WindowGame.Players.PLAYER, lane, this.selectedCard));
							this.warningSystem.triggerGoldChangeMessage(this.player_units[this.player_units.Count - 1].getFullPos(), 2f, -((float)cost - this.unit_discount * (float)cost));
							AudioController.instance.QueueEvent(new AudioEvent("UI_IG_PlaceUnit", AUDIOEVENTACTION.Play));
							break;
						case WindowGame.Cards.W_ARCHER:
							this.addPlayerUnit(new UnitArcher(WindowGame.Players.PLAYER, lane, this.selectedCard));
							this.warningSystem.triggerGoldChangeMessage(this.player_units[this.player_units.Count - 1].getFullPos(), 2f, -((float)cost - this.unit_discount * (float)cost));
							AudioController.instance.QueueEvent(new AudioEvent("UI_IG_PlaceUnit", AUDIOEVENTACTION.Play));
							break;
						case WindowGame.Cards.W_CAVALRY:
							this.addPlayerUnit(new UnitCavalry(WindowGame.Players.PLAYER, lane, this.selectedCard));
							this.warningSystem.triggerGoldChangeMessage(this.player_units[this.player_units.Count - 1].getFullPos(), 2f, -((float)cost - this.unit_discount * (float)cost));
							AudioController.instance.QueueEvent(new AudioEvent("UI_IG_PlaceUnit", AUDIOEVENTACTION.Play));
							break;
						}
						Global.window_game.addUsedCard(this.selectedCard.getCategory());
						this.deleteCard(this.selCardSlot);
						this.gold -= (int)((float)cost - this.unit_discount * (float)cost);
					}
					else
					{
						this.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_GOLD, 2f);
					}
				}
			}
			if (this.selectMode == WindowGame.SelectType.SLOT && Global.cursorX >= Global.BATTLE_CELL_WIDTH && Global.cursorX < Global.SCREEN_HALF_WIDTH && Global.cursorY >= Global.BATTLE_CARD_HEIGHT && Global.cursorY < Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT)
			{
				// Slot placement is limited to the left half of the screen. The slot index is the
				// column minus one because the first column is excluded: with 96-wide cells, x 250
				// gives 2 - 1 = 1.
				int lane = (int)(Global.cursorY - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;
				int slot = (int)(Global.cursorX / Global.BATTLE_CELL_WIDTH) - 1;
				int cost = BuildingCardGenerator.prices[(int)this.selectedCard.getType()];
				if ((float)this.gold >= (float)cost - this.unit_discount * (float)cost)
				{
					// A nonzero lane_collision entry marks an occupied cell. A tap there does
					// nothing and shows no warning.
					if (this.lane_collision[lane][slot] == 0)
					{
						switch (this.selectedCard.getType())
						{
						case WindowGame.Cards.W_TRAP:
							this.addPlayerUnit(new UnitTrap(WindowGame.Players.PLAYER, lane, slot, this.selectedCard));
							this.lane_collision[lane][slot] = 1;
							this.warningSystem.triggerGoldChangeMessage(this.player_units[this.player_units.Count - 1].getFullPos(), 2f, -((float)cost - this.unit_discount * (float)cost));
							break;
						case WindowGame.Cards.W_TRAP2:
							this.addPlayerUnit(new UnitTrap(WindowGame.Players.PLAYER, lane, slot, this.selectedCard));
							this.lane_collision[lane][slot] = 1;
							this.warningSystem.triggerGoldChangeMessage(this.player_units[this.player_units.Count - 1].getFullPos(), 2f, -((float)cost - this.unit_discount * (float)cost));
							break;
						case WindowGame.Cards.W_TOWER:
							this.addPlayerUnit(new UnitTower(WindowGame.Players.PLAYER, lane, slot, this.selectedCard));
							this.lane_collision[lane][slot] = 1;
							// Towers are also stored in collision_references so the occupying unit
							// can be found from its cell.
							this.collision_references[lane, slot] = this.player_units[this.player_units.Count - 1];
							this.warningSystem.triggerGoldChangeMessage(this.player_units[this.player_units.Count - 1].getFullPos(), 2f, -((float)cost - this.unit_discount * (float)cost));
							break;
						case WindowGame.Cards.W_TOWER2:
							this.addPlayerUnit(new UnitTower(WindowGame.Players.PLAYER, lane, slot, this.selectedCard));
							this.lane_collision[lane][slot] = 1;
							this.collision_references[lane, slot] = this.player_units[this.player_units.Count - 1];
							this.warningSystem.triggerGoldChangeMessage(this.player_units[this.player_units.Count - 1].getFullPos(), 2f, -((float)cost - this.unit_discount * (float)cost));
							break;
						}
						Global.window_game.addUsedCard(this.selectedCard.getCategory());
						this.deleteCard(this.selCardSlot);
						this.gold -= (int)((float)cost - this.unit_discount * (float)cost);
					}
				}
				else
				{
					this.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_GOLD, 2f);
				}
			}
			if (this.selectMode == WindowGame.SelectType.POSITION && Global.cursorX >= Global.BATTLE_CELL_WIDTH && Global.cursorX < Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH && Global.cursorY >= Global.BATTLE_CARD_HEIGHT && Global.cursorY < Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT)
			{
				int lane = (int)(Global.cursorY - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;
				int cost = BuildingCardGenerator.prices[(int)this.selectedCard.getType()];
				if ((float)this.gold >= (float)cost - this.unit_discount * (float)cost)
				{
					switch (this.selectedCard.getType())
					{
					case WindowGame.Cards.W_ARTILLERY:
						// The last argument is 0 for the first artillery card and 1 for the
						// second. The effect is drawn at 1.2 times the card-row height plus the
						// lane offset.
						this.battlefield.processExplosion(Global.cursorX, (float)lane, WindowGame.Players.PLAYER, 0);
						Global.effects.addSystem((int)Global.cursorX, (int)((float)Global.BATTLE_CARD_HEIGHT * 1.2f) + lane * Global.BATTLE_CELL_HEIGHT, 1);
						Global.window_game.addUsedCard(this.selectedCard.getCategory());
						this.deleteCard(this.selCardSlot);
						this.gold -= (int)((float)cost - this.unit_discount * (float)cost);
						break;
					case WindowGame.Cards.W_ARTILLERY2:
						this.battlefield.processExplosion(Global.cursorX, (float)lane, WindowGame.Players.PLAYER, 1);
						Global.effects.addSystem((int)Global.cursorX, (int)((float)Global.BATTLE_CARD_HEIGHT * 1.2f) + lane * Global.BATTLE_CELL_HEIGHT, 1);
						Global.window_game.addUsedCard(this.selectedCard.getCategory());
						this.deleteCard(this.selCardSlot);
						this.gold -= (int)((float)cost - this.unit_discount * (float)cost);
						break;
					}
				}
				else
				{
					this.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_GOLD, 2f);
				}
			}
			// A CARD-mode tap on the card row targets the hand card below the cursor. Research is
			// spent only when Combine accepts the card, and a refused combine shows no warning.
			if (this.selectMode == WindowGame.SelectType.CARD && Global.cursorY <= Global.BATTLE_CARD_HEIGHT)
			{
				int pos = (int)Global.cursorX / Global.BATTLE_CELL_WIDTH;
				Card card = this.cards[pos];
				int cost = BuildingCardGenerator.prices[(int)this.selectedCard.getType()];
				if ((float)this.research >= (float)cost - this.mil_discount * (float)cost && card != null && card.Combine(this.selectedCard.getType()))
				{
					Global.window_game.addUsedCard(this.selectedCard.getCategory());
					this.deleteCard(this.selCardSlot);
					this.research -= (int)((float)cost - this.mil_discount * (float)cost);
				}
				else if ((float)this.research < (float)cost - this.mil_discount * (float)cost)
				{
					this.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_RESEARCH, 2f);
				}
			}
			// This runs after the branches above. A tap on the card row then selects the tapped
			// hand card, even right after a combine. Any other tap clears the selection but not
			// the battlefield input.
			if (Global.cursorY < Global.BATTLE_CARD_HEIGHT && Global.cursorX < Global.SCREEN_WIDTH)
			{
				this.processCardInput();
			}
			else
			{
				this.selectedCard = null;
				this.selectMode = WindowGame.SelectType.NONE;
			}
		}
		// Every path that reaches the end returns false, including taps that placed something.
		return false;
	}
}
