/*
 * Drives the enemy AI's base. It chooses buildings and places them in five slots, upgrades them
 * once every slot is filled, and moves cards from producing buildings and a timed reinforcement
 * draw into the AI's hand. process() is the entry point on each call. For BALANCED or higher AI
 * types it calls build() until upgradeMode is set, then upgrade() until completeMode is set. For
 * every AI type it collects cards whenever the action delay is zero. The buildings array, the
 * per-type maxBuildings counts and the priorities table are shared state that build(),
 * eventBuild() and destroyAIBuilding() keep in step, and building, upgrading, collecting and
 * destroying all set the AIController's action delay that process() waits on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIBuildingController
{
    // Holds a reference to the AI Controller
    AIController aiReference;
    /// <summary>
    /// Source of the timed card draw; processReinforcementsMechanic() reads its flags, intervals
    /// and card pool.
    /// </summary>
    AIReinforcements reinforcementSystem;

    // Holds all the AI buildings
    Building[] buildings;
    // Holds all the possible buildings to build from
    List<int> buildingQueue;

    // Holds all the available slots
    int remainingSlots;

    // Holds the buildings that we're going to build
    private int[] maxBuildings = new int[6]; //E.g. FARM, BARRACKS, MARKET, SCHOOL, LIBRARY, ACADEMY
    //Holds priorities for buildings that are to be built.
    private int[] priorities = new int[] { 0, 1, 1, 1, 1, 1 };
    //If no more available slots to build on, enter upgrade mode when upgrading
    bool upgradeMode;
    //If completed everything, enter complete mode and end our turn
    bool completeMode;
    /// <summary>
    /// Seconds until the next reinforcement card. It counts down by frame time and is only
    /// initialised in the constructor when cards are enabled.
    /// </summary>
    float nextCardTimer;

    // Constructor
    public AIBuildingController(AIController _ai)
    {
        this.aiReference = _ai;
        reinforcementSystem = aiReference.getReinforcementSystem();
        if (reinforcementSystem.bCards)
        {
            // Delays the first reinforcement card by the configured start time.
            nextCardTimer = reinforcementSystem.cardStartTime;
        }

        buildingQueue = new List<int>();
        // Five build slots, matching the length of buildings and the five-entry slot shuffles in
        // build() and upgrade().
        remainingSlots = 5;
        upgradeMode = false;
        completeMode = false;

        buildings = new Building[5];

        // Replaces the default array with the strategy's per-type build limits, indexed like
        // priorities: types 0-1 are paid in gold, 2-3 in research and 4-5 in mana, as build()
        // checks.
        maxBuildings = aiReference.getStrategyData().getBuildings();

        // A type the strategy allows zero of gets priority -1, which build() skips. Lower
        // non-negative priorities are preferred, so farms (0) start ahead of the other types (1).
        for (int i = 0; i < maxBuildings.Length; i++)
        {
            if (maxBuildings[i] == 0)
            {
                priorities[i] = -1;
            }
        }
    }

    // Set a reference to an AI building
    public void SetAIBuilding(Building b)
    {
        if (b != null)
        {
            // Stored at the slot the building reports, so that index must be 0-4; a null argument
            // is ignored.
            this.buildings[b.getSlot()] = b;
        }
    }

    public void destroyAIBuilding(int slot)
    {
        // An empty slot makes this a no-op, so destroying the same slot twice refunds only once.
        if (buildings[slot] != null)
        {
            // Clearing both modes sends process() back to build(), since a slot is free again.
            upgradeMode = false;
            completeMode = false;
            // Integer division folds the building enum onto the six type indices, three enum
            // values per type: for example, value 4 gives 4 / 3 = 1.
            int type = (Convert.ToInt32(buildings[slot].getType())) / 3;
            remainingSlots++;
            maxBuildings[type]++;
            // Resets the type's priority to its starting value, 0 for farms and 1 for the others.
            // This also revives a type that had dropped to -1 after reaching its limit.
            if (type == 0) priorities[type] = 0;
            else priorities[type] = 1;
            buildings[slot] = null;
            // Waits 2 to 3 seconds before the next action, since Random.value lies between 0 and
            // 1.
            aiReference.setActionDelay(2.0f + UnityEngine.Random.value);
        }
    }

    // Get a reference to an AI building
    public Building getBuilding(int slot)
    {
        // There is no bounds check, so slot must be 0-4; an empty slot returns null.
        return this.buildings[slot];
    }

    /// <summary>
    /// Builds one affordable building of the best priority on a random empty slot. Returns true
    /// only when a building was placed and free slots remain. Returns false when nothing is
    /// affordable, when no slot is free, or when the last slot was just filled, which also turns on
    /// upgradeMode.
    /// </summary>
    private bool build()
    {
        buildingQueue.Clear();
        // Starts above any priority in use so that the first affordable type wins; the value only
        // falls as the loop runs.
        int selectedPriority = 100;
        bool[] affordable = new bool[priorities.Length];

        //Identify most priority building with maximum building count remaining
        for (int i = 0; i < priorities.Length; i++)
        {
            // A type is considered only if it is still allowed (priority >= 0) and no worse than
            // the best affordable priority so far. Example: with priorities {2, 1, 1, -1, 1, 1}
            // and all affordable, index 0 sets 2, index 1 lowers it to 1, indices 2, 4 and 5 match
            // 1, and index 3 is skipped.
            if (priorities[i] >= 0 && priorities[i] <= selectedPriority)
            {
                //Check for resources
                bool check = false;
                // Each pair of types shares a resource and an unlocking ability: gold with ability
                // 0, research with ability 24, mana with ability 11. The threshold is the building
                // price plus 25, the same test canBuild() makes.
                switch (i)
                {
                    //FARM
                    case 0: if (aiReference.getGold() >= WindowGame.BUILDING_PRICE + 25 && aiReference.getAIAbility(0) == 1) check = true; break;
                    //BARRACKS
                    case 1: if (aiReference.getGold() >= WindowGame.BUILDING_PRICE + 25 && aiReference.getAIAbility(0) == 1) check = true; break;
                    //MARKET
                    case 2: if (aiReference.getResearch() >= WindowGame.BUILDING_PRICE + 25 && aiReference.getAIAbility(24) == 1) check = true; break;
                    //SCHOOL
                    case 3: if (aiReference.getResearch() >= WindowGame.BUILDING_PRICE + 25 && aiReference.getAIAbility(24) == 1) check = true; break;
                    //LIBRARY
                    case 4: if (aiReference.getMana() >= WindowGame.BUILDING_PRICE + 25 && aiReference.getAIAbility(11) == 1) check = true; break;
                    //ACADEMY
                    case 5: if (aiReference.getMana() >= WindowGame.BUILDING_PRICE + 25 && aiReference.getAIAbility(11) == 1) check = true; break;
                }

                if (check)
                {
                    affordable[i] = true;
                    // Types flagged earlier with a worse priority stay flagged here, but the
                    // second loop drops them because their priority no longer equals
                    // selectedPriority.
                    selectedPriority = priorities[i];
                }
            }
        }

        //Build a list of buildings with the selected priority
        for (int i = 0; i < priorities.Length; i++)
        {
            // Every affordable type tied at the best priority is a candidate, so ties are broken
            // randomly below.
            if (priorities[i] == selectedPriority && affordable[i])
            {
                this.buildingQueue.Add(i);
            }
        }

        if (buildingQueue.Count == 0)
        {
            // Reached when every allowed type fails its resource or ability check.
            Utilities.Log("Couldn't find any valid buildings to construct!");
            return false;
        }

        //Select a building from the remaining buildings
        int selectedBuilding = UnityEngine.Random.Range(0, buildingQueue.Count);

        //Identify empty building slot
        List<int> slotShuffle = new List<int>(new int[] { 0, 1, 2, 3, 4 });
        // Shuffling the slot order puts the building on a random free slot.
        Utilities.Shuffle(ref slotShuffle);
        int slotIt = 0;
        int selectedSlot = 0;
        for (; slotIt < slotShuffle.Count; slotIt++)
        {
            selectedSlot = slotShuffle[slotIt];
            // The first free slot in shuffled order is taken, and one slot is counted as used.
            if (buildings[selectedSlot] == null)
            {
                remainingSlots--;
                break;
            }
            else if (slotIt == (slotShuffle.Count - 1))
            {
                // Only reached when the last shuffled slot is also occupied, meaning all five are
                // full; remainingSlots is set to 0 to match.
                Utilities.Log("Attempted to build but no more available slots found!");
                Utilities.Log("UPGRADE");
                this.remainingSlots = 0;
                upgradeMode = true;
                return false;
            }
        }
        // Build it on that slot...
        switch (buildingQueue[selectedBuilding])
        {
            // Each case places the building class for that type index, registers it with the game
            // window and spends one of the type's allowance.
            case 0:
                this.buildings[selectedSlot] = new BuildingFarm(WindowGame.Players.ENEMY, selectedSlot);
                Global.window_game.AddAIBuilding(this.buildings[selectedSlot]);
                maxBuildings[0]--;
                // At the limit the type is retired with -1. Otherwise its priority worsens by one
                // so other types come forward. For example, a farm with allowance 2 and priority 0
                // drops to allowance 1 and priority 1, which ties it with the other types for the
                // next build.
                if (maxBuildings[0] == 0) priorities[0] = -1;
                else priorities[0]++;
                break;
            case 1:
                this.buildings[selectedSlot] = new BuildingBarracks(WindowGame.Players.ENEMY, selectedSlot);
                Global.window_game.AddAIBuilding(this.buildings[selectedSlot]);
                maxBuildings[1]--;
                if (maxBuildings[1] == 0) priorities[1] = -1;
                else priorities[1]++;
                break;
            case 2:
                this.buildings[selectedSlot] = new BuildingWorkshop(WindowGame.Players.ENEMY, selectedSlot);
                Global.window_game.AddAIBuilding(this.buildings[selectedSlot]);
                maxBuildings[2]--;
                if (maxBuildings[2] == 0) priorities[2] = -1;
                else priorities[2]++;
                break;
            case 3:
                this.buildings[selectedSlot] = new BuildingMilitaryAcademy(WindowGame.Players.ENEMY, selectedSlot);
                Global.window_game.AddAIBuilding(this.buildings[selectedSlot]);
                maxBuildings[3]--;
                if (maxBuildings[3] == 0) priorities[3] = -1;
                else priorities[3]++;
                break;
            case 4:
                this.buildings[selectedSlot] = new BuildingLibrary(WindowGame.Players.ENEMY, selectedSlot);
                Global.window_game.AddAIBuilding(this.buildings[selectedSlot]);
                maxBuildings[4]--;
                if (maxBuildings[4] == 0) priorities[4] = -1;
                else priorities[4]++;
                break;
            case 5:
                this.buildings[selectedSlot] = new BuildingMagicAcademy(WindowGame.Players.ENEMY, selectedSlot);
                Global.window_game.AddAIBuilding(this.buildings[selectedSlot]);
                maxBuildings[5]--;
                if (maxBuildings[5] == 0) priorities[5] = -1;
                else priorities[5]++;
                break;
        }

        // The next action waits 1 to 1.5 seconds, because the random part is clamped to at most
        // 0.5.
        this.aiReference.setActionDelay(1.0f + Utilities.constrain(UnityEngine.Random.value, 0, 0.5f));

        // Filling the last slot switches process() to upgrades; the false return here does not
        // mean that the build failed.
        if (remainingSlots == 0)
        {
            Utilities.Log("UPGRADE");
            upgradeMode = true;
            return false;
        }

        //Successful building!
        return true;
    }

    /// <summary>
    /// Upgrades at most one building per call, trying slots in random order after moving School and
    /// Library level 1 buildings forward. It reads every slot without a null check, so it relies on
    /// all five being filled. That holds in upgradeMode, because destroyAIBuilding() leaves
    /// upgradeMode when it frees a slot.
    /// </summary>
    private void upgrade()
    {
        List<int> slotShuffle = new List<int>(new int[] { 0, 1, 2, 3, 4 });
        Utilities.Shuffle(ref slotShuffle);

        //Enusre that the School and Library are first and second in list
        for (int i = 0; i < slotShuffle.Count; i++)
        {
            // Each match is swapped into position 0. If both a School and a Library are present,
            // the one later in the shuffled order ends up first, and the earlier one moves to the
            // later one's old position.
            if (buildings[slotShuffle[i]].getType() == WindowGame.Buildings.SCHOOL1 || buildings[slotShuffle[i]].getType() == WindowGame.Buildings.LIBRARY1)
            {
                if (i > 0)
                {
                    // Removing and inserting at 0 and then at i swaps positions 0 and i; when i is
                    // 0 nothing moves.
                    int temp = slotShuffle[0];
                    int newval = slotShuffle[i];
                    slotShuffle.RemoveAt(0);
                    slotShuffle.Insert(0, newval);
                    slotShuffle.RemoveAt(i);
                    slotShuffle.Insert(i, temp);
                }
            }
        }
        // Stays true unless some eligible building could not be afforded.
        bool bRes = true;
        int slotIt = 0;
        int selectedSlot = 0;
        for (; slotIt < slotShuffle.Count; slotIt++)
        {
            selectedSlot = slotShuffle[slotIt];
            Building selected = buildings[selectedSlot];
            // A building is eligible when it is upgradeable, its required ability is unlocked and
            // it is below level 2.
            if (selected.getUpgradeable() && aiReference.getAIAbility(selected.getAbilityRequirement()) == 1 && selected.getLevel() < 2)
            {
                if (selected.enoughResources())
                {
                    selected.upgrade();
                    // Waits 0.5 to 1 second after an upgrade.
                    this.aiReference.setActionDelay(0.5f + Utilities.constrain(UnityEngine.Random.value, 0.0f, 0.5f));
                    break;
                }
                else
                {
                    bRes = false;
                }
            }

            // Reaching the last slot without breaking means nothing was upgraded. If no eligible
            // building was held back by resources either, nothing can be upgraded further, and
            // process() stops calling upgrade().
            if (slotIt == (slotShuffle.Count - 1) && bRes)
            {
                completeMode = true;
                Utilities.Log("COMPLETE");
            }
        }
    }

    /// <summary>
    /// Puts a drawn card into the first empty hand slot within the unlocked range. If every
    /// unlocked slot is filled, the card is dropped.
    /// </summary>
    private void addReinforcementCard(WindowGame.Cards card)
    {
        bool found = false;
        int slotIt = 0;
        int maxWindow = aiReference.getUnlockedCards();
        while (!found)
        {
            if (aiReference.cards[slotIt].getType() == WindowGame.Cards.EMPTY)
            {
                this.aiReference.setActionDelay(0.25f + Utilities.constrain(UnityEngine.Random.value, 0.0f, 0.5f));
                Utilities.Log("COLLECTED CARD");
                aiReference.cardCount++;
                Utilities.Log("AI CARD NUMBER: " + aiReference.cardCount);
                found = true;
                // processCollectedCard() creates the card object in that slot, and found ends the
                // loop after the increment below.
                processCollectedCard(slotIt, card);
            }
            slotIt++;
            if (slotIt >= maxWindow)
            {
                found = true;
                return;
            }
        }
    }

    /// <summary>
    /// Meant to run once per frame. It counts down by frame time, and when the timer runs out it
    /// draws a random card from the pool and sets the next interval.
    /// </summary>
    private void processReinforcementsMechanic()
    {
        if (nextCardTimer <= 0)
        {
            // Random.Range with integer bounds excludes the upper bound, so the index always falls
            // inside cardTypes.
            WindowGame.Cards genCard = reinforcementSystem.cardTypes[UnityEngine.Random.Range(0, reinforcementSystem.cardTypes.Count)];
            addReinforcementCard(genCard);

            //First 3 Minutes
            float elapsed = Global.window_game.getElapsedTime();
            // The interval depends on game time: interval1 for the first 180 seconds, interval2
            // until 420 seconds, and interval3 after that. Each interval is stretched by up to
            // cardTimeBias of itself; for example, interval1 = 20 and cardTimeBias = 0.5 give 20
            // to 30 seconds.
            if (elapsed < 180)
            {
                nextCardTimer = reinforcementSystem.interval1 + reinforcementSystem.interval1*UnityEngine.Random.value* reinforcementSystem.cardTimeBias;
            }
            //Second 4 Minutes
            else if (elapsed < (180 + 240))
            {
                nextCardTimer = reinforcementSystem.interval2 + reinforcementSystem.interval2 * UnityEngine.Random.value * reinforcementSystem.cardTimeBias;
            }
            else
            {
                nextCardTimer = reinforcementSystem.interval3 + reinforcementSystem.interval3 * UnityEngine.Random.value * reinforcementSystem.cardTimeBias;
            }
        }
        else
        {
            // Any overrun below zero is not carried over, because the next interval replaces the
            // timer value.
            nextCardTimer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Frees one hand slot. It takes the first unlocked card of the six training, attack, defense
    /// and speed types, or failing that whatever is in slot 0. The counters are lowered to match,
    /// with modifyAvailableCards given the card's enum value.
    /// </summary>
    public void discardCard()
    {
        WindowGame.Cards type;
        for (int i = 0; i < aiReference.getUnlockedCards(); i++)
        {
            type = aiReference.cards[i].getType();
            if (type == WindowGame.Cards.K_TRAINING_INFANTRY || type == WindowGame.Cards.K_TRAINING_ARCHER || type == WindowGame.Cards.K_TRAINING_CAVALRY || type == WindowGame.Cards.K_ATTACK || type == WindowGame.Cards.K_DEFENSE || type == WindowGame.Cards.K_SPEED)
            {
                aiReference.cards[i] = new EmptyCard(i, aiReference.getFaction());
                aiReference.cardCount--;
                aiReference.modifyAvailableCards((int)type, -1);
                return;
            }
        }
        // Fallback used when no card of those six types is held.
        if (aiReference.cards[0] != null)
        {
            type = aiReference.cards[0].getType();
            aiReference.cards[0] = new EmptyCard(0, aiReference.getFaction());
            aiReference.cardCount--;
            aiReference.modifyAvailableCards((int)type, -1);
        }
    }

    /// <summary>
    /// Turns a card type into the card object stored at the hand slot and adds one to the matching
    /// available-card counter, whose index is fixed per type. A type not listed here changes
    /// nothing.
    /// </summary>
    private void processCollectedCard(int slot, WindowGame.Cards processedCard)
    {
        switch (processedCard)
        {
            case WindowGame.Cards.W_INFANTRY: aiReference.cards[slot] = new InfantryCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(3, 1); break;
            case WindowGame.Cards.W_ARCHER: aiReference.cards[slot] = new ArcherCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(4, 1); break;
            case WindowGame.Cards.W_CAVALRY: aiReference.cards[slot] = new CavalryCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(5, 1); break;
            case WindowGame.Cards.W_TRAP: aiReference.cards[slot] = new TrapCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(6, 1); break;
            case WindowGame.Cards.W_TRAP2: aiReference.cards[slot] = new TrapCard2(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(7, 1); break;
            case WindowGame.Cards.W_TOWER: aiReference.cards[slot] = new TowerCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(8, 1); break;
            case WindowGame.Cards.W_TOWER2: aiReference.cards[slot] = new TowerCard2(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(9, 1); break;
            case WindowGame.Cards.W_ARTILLERY: aiReference.cards[slot] = new ArtilleryCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(10, 1); break;
            case WindowGame.Cards.W_ARTILLERY2: aiReference.cards[slot] = new ArtilleryCard2(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(11, 1); break;
            case WindowGame.Cards.K_TRAINING_INFANTRY: aiReference.cards[slot] = new InfantrySpecialCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(14, 1); break;
            case WindowGame.Cards.K_TRAINING_ARCHER: aiReference.cards[slot] = new ArcherSpecialCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(15, 1); break;
            case WindowGame.Cards.K_TRAINING_CAVALRY: aiReference.cards[slot] = new CavalrySpecialCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(16, 1); break;
            case WindowGame.Cards.K_CONVERSION: aiReference.cards[slot] = new ConversionCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(17, 1); break;
            case WindowGame.Cards.K_ATTACK: aiReference.cards[slot] = new AttackCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(18, 1); break;
            case WindowGame.Cards.K_DEFENSE: aiReference.cards[slot] = new DefenseCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(19, 1); break;
            case WindowGame.Cards.K_SPEED: aiReference.cards[slot] = new SpeedCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(20, 1); break;
            case WindowGame.Cards.M_LIGHTNING: aiReference.cards[slot] = new LightningCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(26, 1); break;
            case WindowGame.Cards.M_ABSORPTION: aiReference.cards[slot] = new AbsorptionCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(23, 1); break;
            case WindowGame.Cards.M_ABSORPTION2: aiReference.cards[slot] = new AbsorptionCard2(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(24, 1); break;
            case WindowGame.Cards.M_HEAL: aiReference.cards[slot] = new HealCard(slot, aiReference.getFaction()); aiReference.modifyAvailableCards(28, 1); break;
        }
    }

    /// <summary>
    /// Collects at most one produced card per call and returns true only when it did. When the hand
    /// is full, the first ready building starts a wait, and after a second of waiting one card is
    /// discarded so that a later call can collect.
    /// </summary>
    private bool collectCards()
    {
        if (reinforcementSystem.bEnabled)
        {
            if (reinforcementSystem.bCards)
            {
                // Runs the timed draw only when reinforcements and their cards are both enabled.
                processReinforcementsMechanic();
            }
        }

        //Count time accumulated.
        if (aiReference.pendingCard)
        {
            // Accumulates the time the hand has been full while a card waits.
            aiReference.pendingCardTime += Time.deltaTime;
        }

        for (int i = 0; i < 5; i++)
        {
            // Only the first building in slot order with a ready card is handled per call.
            if (buildings[i] != null && buildings[i].getCardProductionState() && buildings[i].getAIReady())
            {
                bool found = false;
                int slotIt = 0;
                int maxWindow = aiReference.getUnlockedCards();
                // Example: with 4 unlocked slots and 4 cards held, the first call sets
                // pendingCard. Once pendingCardTime reaches 1 second a card is discarded, and the
                // next call finds 3 cards and collects.
                if (aiReference.cardCount >= maxWindow)
                {
                    if (aiReference.pendingCardTime >= 1)
                    {
                        discardCard();
                        return false;
                    }
                    Utilities.Log("Card slots full!");
                    aiReference.pendingCard = true;
                    return false;
                }
                // Room in the hand clears the wait.
                aiReference.pendingCard = false;
                aiReference.pendingCardTime = 0f;
                while (!found)
                {
                    if (aiReference.cards[slotIt].getType() == WindowGame.Cards.EMPTY)
                    {

                        this.aiReference.setActionDelay(0.25f + Utilities.constrain(UnityEngine.Random.value, 0.0f, 0.5f));
                        Utilities.Log("COLLECTED CARD");
                        aiReference.cardCount++;
                        found = true;
                        processCollectedCard(slotIt, buildings[i].getCard(true));
                        return true;
                    }
                    slotIt++;
                    if (slotIt >= maxWindow)
                    {
                        // Reached only if cardCount is below the unlocked count while no unlocked
                        // slot is empty.
                        return false;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when any resource covers the building price plus 25 with its ability unlocked, using
    /// the same per-resource tests as build(). process() uses it to gate both building and
    /// upgrading.
    /// </summary>
    private bool canBuild()
    {
        if (aiReference.getGold() >= WindowGame.BUILDING_PRICE + 25 && aiReference.getAIAbility(0) == 1)
        {
            return true;
        }
        if (aiReference.getMana() >= WindowGame.BUILDING_PRICE + 25 && aiReference.getAIAbility(11) == 1)
        {
            return true;
        }
        if (aiReference.getResearch() >= WindowGame.BUILDING_PRICE + 25 && aiReference.getAIAbility(24) == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when any building has a card produced, whether or not it is ready for the AI; process()
    /// holds off upgrades while this is true.
    /// </summary>
    private bool cardWaiting()
    {
        for (int i = 0; i < 5; i++)
        {
            if (buildings[i] != null && buildings[i].getCardProductionState())
            { 
                return true;
            }
        }
        return false;
    }

    // Process the AI cards and buildings
    public void process()
    {
        // AI types below BALANCED never build or upgrade; they only collect cards.
        if (aiReference.getAIType() >= ButtonLevel.AIType.BALANCED)
        {
            if (!upgradeMode)
            {
                // build() keeps being called until it sets upgradeMode.
                if (aiReference.getActionDelay() == 0 && canBuild())
                {
                    this.build();
                }
            }
            else if (!completeMode)
            {
                // Upgrades wait until no card is waiting and at least one resource passes
                // canBuild().
                if (aiReference.getActionDelay() == 0 && !cardWaiting() && canBuild())
                {
                    upgrade();
                }
            }
        }

        if(aiReference.getActionDelay() == 0)
        {
            this.collectCards();
        }
    }

    /// <summary>
    /// Places a requested building in a given slot outside the priority choice, with the same
    /// allowance and priority bookkeeping as build(). Only farm, level 1 barracks and market are
    /// accepted. Returns false for an occupied slot or any other type, and sets no action delay.
    /// </summary>
    public bool eventBuild(int slot, WindowGame.Buildings type)
    {
        if (this.buildings[slot] == null)
        {
            remainingSlots--;
        }
        else
        {
            Utilities.Log("Build event failure! Slot already taken!");
            return false;
        }

        // Build it on that slot...
        switch (type)
        {
            case WindowGame.Buildings.FARM:
                this.buildings[slot] = new BuildingFarm(WindowGame.Players.ENEMY, slot);
                Global.window_game.AddAIBuilding(this.buildings[slot]);
                maxBuildings[0]--;
                if (maxBuildings[0] == 0) priorities[0] = -1;
                else priorities[0]++;
                break;
            case WindowGame.Buildings.BARRACKS1:
                this.buildings[slot] = new BuildingBarracks(WindowGame.Players.ENEMY, slot);
                Global.window_game.AddAIBuilding(this.buildings[slot]);
                maxBuildings[1]--;
                if (maxBuildings[1] == 0) priorities[1] = -1;
                else priorities[1]++;
                break;
            case WindowGame.Buildings.MARKET:
                this.buildings[slot] = new BuildingWorkshop(WindowGame.Players.ENEMY, slot);
                Global.window_game.AddAIBuilding(this.buildings[slot]);
                maxBuildings[2]--;
                if (maxBuildings[2] == 0) priorities[2] = -1;
                else priorities[2]++;
                break;
            default:
                Utilities.Log("Build event failure! Building not recognized!");
                return false;
        }

        return true;
    }
}
