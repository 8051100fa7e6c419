/*
 * Fills every per-level setting of a ButtonLevel in one pass. It first resets all fields to the
 * defaults of a versus match against an AI. A switch on the level field then overwrites only the
 * settings that one campaign level needs. Last, it picks an icon name from the resulting game type
 * and the player's faction. Every list and array is replaced with a new instance at the top, so
 * running it again discards the previous level's contents instead of appending to them. The
 * defaults must come before the switch, and the icon choice must come after it, because many cases
 * change gameType.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ButtonLevel 
{
	/// <summary>
	/// Takes no parameters and returns nothing. Besides the level field, its only input is
	/// Global.player, read for experience level and faction, so Global.player must already be set
	/// when this runs. A level value that no case matches goes to the empty default branch. It
	/// keeps every value assigned before the switch, including AISkillPoints equal to the player's
	/// experience level.
	/// </summary>
	private void initLevelScripts() {
		//Used for Wave/Build events
		gameType = WindowGame.GameMode.VERSUS;
		
		//AI For building and/or casting
		AI_type = AIType.AI_TYPE2;
		
		//Predefined AI strategy
		bPredefinedAIStrategy = false;
		
		//Make enemy everything slower
		AIExtraDelay = 0f;
		
		//Level of enemy AI
		AIDifficulty = 1.0f;
		
		//Default total skill points for AI
		AISkillPoints = Global.player.getExperienceLevel();
		
		//Default totally empty abilities for AI of this level
		AIAbilities = new int[41];
		// Writes 0 into each of the 41 ability slots. No case in this method switches on an index
		// above 35, so slots 36 through 40 stay 0 for every level.
		for (int i=0; i < 41; ++i) {
			AIAbilities[i] = 0;
		}
		// No case clears slot 0, so it counts toward each level's set of enabled slots. WARRIOR1,
		// for example, sets AISkillPoints to 2 and switches on slot 3, which gives the two enabled
		// slots 0 and 3.
		AIAbilities[0] = 1; //AI always has the first ability
		
		//Empty build order for AI
		AIBuildings = new int[6];
		
		//Empty scripted battle situation
		levelEvents = new List<LevelEvent>();
		
		//Starting traps deployed for player
		startingTraps = new List<Vector2>();

		//Starting towers deployed for player
		startingTowers = new List<Vector2>();
		
		//Traps that AI will deploy at start of this battle 
		enemyStartingTraps = new List<Vector2>();

		//Towers that AI will deploy at start of this battle 
		enemyStartingTowers = new List<Vector2>();
		
		//Instantiate empty class with default settings for AI Reinforcements.
		aiReinforcements = new AIReinforcements();
		
		//Starting cards available for player
		startingCards = new List<Card>();
		
		//Starting buildings available for player
		startingBuildings = new List<LevelBuilding>();
		
		// A new TutorialSystem is created for every level, tutorial or not; no case below replaces
		// or configures it.
		tutorialController = new TutorialSystem();
		
		//Default card odds, replaced on some levels
		cardOddsArray = new float[] { 
			0.00f, // Old W/M/K cards - not used any longer
			0.00f,
			0.00f,
			0.27f, // Infantry card chance
			0.27f, // Archer card chance
			0.27f, // Cavalry card chance
			0.0475f, // Special Infantry
			0.0475f, // Special Archer
			0.0475f, // Special Cavalry
			0.0475f, // Trap 1
			0.0475f, // Trap 2
			0.0475f, // Trap 3
			0.00f, // Tower 1 - not used
			0.00f, // Tower 2 - not used
			0.1f, // Lightning
			0.1f, // Heal
			0.1f, // TimeStop
			0.1f, // Absorption
			0.2f, // Attack
			0.2f, // Defense
			0.2f, // Speed
			0.00f, // Portal
			0.00f, // Mirror
			0.2f, // Training Infantry
			0.2f, // Training Archer
			0.0f, // Training Cavalry
			0.2f, // Conversion
			0.2f, // Black Hole
			0.2f, // Lightning II
			0.2f, // Heal II
			0.1f, // Portal II
			0.1f, // Mirror II
			0.1f, // Time Stop II
			0.1f, // Absorption II
			0.00f, // Wardtower
			0.00f, // Supertower
		};
		
		//Default environment with a random layout
		environment = ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01;
		// Clock-based seed: minute plus second, so it ranges from 0 to 118. At minute 34 and
		// second 56 the seed is 90. Different moments can give the same seed: minute 20 with
		// second 10 and minute 10 with second 20 both give 30. SKIRMISH_TUTORIAL,
		// SKIRMISH_LIGHTNING2 and SKIRMISH_PORTALS2 overwrite it with fixed values.
		envRandSeed = System.DateTime.Now.Minute + System.DateTime.Now.Second;
		
		// mainCards is a one-slot array holding EMPTY. No case below replaces it, so every level
		// leaves this method with that same single entry.
		mainCards = new WindowGame.Cards[1];
		mainCards[0] = WindowGame.Cards.EMPTY;
	
		// Each case overwrites only what differs from the defaults above; a field a case leaves
		// alone keeps its default. WARRIOR7 assigns no cardOddsArray and so keeps the default
		// odds, and CASTLE_SIEGE never fills AIBuildings, leaving all six slots at 0. Every case
		// ends in break, so no settings carry over from one level into the next.
		switch (level) {
			// Tutorial level 1 runs without an AI and scripts seven single-card W_INFANTRY waves
			// instead, under the TUTORIAL game type.
			case (Player.CampaignLevels.TUTORIAL1):
				gameType = WindowGame.GameMode.TUTORIAL;
				AI_type = AIType.NO_AI;
				AISkillPoints = 1;
				// Five one-card wave arrays. Two of them are passed to a second event below, so
				// seven events share these five arrays.
				EventCard[] tutorial1_wave1 = new EventCard[1];
				EventCard[] tutorial1_wave2 = new EventCard[1];
				EventCard[] tutorial1_wave3 = new EventCard[1];
				EventCard[] tutorial1_wave4 = new EventCard[1];
				EventCard[] tutorial1_wave5 = new EventCard[1];
				// The five waves differ only in the second EventCard argument, which takes 2, 1,
				// 3, 0 and 4 across wave1 to wave5, so each value from 0 to 4 appears once.
				tutorial1_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				tutorial1_wave2[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				tutorial1_wave3[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				tutorial1_wave4[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 0);
				tutorial1_wave5[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 4);
				// The first event passes 1 as its first WaveEvent argument and the other six pass
				// 9. The second argument runs 3, 5, 25, 40, 50, 70 and 90 in the order the events
				// are added.
				WaveEvent tutorial1_event1 = new WaveEvent(1, 3.0f, tutorial1_wave1 );
				WaveEvent tutorial1_event2 = new WaveEvent(9, 5.0f, tutorial1_wave2 );
				WaveEvent tutorial1_event3 = new WaveEvent(9, 25.0f, tutorial1_wave3 );
				WaveEvent tutorial1_event4 = new WaveEvent(9, 40.0f, tutorial1_wave4 );
				WaveEvent tutorial1_event5 = new WaveEvent(9, 50.0f, tutorial1_wave5 );
				// Events six and seven take the same array objects as events one and two, not
				// copies. A later change to an element of tutorial1_wave1 or tutorial1_wave2 would
				// therefore show up in both events that hold it.
				WaveEvent tutorial1_event6 = new WaveEvent(9, 70.0f, tutorial1_wave1 );
				WaveEvent tutorial1_event7 = new WaveEvent(9, 90.0f, tutorial1_wave2 );
				// levelEvents is a List, so Add keeps insertion order, and the seven events sit in
				// the list in the order they are added here.
				levelEvents.Add(tutorial1_event1);
				levelEvents.Add(tutorial1_event2);
				levelEvents.Add(tutorial1_event3);
				levelEvents.Add(tutorial1_event4);
				levelEvents.Add(tutorial1_event5);
				levelEvents.Add(tutorial1_event6);
				levelEvents.Add(tutorial1_event7);
			break;
			// Skirmish tutorial: a single scripted wave against no AI, with the player's hand
			// preset to one card.
			case (Player.CampaignLevels.SKIRMISH_TUTORIAL):

			// Assigns the same environment as the default and pins envRandSeed to 10 in place of
			// the clock value, so this level uses the same seed on every load.
			environment = ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01;
			envRandSeed = 10;
			
				// BATTLE with NO_AI. Every case below that switches to BATTLE also sets NO_AI and
				// scripts its opposition through WaveEvents.
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmish_tutorial_wave1 = new EventCard[1];
				skirmish_tutorial_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				
				// Every WaveEvent built in a BATTLE or SIEGE case passes 0 as its first argument,
				// unlike the 1 and 9 used in TUTORIAL1.
				WaveEvent skirmish_tutorial_event1 = new WaveEvent(0, 1.0f, skirmish_tutorial_wave1 );
				levelEvents.Add(skirmish_tutorial_event1);
				
				//Player starts this level with one archer card in hand instead of starting cards
				startingCards.Add(new ArcherCard(0, Global.player.getFaction()));
			// Because startingCards is non-empty, this level's hand differs from the empty default
			// list the other AI levels keep.
			break;
			// Tutorial level 2 scripts building instead of waves. It sets a weak AI_TYPE1 opponent
			// with AIDifficulty 0.1 and one skill point, plus five BuildEvents alternating FARM
			// and BARRACKS1.
			case (Player.CampaignLevels.TUTORIAL2):
				gameType = WindowGame.GameMode.TUTORIAL;
				AI_type = AIType.AI_TYPE1;
				AISkillPoints = 1;
				AIDifficulty = 0.1f;
				// The third BuildEvent argument is 3, 2, 1, 0 and 4 across the five events, each
				// value from 0 to 4 once. The first event passes 2 as its first argument and 0.0
				// as its time; the rest pass 4, with times 5, 15, 25 and 30.
				BuildEvent tutorial2_event1 = new BuildEvent(2, 0.0f, 3, WindowGame.Buildings.FARM);
				BuildEvent tutorial2_event2 = new BuildEvent(4, 5.0f, 2, WindowGame.Buildings.BARRACKS1);
				BuildEvent tutorial2_event3 = new BuildEvent(4, 15.0f, 1, WindowGame.Buildings.FARM);
				BuildEvent tutorial2_event4 = new BuildEvent(4, 25.0f, 0, WindowGame.Buildings.BARRACKS1);
				BuildEvent tutorial2_event5 = new BuildEvent(4, 30.0f, 4, WindowGame.Buildings.FARM);
				levelEvents.Add(tutorial2_event1);
				levelEvents.Add(tutorial2_event2);
				levelEvents.Add(tutorial2_event3);
				levelEvents.Add(tutorial2_event4);
				levelEvents.Add(tutorial2_event5);
			break;
			// LAST_STAND sets neither gameType, AI_type nor AISkillPoints. It stays a VERSUS match
			// against AI_TYPE2 whose skill points equal the player's experience level, and
			// AIAbilities keeps only slot 0.
			case (Player.CampaignLevels.LAST_STAND):
				// Only LAST_STAND, WARRIOR1 and MAGIC1 give AIExtraDelay a non-zero value, 2.0 in
				// each; every other level keeps the default 0.
				AIDifficulty = 0.1f;
				AIExtraDelay = 2.0f;
				// Every case that fills AIBuildings writes all six slots, and in each of them the
				// six values total 5; here that is 2 + 3 + 0 + 0 + 0 + 0. CASTLE_SIEGE is the one
				// case that sets bPredefinedAIStrategy without filling them.
				bPredefinedAIStrategy = true;
				AIBuildings[0] = 2;
				AIBuildings[1] = 3;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// Each cardOddsArray override is a new 36-entry array read by position, in the
				// order labelled on the default array. The default's own entries add up to 3.695,
				// so the values are not bound to sum to 1. Here only index 3, labelled Infantry,
				// is non-zero, at 0.9.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// WARRIOR1 enables slot 3 on top of slot 0, matching AISkillPoints 2. It keeps the
			// same 2 + 3 build order and 2.0 extra delay as LAST_STAND.
			case (Player.CampaignLevels.WARRIOR1):
				AIDifficulty = 0.1f;
				AIExtraDelay = 2.0f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 2;
				AIAbilities[3] = 1;
				AIBuildings[0] = 2;
				AIBuildings[1] = 3;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// Splits 0.5 each between index 3 and index 4, labelled Infantry and Archer on the
				// default array; every other entry is 0.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// Skirmish with two waves: three cards at 1.0, then a single W_CAVALRY card at 25.0.
			// The player starts with one infantry and one cavalry card. The environment assignment
			// repeats the default value.
			case (Player.CampaignLevels.SKIRMISH_CAVALRY):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				// Wave1 mixes two W_ARCHER cards, both with second argument 3, around one
				// W_CAVALRY with 1.
				EventCard[] skirmishCavalry_wave1 = new EventCard[3];
				EventCard[] skirmishCavalry_wave2 = new EventCard[1];
				skirmishCavalry_wave1[0] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				skirmishCavalry_wave1[1] = new EventCard(WindowGame.Cards.W_CAVALRY, 1);
				skirmishCavalry_wave1[2] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				skirmishCavalry_wave2[0] = new EventCard(WindowGame.Cards.W_CAVALRY, 1);
				
				WaveEvent skirmishCavalry_event1 = new WaveEvent(0, 1.0f, skirmishCavalry_wave1 );
				WaveEvent skirmishCavalry_event2 = new WaveEvent(0, 25.0f, skirmishCavalry_wave2 );
				levelEvents.Add(skirmishCavalry_event1);
				levelEvents.Add(skirmishCavalry_event2);
				
				// In every case, the first Card argument counts up from 0 in the order the cards
				// are added. Each card also receives Global.player.getFaction(), which is read
				// again for every card.
				startingCards.Add(new InfantryCard(0, Global.player.getFaction()));
				startingCards.Add(new CavalryCard(1, Global.player.getFaction()));
			break;
			// Knowledge cave: an AI with both kinds of reinforcement, resources (resourceTime 5.0,
			// gold 15) and cards (start 50.0, intervals 80, 100 and 150, drawn from three W_ unit
			// types).
			case (Player.CampaignLevels.W_KNOWLEDGE_CAVE):
				AIDifficulty = 0.1f;
				// In every case that sets interval1, interval2 and interval3, they rise in that
				// order; here that is 80 < 100 < 150.
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 50.0f;
				aiReinforcements.interval1 = 80.0f;
				aiReinforcements.interval2 = 100.0f;
				aiReinforcements.interval3 = 150.0f;
				// cardTypes is only appended to, never assigned, so these calls rely on the
				// AIReinforcements constructor having created the list. A null list would throw
				// NullReferenceException here.
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_CAVALRY);
				bPredefinedAIStrategy = true;
				// AISkillPoints 3 matches the three enabled slots 0, 3 and 4.
				AISkillPoints = 3;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIBuildings[0] = 2;
				AIBuildings[1] = 3;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// Three equal 0.3 entries at indices 3, 4 and 5, labelled Infantry, Archer and
				// Cavalry on the default.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.3f,
					0.3f,
					0.3f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// WARRIOR2 has the same abilities, skill points and build order as the knowledge cave,
			// but no reinforcements and no extra delay.
			case (Player.CampaignLevels.WARRIOR2):
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 3;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIBuildings[0] = 2;
				AIBuildings[1] = 3;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// Weights indices 3 and 5 at 0.45 each and index 4 at 0.1; these three add to 1.0.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.45f,
					0.1f,
					0.45f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// Single six-card wave: two W_INFANTRY with second arguments 1 and 3, then four
			// W_ARCHER alternating 0 and 4. The player holds two cavalry and two archer cards.
			case (Player.CampaignLevels.SKIRMISH_RPS):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmishRPS_wave1 = new EventCard[6];
				skirmishRPS_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				skirmishRPS_wave1[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				skirmishRPS_wave1[2] = new EventCard(WindowGame.Cards.W_ARCHER, 0);
				skirmishRPS_wave1[3] = new EventCard(WindowGame.Cards.W_ARCHER, 4);
				skirmishRPS_wave1[4] = new EventCard(WindowGame.Cards.W_ARCHER, 0);
				skirmishRPS_wave1[5] = new EventCard(WindowGame.Cards.W_ARCHER, 4);
				// All six cards go into one event at 1.0, built with the three-argument overload.
				WaveEvent skirmishRPS_event1 = new WaveEvent(0, 1.0f, skirmishRPS_wave1 );
				levelEvents.Add(skirmishRPS_event1);
				
				startingCards.Add(new CavalryCard(0, Global.player.getFaction()));
				startingCards.Add(new CavalryCard(1, Global.player.getFaction()));
				startingCards.Add(new ArcherCard(2, Global.player.getFaction()));
				startingCards.Add(new ArcherCard(3, Global.player.getFaction()));
			break;
			// AISkillPoints 4 matches the four enabled slots 0, 1, 3 and 4; WARRIOR3 adds slot 1
			// to WARRIOR2's set.
			case (Player.CampaignLevels.WARRIOR3):
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 4;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIBuildings[0] = 2;
				AIBuildings[1] = 3;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// 0.4, 0.3 and 0.3 across indices 3, 4 and 5.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.4f,
					0.3f,
					0.3f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// AISkillPoints 7 matches the seven enabled slots 0, 1, 3, 4, 5, 8 and 30, and
			// AIDifficulty rises from 0.1 to 0.5.
			case (Player.CampaignLevels.WARRIOR4):
				AIDifficulty = 0.5f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 7;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[5] = 1;
				AIAbilities[8] = 1;
				AIAbilities[30] = 1;
				AIBuildings[0] = 2;
				AIBuildings[1] = 3;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// Puts 0.6 on indices 6 and 7, labelled Special Infantry and Special Archer, next
				// to 0.1 and 0.3 on indices 3 and 4; the four add to 1.6.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.1f,
					0.3f,
					0.0f,
					0.6f,
					0.6f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};//Level 4 has some traps to deal with
				// Five enemy traps, one at each x from 0 to 4 on row y = 7. Many later cases
				// repeat this same row. Each list starts empty for every call, so the rows never
				// stack between levels.
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// Tower skirmish: wave1 of four mixed cards at 1.0, then wave2 of six cards twice, at
			// 25.0 and 30.0. The player holds archers, towers and traps.
			case (Player.CampaignLevels.SKIRMISH_TOWER):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmishTower_wave1 = new EventCard[4];
				EventCard[] skirmishTower_wave2 = new EventCard[6];
				skirmishTower_wave1[0] = new EventCard(WindowGame.Cards.W_ARCHER, 2);
				skirmishTower_wave1[1] = new EventCard(WindowGame.Cards.W_CAVALRY, 2);
				skirmishTower_wave1[2] = new EventCard(WindowGame.Cards.W_ARCHER, 2);
				skirmishTower_wave1[3] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				
				skirmishTower_wave2[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishTower_wave2[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishTower_wave2[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishTower_wave2[3] = new EventCard(WindowGame.Cards.W_ARCHER, 2);
				skirmishTower_wave2[4] = new EventCard(WindowGame.Cards.W_ARCHER, 2);
				skirmishTower_wave2[5] = new EventCard(WindowGame.Cards.W_CAVALRY, 2);
				
				// event2 and event3 both hold skirmishTower_wave2, the same array object, so the
				// repeated wave is not independent of the first.
				WaveEvent skirmishTower_event1 = new WaveEvent(0, 1.0f, skirmishTower_wave1 );
				WaveEvent skirmishTower_event2 = new WaveEvent(0, 25.0f, skirmishTower_wave2 );
				WaveEvent skirmishTower_event3 = new WaveEvent(0, 30.0f, skirmishTower_wave2 );
				levelEvents.Add(skirmishTower_event1);
				levelEvents.Add(skirmishTower_event2);
				levelEvents.Add(skirmishTower_event3);
				
				// Seven starting cards numbered 0 to 6: two ArcherCard, two TowerCard and three
				// TrapCard.
				startingCards.Add(new ArcherCard(0, Global.player.getFaction()));
				startingCards.Add(new ArcherCard(1, Global.player.getFaction()));
				startingCards.Add(new TowerCard(2, Global.player.getFaction()));
				startingCards.Add(new TowerCard(3, Global.player.getFaction()));
				startingCards.Add(new TrapCard(4, Global.player.getFaction()));
				startingCards.Add(new TrapCard(5, Global.player.getFaction()));
				startingCards.Add(new TrapCard(6, Global.player.getFaction()));
			break;
			// Resource reinforcements only, with gold 8 and resourceTime 5.0. bCards is never set
			// here, so card reinforcements keep whatever the AIReinforcements constructor gives.
			case (Player.CampaignLevels.W_INVASION):
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 8;
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 6 matches slots 0, 1, 2, 3, 4 and 30.
				AISkillPoints = 6;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[2] = 1;
				AIAbilities[30] = 1;
				// A 1 + 4 build order in place of the 2 + 3 used by the earlier warrior levels,
				// still totalling 5.
				AIBuildings[0] = 1;
				AIBuildings[1] = 4;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// 0.7 on index 3 and 0.3 on index 5; index 4 is 0.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.7f,
					0.0f,
					0.3f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// WARRIOR5 repeats W_INVASION's reinforcement and build settings. It raises
			// AIDifficulty to 0.5, swaps ability slot 2 for slot 7 and adds the five-trap row.
			case (Player.CampaignLevels.WARRIOR5):
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 8;
				AIDifficulty = 0.5f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 6 matches slots 0, 1, 3, 4, 7 and 30.
				AISkillPoints = 6;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[7] = 1;
				AIAbilities[30] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 4;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// 0.5 on indices 10 and 11, labelled Trap 2 and Trap 3, with 0.1 and 0.4 on
				// indices 3 and 4.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.1f,
					0.4f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};//Level 5 has some traps to deal with
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// Artillery skirmish: one wave of eleven identical W_INFANTRY cards with second
			// argument 2, built with the four-argument WaveEvent overload. The player holds towers
			// and artillery.
			case (Player.CampaignLevels.SKIRMISH_ARTILLERY):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmishArtillery_wave1 = new EventCard[11];
				skirmishArtillery_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishArtillery_wave1[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishArtillery_wave1[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishArtillery_wave1[3] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishArtillery_wave1[4] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishArtillery_wave1[5] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishArtillery_wave1[6] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishArtillery_wave1[7] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishArtillery_wave1[8] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishArtillery_wave1[9] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishArtillery_wave1[10] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				
				// The fourth argument here is 5.0. Across this method, the WaveEvents that pass
				// one use 0.5, 1.0, 3.0, 5.0 or 7.0; the rest use the three-argument overload.
				WaveEvent skirmishArtillery_event1 = new WaveEvent(0, 1.0f, skirmishArtillery_wave1, 5.0f );
				levelEvents.Add(skirmishArtillery_event1);
				
				// Five cards numbered 0 to 4: two TowerCard2, two ArtilleryCard and one
				// ArtilleryCard2.
				startingCards.Add(new TowerCard2(0, Global.player.getFaction()));
				startingCards.Add(new TowerCard2(1, Global.player.getFaction()));
				startingCards.Add(new ArtilleryCard(2, Global.player.getFaction()));
				startingCards.Add(new ArtilleryCard(3, Global.player.getFaction()));
				startingCards.Add(new ArtilleryCard2(4, Global.player.getFaction()));
			break;
			// Despite SKIRMISH in its name, this case leaves gameType and AI_type at their VERSUS
			// and AI_TYPE2 defaults. It configures an AI opponent with traps rather than scripted
			// waves, so it later gets a flag icon, not a katana.
			case (Player.CampaignLevels.SKIRMISH_NK2):
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 5;
				AIDifficulty = 0.6f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 11 matches slot 0 plus the ten slots switched on below: 1, 3, 4,
				// 7, 10, 11, 15, 16, 23 and 30.
				AISkillPoints = 11;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[7] = 1;
				AIAbilities[10] = 1;
				AIAbilities[30] = 1;
				AIAbilities[11] = 1;
				AIAbilities[15] = 1;
				AIAbilities[16] = 1;
				AIAbilities[23] = 1;
				// Build order 1 + 3 + 0 + 0 + 0 + 1, totalling 5, the first to put a building in
				// slot 5.
				AIBuildings[0] = 1;
				AIBuildings[1] = 3;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 0;
				AIBuildings[5] = 1;
				// 0.95 on indices 10 and 11 (Trap 2, Trap 3), 0.9 on 23 and 24 (Training Infantry,
				// Training Archer), and 0.05 on index 3.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.05f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.95f,
					0.95f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// Card reinforcements only, with W_TOWER2 as the single card type and a start time of
			// 10.0. bResources is not set, so no resource amounts are given.
			case (Player.CampaignLevels.WARRIOR6):
				aiReinforcements.bEnabled = true;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 70.0f;
				aiReinforcements.interval2 = 100.0f;
				aiReinforcements.interval3 = 180.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_TOWER2);
				AIDifficulty = 0.7f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 9 matches slot 0 plus the eight listed: 1, 2, 3, 4, 5, 6, 8 and 9.
				AISkillPoints = 9;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[5] = 1;
				AIAbilities[6] = 1;
				AIAbilities[8] = 1;
				AIAbilities[9] = 1;
				AIAbilities[2] = 1;
				AIBuildings[0] = 2;
				AIBuildings[1] = 3;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// Odds spread over six entries: 0.1 and 0.35 on 3 and 4, 0.15 on 6 and 7, and 0.4
				// on 8 and 9.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.1f,
					0.35f,
					0.0f,
					0.15f,
					0.15f,
					0.4f,
					0.4f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				// Same five-trap row on y = 7 as WARRIOR4 and WARRIOR5.
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// WARRIOR7 assigns no cardOddsArray, so it keeps the default odds set before the
			// switch. Its gold of 30 is the largest gold value any case gives aiReinforcements.
			case (Player.CampaignLevels.WARRIOR7):
				AIDifficulty = 0.8f;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 30;
				bPredefinedAIStrategy = true;
				// AISkillPoints 12 matches slot 0 plus the eleven listed: 1 through 10, and 30.
				AISkillPoints = 12;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[5] = 1;
				AIAbilities[6] = 1;
				AIAbilities[7] = 1;
				AIAbilities[8] = 1;
				AIAbilities[9] = 1;
				AIAbilities[10] = 1;
				AIAbilities[2] = 1;
				AIAbilities[30] = 1;
				// Build order 0 + 5: every building goes to slot 1.
				AIBuildings[0] = 0;
				AIBuildings[1] = 5;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
			break;
			// Clan challenge: five waves at 1.0, 10.0, 10.0, 5.0 and 5.0, plus nine starting cards
			// covering units, traps, towers and artillery.
			case (Player.CampaignLevels.W_CLAN_CHALLENGE):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] clanChallenge1_wave1 = new EventCard[5];
				EventCard[] clanChallenge1_wave2 = new EventCard[1];
				EventCard[] clanChallenge1_wave3 = new EventCard[2];
				EventCard[] clanChallenge1_wave4 = new EventCard[4];
				EventCard[] clanChallenge1_wave5 = new EventCard[1];
				clanChallenge1_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				clanChallenge1_wave1[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				clanChallenge1_wave1[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				clanChallenge1_wave1[3] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				clanChallenge1_wave1[4] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				clanChallenge1_wave2[0] = new EventCard(WindowGame.Cards.W_CAVALRY, 0);
				clanChallenge1_wave3[0] = new EventCard(WindowGame.Cards.W_CAVALRY, 1);
				clanChallenge1_wave3[1] = new EventCard(WindowGame.Cards.W_CAVALRY, 3);
				clanChallenge1_wave4[0] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				clanChallenge1_wave4[1] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				clanChallenge1_wave4[2] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				clanChallenge1_wave4[3] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				clanChallenge1_wave5[0] = new EventCard(WindowGame.Cards.W_CAVALRY, 0);
				// Fourth arguments across the five events are 3.0, none, 0.5, 1.0 and none; events
				// with none use the three-argument overload.
				WaveEvent clanChallenge1_event1 = new WaveEvent(0, 1.0f, clanChallenge1_wave1, 3.0f );
				WaveEvent clanChallenge1_event2 = new WaveEvent(0, 10.0f, clanChallenge1_wave2 );
				WaveEvent clanChallenge1_event3 = new WaveEvent(0, 10.0f, clanChallenge1_wave3, 0.5f );
				WaveEvent clanChallenge1_event4 = new WaveEvent(0, 5.0f, clanChallenge1_wave4, 1.0f );
				WaveEvent clanChallenge1_event5 = new WaveEvent(0, 5.0f, clanChallenge1_wave5 );
				levelEvents.Add(clanChallenge1_event1);
				levelEvents.Add(clanChallenge1_event2);
				levelEvents.Add(clanChallenge1_event3);
				levelEvents.Add(clanChallenge1_event4);
				levelEvents.Add(clanChallenge1_event5);
				
				// Nine cards numbered 0 to 8, one of each type listed.
				startingCards.Add(new InfantryCard(0, Global.player.getFaction()));
				startingCards.Add(new ArcherCard(1, Global.player.getFaction()));
				startingCards.Add(new CavalryCard(2, Global.player.getFaction()));
				startingCards.Add(new TrapCard(3, Global.player.getFaction()));
				startingCards.Add(new TowerCard(4, Global.player.getFaction()));
				startingCards.Add(new ArtilleryCard(5, Global.player.getFaction()));
				startingCards.Add(new TrapCard2(6, Global.player.getFaction()));
				startingCards.Add(new TowerCard2(7, Global.player.getFaction()));
				startingCards.Add(new ArtilleryCard2(8, Global.player.getFaction()));

			break;
			// First winter level. It sets one ability beyond slot 0 (slot 24), matching
			// AISkillPoints 2. Its build order, 1 + 2 + 1 + 1, is the first to use slots 2 and 3.
			case (Player.CampaignLevels.KNOWLEDGE1):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 2;
				AIAbilities[24] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 2;
				AIBuildings[2] = 1;
				AIBuildings[3] = 1;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// 0.9 on index 3 (Infantry) and 0.9 on index 14 (Lightning).
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// AISkillPoints 4 matches slots 0, 4, 24 and 28; the build order repeats KNOWLEDGE1's.
			case (Player.CampaignLevels.KNOWLEDGE2):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 4;
				AIAbilities[4] = 1;
				AIAbilities[24] = 1;
				AIAbilities[28] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 2;
				AIBuildings[2] = 1;
				AIBuildings[3] = 1;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// 0.5 on each of indices 3, 5, 14 and 16 (Infantry, Cavalry, Lightning, TimeStop).
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// Lightning skirmish: all four events receive the same two-card wave array, with times
			// 1, 15, 23 and 25 written as integer literals. The player holds two archers and two
			// lightning cards.
			case (Player.CampaignLevels.SKIRMISH_LIGHTNING1):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmishLightning1_wave1 = new EventCard[2];
				skirmishLightning1_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				skirmishLightning1_wave1[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);

				WaveEvent skirmishLightning1_event1 = new WaveEvent(0, 1, skirmishLightning1_wave1 );
				WaveEvent skirmishLightning1_event2 = new WaveEvent(0, 15, skirmishLightning1_wave1 );
				WaveEvent skirmishLightning1_event3 = new WaveEvent(0, 23, skirmishLightning1_wave1 );
				WaveEvent skirmishLightning1_event4 = new WaveEvent(0, 25, skirmishLightning1_wave1 );
				
				levelEvents.Add(skirmishLightning1_event1);
				levelEvents.Add(skirmishLightning1_event2);
				levelEvents.Add(skirmishLightning1_event3);
				levelEvents.Add(skirmishLightning1_event4);
				
				startingCards.Add(new ArcherCard(0, Global.player.getFaction()));
				startingCards.Add(new ArcherCard(1, Global.player.getFaction()));
				startingCards.Add(new LightningCard(2, Global.player.getFaction()));
				startingCards.Add(new LightningCard(3, Global.player.getFaction()));
			break;
			// Card reinforcements of K_TRAINING_ARCHER only, starting at 10.0 with intervals 40,
			// 50 and 70; no resources.
			case (Player.CampaignLevels.KNOWLEDGE3):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 40.0f;
				aiReinforcements.interval2 = 50.0f;
				aiReinforcements.interval3 = 70.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_ARCHER);
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 4 matches slots 0, 3, 24 and 27.
				AISkillPoints = 4;
				AIAbilities[3] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 2;
				AIBuildings[2] = 1;
				AIBuildings[3] = 1;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// 0.2 and 0.8 on indices 3 and 4, plus 0.9 on index 15 (Heal).
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.2f,
					0.8f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// Three-wave skirmish; each wave holds three W_INFANTRY sharing one second-argument
			// value (1, 3, then 2) and uses fourth argument 0.5. The player holds two ArcherCard
			// and two ArcherSpecialCard.
			case (Player.CampaignLevels.SKIRMISH_NEW):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] NewSkirmish_wave1 = new EventCard[3];
				EventCard[] NewSkirmish_wave2 = new EventCard[3];
				EventCard[] NewSkirmish_wave3 = new EventCard[3];
				NewSkirmish_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				NewSkirmish_wave1[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				NewSkirmish_wave1[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				NewSkirmish_wave2[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				NewSkirmish_wave2[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				NewSkirmish_wave2[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				NewSkirmish_wave3[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				NewSkirmish_wave3[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				NewSkirmish_wave3[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);


				// The times here run 3, 1, 3, so the second WaveEvent argument does not rise in
				// add order in every case; NK3 below runs 3, 45, 30, 25.
				WaveEvent NewSkirmish_event1 = new WaveEvent(0, 3, NewSkirmish_wave1, 0.5f );
				WaveEvent NewSkirmish_event2 = new WaveEvent(0, 1, NewSkirmish_wave2, 0.5f );
				WaveEvent NewSkirmish_event3 = new WaveEvent(0, 3, NewSkirmish_wave3, 0.5f );	

				levelEvents.Add(NewSkirmish_event1);
				levelEvents.Add(NewSkirmish_event2);
				levelEvents.Add(NewSkirmish_event3);
				
				startingCards.Add(new ArcherCard(0, Global.player.getFaction()));
				startingCards.Add(new ArcherCard(1, Global.player.getFaction()));
				startingCards.Add(new ArcherSpecialCard(2, Global.player.getFaction()));
				startingCards.Add(new ArcherSpecialCard(3, Global.player.getFaction()));
			break;
			// NK3 passes nk3_wave2 to both the second and the fourth event. The player holds a
			// cavalry card, attack, defense and speed cards, and three TowerCard2.
			case (Player.CampaignLevels.SKIRMISH_NK3):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] nk3_wave1 = new EventCard[6];
				EventCard[] nk3_wave2 = new EventCard[8];
				EventCard[] nk3_wave3 = new EventCard[3];
				nk3_wave1[0] = new EventCard(WindowGame.Cards.W_ARCHER, 2);
				nk3_wave1[1] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				nk3_wave1[2] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				nk3_wave1[3] = new EventCard(WindowGame.Cards.W_ARCHER, 2);
				nk3_wave1[4] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				nk3_wave1[5] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				nk3_wave2[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				nk3_wave2[1] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				nk3_wave2[2] = new EventCard(WindowGame.Cards.W_CAVALRY, 2);
				nk3_wave2[3] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				nk3_wave2[4] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				nk3_wave2[5] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				nk3_wave2[6] = new EventCard(WindowGame.Cards.W_ARCHER, 4);
				nk3_wave2[7] = new EventCard(WindowGame.Cards.W_ARCHER, 0);
				nk3_wave3[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				nk3_wave3[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				nk3_wave3[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);

				WaveEvent nk3_event1 = new WaveEvent(0, 3, nk3_wave1 );
				WaveEvent nk3_event2 = new WaveEvent(0, 45, nk3_wave2 );
				WaveEvent nk3_event3 = new WaveEvent(0, 30, nk3_wave3 );
				WaveEvent nk3_event4 = new WaveEvent(0, 25, nk3_wave2 );
				levelEvents.Add(nk3_event1);
				levelEvents.Add(nk3_event2);
				levelEvents.Add(nk3_event3);
				levelEvents.Add(nk3_event4);
				
				startingCards.Add(new CavalryCard(0, Global.player.getFaction()));
				startingCards.Add(new AttackCard(1, Global.player.getFaction()));
				startingCards.Add(new DefenseCard(2, Global.player.getFaction()));
				startingCards.Add(new SpeedCard(3, Global.player.getFaction()));
				startingCards.Add(new TowerCard2(4, Global.player.getFaction()));
				startingCards.Add(new TowerCard2(5, Global.player.getFaction()));
				startingCards.Add(new TowerCard2(6, Global.player.getFaction()));
			break;
			// Ability cave: all three resource amounts at 15 and card reinforcements from eleven
			// types, starting at 10.0 with intervals 15, 30 and 50. It pairs these with
			// AIDifficulty 0.8 and 30 skill points.
			case (Player.CampaignLevels.K_ABACUS_CAVE):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.mana = 15;
				aiReinforcements.cookies = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 15.0f;
				aiReinforcements.interval2 = 30.0f;
				aiReinforcements.interval3 = 50.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_LIGHTNING);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_HEAL);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_ATTACK);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_DEFENSE);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_SPEED);
				AIDifficulty = 0.8f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 30 matches slot 0 plus the 29 slots switched on below.
				AISkillPoints = 30;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[5] = 1;
				AIAbilities[8] = 1;
				AIAbilities[6] = 1;
				AIAbilities[9] = 1;
				AIAbilities[7] = 1;
				AIAbilities[10] = 1;
				AIAbilities[2] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[28] = 1;
				AIAbilities[29] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[34] = 1;
				AIAbilities[35] = 1;
				AIAbilities[26] = 1;
				AIAbilities[30] = 1;
				AIAbilities[31] = 1;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIAbilities[15] = 1;
				AIAbilities[16] = 1;
				AIAbilities[12] = 1;
				AIAbilities[23] = 1;
				AIAbilities[13] = 1;
				// Build order 1 + 1 + 1 + 1 + 0 + 1, one building in every slot except slot 4.
				AIBuildings[0] = 1;
				AIBuildings[1] = 1;
				AIBuildings[2] = 1;
				AIBuildings[3] = 1;
				AIBuildings[4] = 0;
				AIBuildings[5] = 1;
				// Matches the default for indices 0 to 22. From index 23 on, it puts 0.25 on 23,
				// 24 and 26, 0.5 on 28 and 0 on the rest, unlike the default's 0.2 and 0.1 values
				// there.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.27f,
					0.27f,
					0.27f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0f,
					0.0f,
					0.1f,
					0.1f,
					0.1f,
					0.1f,
					0.2f,
					0.2f,
					0.2f,
					0.0f,
					0.0f,
					0.25f,
					0.25f,
					0.0f,
					0.25f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				// Five-trap row again. K_SCEPTER_CAVE, M_ALCHEMY_CAVE, M_CLOAK_CAVE, MAGIC10 and
				// FINAL_SECRET repeat this case's odds table, and all of them also add the same
				// trap row.
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// Cookie-only resource reinforcements (20) and K_TRAINING_INFANTRY card
			// reinforcements.
			case (Player.CampaignLevels.KNOWLEDGE4):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.cookies = 20;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 70.0f;
				aiReinforcements.interval2 = 100.0f;
				aiReinforcements.interval3 = 150.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_INFANTRY);
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 8 matches slot 0 plus 24, 25, 28, 30, 31, 32 and 34.
				AISkillPoints = 8;
				AIAbilities[24] = 1;
				AIAbilities[28] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[34] = 1;
				AIAbilities[30] = 1;
				AIAbilities[31] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 2;
				AIBuildings[2] = 0;
				AIBuildings[3] = 2;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// 0.9 on index 3, 0.1 on 14 (Lightning), and 0.45 on 18 (Attack) and 20 (Speed).
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.1f,
					0.0f,
					0.0f,
					0.0f,
					0.45f,
					0.0f,
					0.45f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// NK4: three two-card waves at 3, 30 and 40, each with fourth argument 0.5. The player
			// holds infantry, special infantry and a BlackHoleCard.
			case (Player.CampaignLevels.SKIRMISH_NK4):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] nk4_wave1 = new EventCard[2];
				EventCard[] nk4_wave2 = new EventCard[2];
				EventCard[] nk4_wave3 = new EventCard[2];
				nk4_wave1[0] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				nk4_wave1[1] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				nk4_wave2[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				nk4_wave2[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				nk4_wave3[0] = new EventCard(WindowGame.Cards.W_CAVALRY, 1);
				nk4_wave3[1] = new EventCard(WindowGame.Cards.W_CAVALRY, 3);

				WaveEvent nk4_event1 = new WaveEvent(0, 3, nk4_wave1, 0.5f );
				WaveEvent nk4_event2 = new WaveEvent(0, 30, nk4_wave2, 0.5f );
				WaveEvent nk4_event3 = new WaveEvent(0, 40, nk4_wave3, 0.5f );
				
				levelEvents.Add(nk4_event1);
				levelEvents.Add(nk4_event2);
				levelEvents.Add(nk4_event3);
				
				startingCards.Add(new InfantryCard(0, Global.player.getFaction()));
				startingCards.Add(new InfantryCard(1, Global.player.getFaction()));
				startingCards.Add(new InfantrySpecialCard(2, Global.player.getFaction()));
				startingCards.Add(new InfantrySpecialCard(3, Global.player.getFaction()));
				startingCards.Add(new BlackHoleCard(4, Global.player.getFaction()));
			break;
			// Cookie resources (20) plus card reinforcements drawn from K_TRAINING_CAVALRY and
			// K_DEFENSE.
			case (Player.CampaignLevels.KNOWLEDGE5):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.cookies = 20;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 40.0f;
				aiReinforcements.interval2 = 70.0f;
				aiReinforcements.interval3 = 100.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_DEFENSE);
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 9 matches slot 0 plus 1, 4, 24, 25, 28, 30, 31 and 33.
				AISkillPoints = 9;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[24] = 1;
				AIAbilities[28] = 1;
				AIAbilities[25] = 1;
				AIAbilities[33] = 1;
				AIAbilities[31] = 1;
				AIAbilities[30] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 2;
				AIBuildings[2] = 0;
				AIBuildings[3] = 2;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// 0.9 on index 5 (Cavalry), 0.5 on 16 (TimeStop) and 19 (Defense); index 3 is 0.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// KNOWLEDGE6 gives all three resources (gold 20, cookies 20, mana 10) and K_SPEED card
			// reinforcements, with intervals 30, 50 and 100.
			case (Player.CampaignLevels.KNOWLEDGE6):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 20;
				aiReinforcements.cookies = 20;
				aiReinforcements.mana = 10;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 30.0f;
				aiReinforcements.interval2 = 50.0f;
				aiReinforcements.interval3 = 100.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_SPEED);
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 10;
				AIAbilities[1] = 1;
				AIAbilities[24] = 1;
				AIAbilities[28] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[34] = 1;
				AIAbilities[31] = 1;
				AIAbilities[30] = 1;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 2;
				AIBuildings[2] = 0;
				AIBuildings[3] = 1;
				AIBuildings[4] = 0;
				AIBuildings[5] = 1;
				// 0.9 on indices 3, 14 and 28 (Infantry, Lightning, Lightning II).
				cardOddsArray = new float[] {
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// NK5: one five-card mixed wave at 3 with fourth argument 1.0. The player holds a
			// cavalry card, a special cavalry card, a SpeedCard and a BlackHoleCard.
			case (Player.CampaignLevels.SKIRMISH_NK5):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] nk5_wave1 = new EventCard[5];
				nk5_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				nk5_wave1[1] = new EventCard(WindowGame.Cards.W_ARCHER, 4);
				nk5_wave1[2] = new EventCard(WindowGame.Cards.W_CAVALRY, 0);
				nk5_wave1[3] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				nk5_wave1[4] = new EventCard(WindowGame.Cards.W_CAVALRY, 3);

				WaveEvent nk5_event1 = new WaveEvent(0, 3, nk5_wave1, 1.0f );
				
				levelEvents.Add(nk5_event1);
				
				startingCards.Add(new CavalryCard(0, Global.player.getFaction()));
				startingCards.Add(new CavalrySpecialCard(1, Global.player.getFaction()));
				startingCards.Add(new SpeedCard(2, Global.player.getFaction()));
				startingCards.Add(new BlackHoleCard(3, Global.player.getFaction()));
			break;
			// W_TOWER2 card reinforcements with gold 10 and cookies 20.
			case (Player.CampaignLevels.KNOWLEDGE7):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 10;
				aiReinforcements.cookies = 20;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 40.0f;
				aiReinforcements.interval2 = 70.0f;
				aiReinforcements.interval3 = 150.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_TOWER2);
				AIDifficulty = 0.8f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 12 matches slot 0 plus the eleven listed: 1, 3, 6, 9, 24, 25, 27,
				// 30, 31, 32 and 33.
				AISkillPoints = 12;
				AIAbilities[3] = 1;
				AIAbilities[1] = 1;
				AIAbilities[6] = 1;
				AIAbilities[9] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[31] = 1;
				AIAbilities[30] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 2;
				AIBuildings[2] = 0;
				AIBuildings[3] = 2;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// Seven non-zero entries: 0.1 and 0.6 on 3 and 4, 0.3 on 8 and 9, 0.1 on 15, and
				// 0.45 on 18 and 19.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.1f,
					0.6f,
					0.0f,
					0.0f,
					0.0f,
					0.3f,
					0.3f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.1f,
					0.0f,
					0.0f,
					0.45f,
					0.45f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// NK6: the second and fourth events both receive nk6_wave2, each with fourth argument
			// 5.0. Besides the waves, the enemy starts with one tower at (2, 6).
			case (Player.CampaignLevels.SKIRMISH_NK6):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] nk6_wave1 = new EventCard[1];
				EventCard[] nk6_wave2 = new EventCard[5];
				EventCard[] nk6_wave3 = new EventCard[3];
				nk6_wave1[0] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				nk6_wave2[0] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				nk6_wave2[1] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				nk6_wave2[2] = new EventCard(WindowGame.Cards.W_ARCHER, 4);
				nk6_wave2[3] = new EventCard(WindowGame.Cards.W_ARCHER, 2);
				nk6_wave2[4] = new EventCard(WindowGame.Cards.W_ARCHER, 0);
				nk6_wave3[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				nk6_wave3[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				nk6_wave3[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);

				WaveEvent nk6_event1 = new WaveEvent(0, 3, nk6_wave1 );
				WaveEvent nk6_event2 = new WaveEvent(0, 25, nk6_wave2, 5.0f );
				WaveEvent nk6_event3 = new WaveEvent(0, 35, nk6_wave3 );
				WaveEvent nk6_event4 = new WaveEvent(0, 20, nk6_wave2, 5.0f );
				levelEvents.Add(nk6_event1);
				levelEvents.Add(nk6_event2);
				levelEvents.Add(nk6_event3);
				levelEvents.Add(nk6_event4);
				
				// Five non-unit cards, numbered 0 to 4.
				startingCards.Add(new ConversionCard(0, Global.player.getFaction()));
				startingCards.Add(new AttackCard(1, Global.player.getFaction()));
				startingCards.Add(new DefenseCard(2, Global.player.getFaction()));
				startingCards.Add(new SpeedCard(3, Global.player.getFaction()));
				startingCards.Add(new MirrorCard(4, Global.player.getFaction()));
				enemyStartingTowers.Add(new Vector2(2, 6));
			break;
			// K_SCEPTER_CAVE assigns the same values as K_ABACUS_CAVE field for field, environment
			// included. The two are separate copies, so an edit to one does not reach the other.
			case (Player.CampaignLevels.K_SCEPTER_CAVE):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.mana = 15;
				aiReinforcements.cookies = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 15.0f;
				aiReinforcements.interval2 = 30.0f;
				aiReinforcements.interval3 = 50.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_LIGHTNING);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_HEAL);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_ATTACK);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_DEFENSE);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_SPEED);
				AIDifficulty = 0.8f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 30;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[5] = 1;
				AIAbilities[8] = 1;
				AIAbilities[6] = 1;
				AIAbilities[9] = 1;
				AIAbilities[7] = 1;
				AIAbilities[10] = 1;
				AIAbilities[2] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[28] = 1;
				AIAbilities[29] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[34] = 1;
				AIAbilities[35] = 1;
				AIAbilities[26] = 1;
				AIAbilities[30] = 1;
				AIAbilities[31] = 1;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIAbilities[15] = 1;
				AIAbilities[16] = 1;
				AIAbilities[12] = 1;
				AIAbilities[23] = 1;
				AIAbilities[13] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 1;
				AIBuildings[2] = 1;
				AIBuildings[3] = 1;
				AIBuildings[4] = 0;
				AIBuildings[5] = 1;
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.27f,
					0.27f,
					0.27f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0f,
					0.0f,
					0.1f,
					0.1f,
					0.1f,
					0.1f,
					0.2f,
					0.2f,
					0.2f,
					0.0f,
					0.0f,
					0.25f,
					0.25f,
					0.0f,
					0.25f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// KNOWLEDGE8: gold-only resources and K_CONVERSION card reinforcements.
			case (Player.CampaignLevels.KNOWLEDGE8):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 10;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 30.0f;
				aiReinforcements.interval2 = 50.0f;
				aiReinforcements.interval3 = 80.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_CONVERSION);
				AIDifficulty = 0.8f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 13 matches slot 0 plus the twelve slots 24 through 35.
				AISkillPoints = 13;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[28] = 1;
				AIAbilities[29] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[34] = 1;
				AIAbilities[35] = 1;
				AIAbilities[26] = 1;
				AIAbilities[31] = 1;
				AIAbilities[30] = 1;
				// Build order 0 + 0 + 2 + 3, leaving slots 0 and 1 empty.
				AIBuildings[0] = 0;
				AIBuildings[1] = 0;
				AIBuildings[2] = 2;
				AIBuildings[3] = 3;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// 0.9 on index 3, 0.4 on 17 (Absorption) and 0.2 on 18, 19 and 20 (Attack,
				// Defense, Speed).
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.4f,
					0.2f,
					0.2f,
					0.2f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			case (Player.CampaignLevels.KNOWLEDGE9):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.cookies = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 30.0f;
				aiReinforcements.interval2 = 50.0f;
				aiReinforcements.interval3 = 80.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_CONVERSION);
				AIDifficulty = 0.8f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 16 matches slot 0 plus 1, 5, 8 and 24 through 35.
				AISkillPoints = 16;
				AIAbilities[1] = 1;
				AIAbilities[5] = 1;
				AIAbilities[8] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[28] = 1;
				AIAbilities[29] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[34] = 1;
				AIAbilities[35] = 1;
				AIAbilities[26] = 1;
				AIAbilities[31] = 1;
				AIAbilities[30] = 1;
				AIBuildings[0] = 0;
				AIBuildings[1] = 1;
				AIBuildings[2] = 1;
				AIBuildings[3] = 3;
				AIBuildings[4] = 0;
				AIBuildings[5] = 0;
				// 0.95 on indices 6 and 7 (Special Infantry, Special Archer) and 0.05 on 3, with
				// the same values at 17 to 20 as KNOWLEDGE8.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.05f,
					0.0f,
					0.0f,
					0.95f,
					0.95f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.4f,
					0.2f,
					0.2f,
					0.2f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			case (Player.CampaignLevels.KNOWLEDGE10):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.cookies = 15;
				aiReinforcements.mana = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 30.0f;
				aiReinforcements.interval2 = 50.0f;
				aiReinforcements.interval3 = 80.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_TOWER2);
				AIDifficulty = 0.8f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 20 matches slot 0 plus 1, 3, 4, 6, 9, 11, 17 and 24 through 35.
				AISkillPoints = 20;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[6] = 1;
				AIAbilities[9] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[28] = 1;
				AIAbilities[29] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[34] = 1;
				AIAbilities[35] = 1;
				AIAbilities[26] = 1;
				AIAbilities[31] = 1;
				AIAbilities[30] = 1;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIBuildings[0] = 0;
				AIBuildings[1] = 1;
				AIBuildings[2] = 0;
				AIBuildings[3] = 3;
				AIBuildings[4] = 0;
				AIBuildings[5] = 1;
				// Eleven non-zero entries: 0.3 on 3 to 5, 0.1 on 14 to 16 and on 18 to 20, 0.4 on
				// 17 and 0.9 on 28.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.3f,
					0.3f,
					0.3f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.1f,
					0.1f,
					0.1f,
					0.4f,
					0.1f,
					0.1f,
					0.1f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// Knowledge clan challenge: three events receive the wave1 array, each with fourth
			// argument 7.0.
			case (Player.CampaignLevels.K_CLAN_CHALLENGE):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] clanChallenge2_wave1 = new EventCard[2];
				EventCard[] clanChallenge2_wave2 = new EventCard[2];
				EventCard[] clanChallenge2_wave3 = new EventCard[3];
				EventCard[] clanChallenge2_wave4 = new EventCard[3];
				clanChallenge2_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				clanChallenge2_wave1[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 4);
				clanChallenge2_wave2[0] = new EventCard(WindowGame.Cards.W_ARCHER, 2);
				clanChallenge2_wave2[1] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				clanChallenge2_wave3[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				clanChallenge2_wave3[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				clanChallenge2_wave3[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				clanChallenge2_wave4[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 0);
				clanChallenge2_wave4[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 0);
				clanChallenge2_wave4[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 0);
				WaveEvent clanChallenge2_event1 = new WaveEvent(0, 1.0f, clanChallenge2_wave1, 7.0f );
				WaveEvent clanChallenge2_event2 = new WaveEvent(0, 5.0f, clanChallenge2_wave1, 7.0f );
				WaveEvent clanChallenge2_event3 = new WaveEvent(0, 5.0f, clanChallenge2_wave1, 7.0f );
				WaveEvent clanChallenge2_event4 = new WaveEvent(0, 15.0f, clanChallenge2_wave2, 1.0f );
				WaveEvent clanChallenge2_event5 = new WaveEvent(0, 30.0f, clanChallenge2_wave3, 0.5f );
				WaveEvent clanChallenge2_event6 = new WaveEvent(0, 10.0f, clanChallenge2_wave4, 0.5f );
				levelEvents.Add(clanChallenge2_event1);
				levelEvents.Add(clanChallenge2_event2);
				levelEvents.Add(clanChallenge2_event3);
				levelEvents.Add(clanChallenge2_event4);
				levelEvents.Add(clanChallenge2_event5);
				levelEvents.Add(clanChallenge2_event6);
				
				// Nine cards numbered 0 to 8: the three basic units, their special versions, and
				// attack, defense and speed.
				startingCards.Add(new InfantryCard(0, Global.player.getFaction()));
				startingCards.Add(new ArcherCard(1, Global.player.getFaction()));
				startingCards.Add(new CavalryCard(2, Global.player.getFaction()));
				startingCards.Add(new InfantrySpecialCard(3, Global.player.getFaction()));
				startingCards.Add(new ArcherSpecialCard(4, Global.player.getFaction()));
				startingCards.Add(new CavalrySpecialCard(5, Global.player.getFaction()));
				startingCards.Add(new AttackCard(6, Global.player.getFaction()));
				startingCards.Add(new DefenseCard(7, Global.player.getFaction()));
				startingCards.Add(new SpeedCard(8, Global.player.getFaction()));
				
				// Player traps at (3, 1) and (4, 2), and enemy towers at (2, 4) and (1, 4), placed
				// before the battle starts.
				startingTraps.Add(new Vector2(3, 1));
				startingTraps.Add(new Vector2(4, 2));
				enemyStartingTowers.Add(new Vector2(2, 4));
				enemyStartingTowers.Add(new Vector2(1, 4));
				
			break;
			// First jungle level: slot 11 is its one ability beyond slot 0, matching AISkillPoints
			// 2, and it gets the 2.0 extra delay. Its build order, 1 + 2 + 0 + 0 + 1 + 1, is the
			// first to use slot 4.
			case (Player.CampaignLevels.MAGIC1):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				AIDifficulty = 0.1f;
				AIExtraDelay = 2.0f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 2;
				AIAbilities[11] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 2;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 1;
				AIBuildings[5] = 1;
				// 0.9 on index 3 and 0.9 on index 26 (Conversion).
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			case (Player.CampaignLevels.MAGIC2):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 3 matches slots 0, 11 and 17.
				AISkillPoints = 3;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 2;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 1;
				AIBuildings[5] = 1;
				// 0.9 on index 3 and 0.5 on 26 and 28 (Conversion, Lightning II).
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// MAGIC3: gold and mana resources plus card reinforcements of W_INFANTRY and W_ARCHER;
			// AISkillPoints 4 matches slots 0, 3, 11 and 17.
			case (Player.CampaignLevels.MAGIC3):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.mana = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 30.0f;
				aiReinforcements.interval2 = 50.0f;
				aiReinforcements.interval3 = 80.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 4;
				AIAbilities[3] = 1;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 1;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 1;
				AIBuildings[5] = 2;
				// 0.5 on indices 3 and 4 and 0.9 on 26.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// Pins envRandSeed to 138, outside the 0 to 118 range the clock-based seed can reach.
			case (Player.CampaignLevels.SKIRMISH_LIGHTNING2):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				envRandSeed = 138;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmishLightning2_wave1 = new EventCard[3];
				skirmishLightning2_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				skirmishLightning2_wave1[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				skirmishLightning2_wave1[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);

				WaveEvent skirmishLightning2_event1 = new WaveEvent(0, 2, skirmishLightning2_wave1, 1.0f );
				
				levelEvents.Add(skirmishLightning2_event1);
				
				startingCards.Add(new CavalryCard(0, Global.player.getFaction()));
				startingCards.Add(new CavalryCard(1, Global.player.getFaction()));
				startingCards.Add(new CavalryCard(2, Global.player.getFaction()));
				startingCards.Add(new LightningCard2(3, Global.player.getFaction()));
			break;
			case (Player.CampaignLevels.MAGIC4):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.mana = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 30.0f;
				aiReinforcements.interval2 = 50.0f;
				aiReinforcements.interval3 = 80.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_CAVALRY);
				// AIDifficulty 0.9 with AISkillPoints 6, matching slots 0, 3, 4, 11, 12 and 17.
				AIDifficulty = 0.9f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 6;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIAbilities[12] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 1;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 1;
				AIBuildings[5] = 2;
				// 0.4, 0.3 and 0.3 on indices 3 to 5, and 0.5 on 26 and 28.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.4f,
					0.3f,
					0.3f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// Portals skirmish 1: a two-card wave at 2. The player holds two PortalCard and also
			// starts with traps at (4, 1) and (4, 2).
			case (Player.CampaignLevels.SKIRMISH_PORTALS1):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmishPortals1_wave1 = new EventCard[2];
				skirmishPortals1_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 0);
				skirmishPortals1_wave1[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);

				WaveEvent skirmishPortals1_event1 = new WaveEvent(0, 2, skirmishPortals1_wave1 );
				
				levelEvents.Add(skirmishPortals1_event1);
				
				startingCards.Add(new PortalCard(0, Global.player.getFaction()));
				startingCards.Add(new PortalCard(1, Global.player.getFaction()));
				startingTraps.Add(new Vector2(4, 1));
				startingTraps.Add(new Vector2(4, 2));
			break;
			case (Player.CampaignLevels.SKIRMISH_PORTALS2):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				// Pins envRandSeed to 378, also outside the clock seed's 0 to 118 range.
				envRandSeed = 378;
				
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmishPortals2_wave1 = new EventCard[5];
				EventCard[] skirmishPortals2_wave2 = new EventCard[4];
				skirmishPortals2_wave1[0] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				skirmishPortals2_wave1[1] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				skirmishPortals2_wave1[2] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				skirmishPortals2_wave1[3] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				skirmishPortals2_wave1[4] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				skirmishPortals2_wave2[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				skirmishPortals2_wave2[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				skirmishPortals2_wave2[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				skirmishPortals2_wave2[3] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);

				// The first and third events receive the same skirmishPortals2_wave1 array.
				WaveEvent skirmishPortals2_event1 = new WaveEvent(0, 3, skirmishPortals2_wave1 );
				WaveEvent skirmishPortals2_event2 = new WaveEvent(0, 10, skirmishPortals2_wave2 );
				WaveEvent skirmishPortals2_event3 = new WaveEvent(0, 15, skirmishPortals2_wave1 );
				
				levelEvents.Add(skirmishPortals2_event1);
				levelEvents.Add(skirmishPortals2_event2);
				levelEvents.Add(skirmishPortals2_event3);
				
				startingCards.Add(new TowerCard(0, Global.player.getFaction()));
				startingCards.Add(new ArcherCard(1, Global.player.getFaction()));
				startingCards.Add(new AttackCard(2, Global.player.getFaction()));
				startingCards.Add(new PortalCard(3, Global.player.getFaction()));
				startingCards.Add(new PortalCard(4, Global.player.getFaction()));
			break;
			case (Player.CampaignLevels.SKIRMISH_PORTALS3):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmishPortals3_wave1 = new EventCard[2];
				EventCard[] skirmishPortals3_wave2 = new EventCard[2];
				skirmishPortals3_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				skirmishPortals3_wave1[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				skirmishPortals3_wave2[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				skirmishPortals3_wave2[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);

				// Two two-card waves at 2 and 35, both with fourth argument 5.0.
				WaveEvent skirmishPortals3_event1 = new WaveEvent(0, 2, skirmishPortals3_wave1, 5.0f );
				WaveEvent skirmishPortals3_event2 = new WaveEvent(0, 35, skirmishPortals3_wave2, 5.0f );
				
				levelEvents.Add(skirmishPortals3_event1);
				levelEvents.Add(skirmishPortals3_event2);
				
				startingCards.Add(new PortalCard(0, Global.player.getFaction()));
				startingCards.Add(new PortalCard(1, Global.player.getFaction()));
				startingCards.Add(new TimeStopCard(2, Global.player.getFaction()));
				startingCards.Add(new LightningCard(3, Global.player.getFaction()));
			break;
			// M_ALCHEMY_CAVE matches K_ABACUS_CAVE except for the jungle environment and its build
			// order, 0 + 1 + 1 + 1 + 1 + 1, which moves one building from slot 0 to slot 4.
			case (Player.CampaignLevels.M_ALCHEMY_CAVE):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.mana = 15;
				aiReinforcements.cookies = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 15.0f;
				aiReinforcements.interval2 = 30.0f;
				aiReinforcements.interval3 = 50.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_LIGHTNING);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_HEAL);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_ATTACK);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_DEFENSE);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_SPEED);
				AIDifficulty = 0.8f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 30;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[5] = 1;
				AIAbilities[8] = 1;
				AIAbilities[6] = 1;
				AIAbilities[9] = 1;
				AIAbilities[7] = 1;
				AIAbilities[10] = 1;
				AIAbilities[2] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[28] = 1;
				AIAbilities[29] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[34] = 1;
				AIAbilities[35] = 1;
				AIAbilities[26] = 1;
				AIAbilities[30] = 1;
				AIAbilities[31] = 1;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIAbilities[15] = 1;
				AIAbilities[16] = 1;
				AIAbilities[12] = 1;
				AIAbilities[23] = 1;
				AIAbilities[13] = 1;
				AIBuildings[0] = 0;
				AIBuildings[1] = 1;
				AIBuildings[2] = 1;
				AIBuildings[3] = 1;
				AIBuildings[4] = 1;
				AIBuildings[5] = 1;
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.27f,
					0.27f,
					0.27f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0f,
					0.0f,
					0.1f,
					0.1f,
					0.1f,
					0.1f,
					0.2f,
					0.2f,
					0.2f,
					0.0f,
					0.0f,
					0.25f,
					0.25f,
					0.0f,
					0.25f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			case (Player.CampaignLevels.MAGIC5):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.cookies = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 30.0f;
				aiReinforcements.interval2 = 50.0f;
				aiReinforcements.interval3 = 80.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 10 matches slot 0 plus 3, 11, 12, 17, 23, 24, 27, 30 and 31.
				AISkillPoints = 10;
				AIAbilities[3] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[30] = 1;
				AIAbilities[31] = 1;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIAbilities[12] = 1;
				AIAbilities[23] = 1;
				AIBuildings[0] = 0;
				AIBuildings[1] = 1;
				AIBuildings[2] = 0;
				AIBuildings[3] = 1;
				AIBuildings[4] = 1;
				AIBuildings[5] = 2;
				// 0.9 on indices 4, 15 and 26 (Archer, Heal, Conversion); index 3 is 0.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			case (Player.CampaignLevels.MAGIC6):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 10;
				aiReinforcements.mana = 15;
				aiReinforcements.cookies = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 30.0f;
				aiReinforcements.interval2 = 50.0f;
				aiReinforcements.interval3 = 80.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_ATTACK);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_DEFENSE);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_SPEED);
				// 1.0 is the highest AIDifficulty any case sets and equals the default; every
				// other AI case lowers it.
				AIDifficulty = 1.0f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 17 matches slot 0 plus the sixteen listed slots.
				AISkillPoints = 17;
				AIAbilities[3] = 1;
				AIAbilities[1] = 1;
				AIAbilities[6] = 1;
				AIAbilities[9] = 1;
				AIAbilities[24] = 1;
				AIAbilities[25] = 1;
				AIAbilities[27] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[34] = 1;
				AIAbilities[35] = 1;
				AIAbilities[30] = 1;
				AIAbilities[31] = 1;
				AIAbilities[11] = 1;
				AIAbilities[12] = 1;
				AIAbilities[23] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 2;
				AIBuildings[2] = 0;
				AIBuildings[3] = 1;
				AIBuildings[4] = 0;
				AIBuildings[5] = 1;
				// 0.5 on 4, 8 and 9, 0.1 on 15, 0.3 on 18 to 20 and 0.9 on 26.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.1f,
					0.0f,
					0.0f,
					0.3f,
					0.3f,
					0.3f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
			break;
			// Black hole skirmish: one six-card wave at 2 alternating W_INFANTRY and W_CAVALRY.
			// The player holds two archers, a portal and a black hole card.
			case (Player.CampaignLevels.SKIRMISH_BLACK_HOLE):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmishBlackHole_wave1 = new EventCard[6];
				skirmishBlackHole_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				skirmishBlackHole_wave1[1] = new EventCard(WindowGame.Cards.W_CAVALRY, 1);
				skirmishBlackHole_wave1[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				skirmishBlackHole_wave1[3] = new EventCard(WindowGame.Cards.W_CAVALRY, 1);
				skirmishBlackHole_wave1[4] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				skirmishBlackHole_wave1[5] = new EventCard(WindowGame.Cards.W_CAVALRY, 1);
				
				WaveEvent skirmishBlackHole_event1 = new WaveEvent(0, 2, skirmishBlackHole_wave1 );
				
				levelEvents.Add(skirmishBlackHole_event1);
				
				startingCards.Add(new ArcherCard(0, Global.player.getFaction()));
				startingCards.Add(new ArcherCard(1, Global.player.getFaction()));
				startingCards.Add(new PortalCard(2, Global.player.getFaction()));
				startingCards.Add(new BlackHoleCard(3, Global.player.getFaction()));
			break;
			// MAGIC7: mana-only resources and M_LIGHTNING card reinforcements. AISkillPoints 7
			// matches slots 0, 11, 12, 13, 15, 16 and 23.
			case (Player.CampaignLevels.MAGIC7):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.mana = 10;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 25.0f;
				aiReinforcements.interval2 = 50.0f;
				aiReinforcements.interval3 = 80.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_LIGHTNING);
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 7;
				AIAbilities[11] = 1;
				AIAbilities[15] = 1;
				AIAbilities[16] = 1;
				AIAbilities[12] = 1;
				AIAbilities[13] = 1;
				AIAbilities[23] = 1;
				// Build order 0 + 0 + 0 + 0 + 2 + 3, using only slots 4 and 5.
				AIBuildings[0] = 0;
				AIBuildings[1] = 0;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 2;
				AIBuildings[5] = 3;
				// No unit entries at all; only indices 23, 24 and 26 are non-zero, at 0.5 each.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.5f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// MAGIC8: resource reinforcements only. AISkillPoints 10 matches slot 0 plus 1, 7, 10,
			// 11, 12, 13, 15, 16 and 23.
			case (Player.CampaignLevels.MAGIC8):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.mana = 10;
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 10;
				AIAbilities[1] = 1;
				AIAbilities[7] = 1;
				AIAbilities[10] = 1;
				AIAbilities[11] = 1;
				AIAbilities[15] = 1;
				AIAbilities[16] = 1;
				AIAbilities[12] = 1;
				AIAbilities[13] = 1;
				AIAbilities[23] = 1;
				AIBuildings[0] = 0;
				AIBuildings[1] = 1;
				AIBuildings[2] = 0;
				AIBuildings[3] = 0;
				AIBuildings[4] = 1;
				AIBuildings[5] = 3;
				// 0.05 on 3, 0.95 on 10 and 11, and 0.5 on 23, 24 and 26.
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.05f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.95f,
					0.95f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.5f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// Mirror skirmish: two archer waves at 2, then a third wave of M_SPIRIT cards. That
			// third wave is the only wave in this method built from a non-W_ card.
			case (Player.CampaignLevels.SKIRMISH_MIRROR):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmishMirror_wave1 = new EventCard[3];
				EventCard[] skirmishMirror_wave2 = new EventCard[3];
				EventCard[] skirmishMirror_wave3 = new EventCard[3];
				skirmishMirror_wave1[0] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				skirmishMirror_wave1[1] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				skirmishMirror_wave1[2] = new EventCard(WindowGame.Cards.W_ARCHER, 1);
				skirmishMirror_wave2[0] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				skirmishMirror_wave2[1] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				skirmishMirror_wave2[2] = new EventCard(WindowGame.Cards.W_ARCHER, 3);
				skirmishMirror_wave3[0] = new EventCard(WindowGame.Cards.M_SPIRIT, 2);
				skirmishMirror_wave3[1] = new EventCard(WindowGame.Cards.M_SPIRIT, 2);
				skirmishMirror_wave3[2] = new EventCard(WindowGame.Cards.M_SPIRIT, 2);

				WaveEvent skirmishMirror_event1 = new WaveEvent(0, 2, skirmishMirror_wave1 );
				WaveEvent skirmishMirror_event2 = new WaveEvent(0, 2, skirmishMirror_wave2 );
				WaveEvent skirmishMirror_event3 = new WaveEvent(0, 15, skirmishMirror_wave3, 0.5f );
				
				levelEvents.Add(skirmishMirror_event1);
				levelEvents.Add(skirmishMirror_event2);
				levelEvents.Add(skirmishMirror_event3);
				
				// Seven cards numbered 0 to 6: three MirrorCard, three PortalCard and a
				// TimeStopCard.
				startingCards.Add(new MirrorCard(0, Global.player.getFaction()));
				startingCards.Add(new MirrorCard(1, Global.player.getFaction()));
				startingCards.Add(new MirrorCard(2, Global.player.getFaction()));
				startingCards.Add(new PortalCard(3, Global.player.getFaction()));
				startingCards.Add(new PortalCard(4, Global.player.getFaction()));
				startingCards.Add(new PortalCard(5, Global.player.getFaction()));
				startingCards.Add(new TimeStopCard(6, Global.player.getFaction()));
			break;
			case (Player.CampaignLevels.SKIRMISH_SOMETHING):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] skirmishSomething_wave1 = new EventCard[3];
				skirmishSomething_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				skirmishSomething_wave1[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				skirmishSomething_wave1[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);

				// Both events receive the same three-card array, at 2 and 50, with fourth argument
				// 0.5.
				WaveEvent skirmishSomething_event1 = new WaveEvent(0, 2, skirmishSomething_wave1, 0.5f );
				WaveEvent skirmishSomething_event2 = new WaveEvent(0, 50, skirmishSomething_wave1, 0.5f );
				
				levelEvents.Add(skirmishSomething_event1);
				levelEvents.Add(skirmishSomething_event2);
				
				startingCards.Add(new LightningCard(0, Global.player.getFaction()));
				startingCards.Add(new TimeStopCard(1, Global.player.getFaction()));
				startingCards.Add(new MirrorCard(2, Global.player.getFaction()));
				startingCards.Add(new BlackHoleCard(3, Global.player.getFaction()));
			break;
			// M_CLOAK_CAVE matches K_ABACUS_CAVE field for field except for the jungle
			// environment.
			case (Player.CampaignLevels.M_CLOAK_CAVE):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.mana = 15;
				aiReinforcements.cookies = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 15.0f;
				aiReinforcements.interval2 = 30.0f;
				aiReinforcements.interval3 = 50.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_LIGHTNING);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_HEAL);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_ATTACK);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_DEFENSE);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_SPEED);
				AIDifficulty = 0.8f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 30;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[5] = 1;
				AIAbilities[8] = 1;
				AIAbilities[6] = 1;
				AIAbilities[9] = 1;
				AIAbilities[7] = 1;
				AIAbilities[10] = 1;
				AIAbilities[2] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[28] = 1;
				AIAbilities[29] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[34] = 1;
				AIAbilities[35] = 1;
				AIAbilities[26] = 1;
				AIAbilities[30] = 1;
				AIAbilities[31] = 1;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIAbilities[15] = 1;
				AIAbilities[16] = 1;
				AIAbilities[12] = 1;
				AIAbilities[23] = 1;
				AIAbilities[13] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 1;
				AIBuildings[2] = 1;
				AIBuildings[3] = 1;
				AIBuildings[4] = 0;
				AIBuildings[5] = 1;
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.27f,
					0.27f,
					0.27f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0f,
					0.0f,
					0.1f,
					0.1f,
					0.1f,
					0.1f,
					0.2f,
					0.2f,
					0.2f,
					0.0f,
					0.0f,
					0.25f,
					0.25f,
					0.0f,
					0.25f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			case (Player.CampaignLevels.MAGIC9):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.mana = 15;
				aiReinforcements.cookies = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 30.0f;
				aiReinforcements.interval2 = 50.0f;
				aiReinforcements.interval3 = 100.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				AIDifficulty = 0.1f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 17 matches slot 0 plus the sixteen listed slots.
				AISkillPoints = 17;
				AIAbilities[3] = 1;
				AIAbilities[1] = 1;
				AIAbilities[2] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[26] = 1;
				AIAbilities[30] = 1;
				AIAbilities[31] = 1;
				AIAbilities[11] = 1;
				AIAbilities[15] = 1;
				AIAbilities[16] = 1;
				AIAbilities[12] = 1;
				AIAbilities[13] = 1;
				AIAbilities[23] = 1;
				AIBuildings[0] = 0;
				AIBuildings[1] = 1;
				AIBuildings[2] = 0;
				AIBuildings[3] = 1;
				AIBuildings[4] = 1;
				AIBuildings[5] = 2;
				// MAGIC8's odds plus 0.9 on index 18 (Attack).
				cardOddsArray = new float[] {
					0.0f,
					0.0f,
					0.0f,
					0.05f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.95f,
					0.95f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.9f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.5f,
					0.5f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// MAGIC10 matches K_ABACUS_CAVE except for the jungle environment and an interval3 of
			// 70.0 instead of 50.0.
			case (Player.CampaignLevels.MAGIC10):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.mana = 15;
				aiReinforcements.cookies = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 15.0f;
				aiReinforcements.interval2 = 30.0f;
				aiReinforcements.interval3 = 70.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_LIGHTNING);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_HEAL);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_ATTACK);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_DEFENSE);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_SPEED);
				AIDifficulty = 0.8f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 30;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[5] = 1;
				AIAbilities[8] = 1;
				AIAbilities[6] = 1;
				AIAbilities[9] = 1;
				AIAbilities[7] = 1;
				AIAbilities[10] = 1;
				AIAbilities[2] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[28] = 1;
				AIAbilities[29] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[34] = 1;
				AIAbilities[35] = 1;
				AIAbilities[26] = 1;
				AIAbilities[30] = 1;
				AIAbilities[31] = 1;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIAbilities[15] = 1;
				AIAbilities[16] = 1;
				AIAbilities[12] = 1;
				AIAbilities[23] = 1;
				AIAbilities[13] = 1;
				AIBuildings[0] = 1;
				AIBuildings[1] = 1;
				AIBuildings[2] = 1;
				AIBuildings[3] = 1;
				AIBuildings[4] = 0;
				AIBuildings[5] = 1;
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.27f,
					0.27f,
					0.27f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0f,
					0.0f,
					0.1f,
					0.1f,
					0.1f,
					0.1f,
					0.2f,
					0.2f,
					0.2f,
					0.0f,
					0.0f,
					0.25f,
					0.25f,
					0.0f,
					0.25f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			// Magic clan challenge: the three-card wave1 array is passed to three of the four
			// events, each with fourth argument 0.5.
			case (Player.CampaignLevels.M_CLAN_CHALLENGE):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01;
				gameType = WindowGame.GameMode.BATTLE;
				AI_type = AIType.NO_AI;
				EventCard[] clanChallenge3_wave1 = new EventCard[3];
				EventCard[] clanChallenge3_wave2 = new EventCard[2];
				clanChallenge3_wave1[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 2);
				clanChallenge3_wave1[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 3);
				clanChallenge3_wave1[2] = new EventCard(WindowGame.Cards.W_INFANTRY, 1);
				clanChallenge3_wave2[0] = new EventCard(WindowGame.Cards.W_INFANTRY, 0);
				clanChallenge3_wave2[1] = new EventCard(WindowGame.Cards.W_INFANTRY, 4);
				WaveEvent clanChallenge3_event1 = new WaveEvent(0, 1.0f, clanChallenge3_wave1, 0.5f );
				WaveEvent clanChallenge3_event2 = new WaveEvent(0, 40.0f, clanChallenge3_wave2, 0.5f );
				WaveEvent clanChallenge3_event3 = new WaveEvent(0, 1.0f, clanChallenge3_wave1, 0.5f );
				WaveEvent clanChallenge3_event4 = new WaveEvent(0, 15.0f, clanChallenge3_wave1, 0.5f );
				levelEvents.Add(clanChallenge3_event1);
				levelEvents.Add(clanChallenge3_event2);
				levelEvents.Add(clanChallenge3_event3);
				levelEvents.Add(clanChallenge3_event4);
				
				// Eight spell cards numbered 0 to 7.
				startingCards.Add(new LightningCard(0, Global.player.getFaction()));
				startingCards.Add(new LightningCard2(1, Global.player.getFaction()));
				startingCards.Add(new HealCard(2, Global.player.getFaction()));
				startingCards.Add(new HealCard2(3, Global.player.getFaction()));
				startingCards.Add(new AbsorptionCard2(4, Global.player.getFaction()));
				startingCards.Add(new PortalCard(5, Global.player.getFaction()));
				startingCards.Add(new BlackHoleCard(6, Global.player.getFaction()));
				startingCards.Add(new MirrorCard(7, Global.player.getFaction()));
				
				// Two enemy traps stacked in one column, at (3, 5) and (3, 6).
				enemyStartingTraps.Add(new Vector2(3, 5));
				enemyStartingTraps.Add(new Vector2(3, 6));
			break;
			// Castle siege: the only SIEGE case, against AI_TYPE1. It fills neither AIBuildings
			// nor cardOddsArray, so those keep their all-zero and default values.
			case (Player.CampaignLevels.CASTLE_SIEGE):
				gameType = WindowGame.GameMode.SIEGE;
				AI_type = AIType.AI_TYPE1;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 15;
				aiReinforcements.mana = 15;
				aiReinforcements.cookies = 15;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 5.0f;
				aiReinforcements.interval2 = 10.0f;
				aiReinforcements.interval3 = 25.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_LIGHTNING);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_HEAL);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_ATTACK);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_DEFENSE);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_SPEED);
				AIDifficulty = 0.3f;
				bPredefinedAIStrategy = true;
				// AISkillPoints 9 matches slot 0 plus 1, 2, 5, 6, 7, 8, 9 and 35.
				AISkillPoints = 9;
				AIAbilities[1] = 1;
				AIAbilities[2] = 1;
				AIAbilities[5] = 1;
				AIAbilities[8] = 1;
				AIAbilities[6] = 1;
				AIAbilities[9] = 1;
				AIAbilities[7] = 1;
				AIAbilities[35] = 1;
				// Uses a WaveEvent overload whose third argument is an int (5 or 10) instead of an
				// EventCard array; these four are the only WaveEvents here built without explicit
				// cards.
				WaveEvent castleSeigeEvent1 = new WaveEvent(0, 30, 5, 5.0f );
				WaveEvent castleSeigeEvent2 = new WaveEvent(0, 30, 10, 5.0f );
				WaveEvent castleSeigeEvent3 = new WaveEvent(0, 50, 10, 5.0f );
				WaveEvent castleSeigeEvent4 = new WaveEvent(0, 50, 10, 5.0f );
				levelEvents.Add(castleSeigeEvent1);
				levelEvents.Add(castleSeigeEvent2);
				levelEvents.Add(castleSeigeEvent3);
				levelEvents.Add(castleSeigeEvent4);
				
				// Eight enemy traps, at x 0, 2 and 4 on row 5 and on the full row 7, plus two
				// towers at x 1 and 3 on row 6.
				enemyStartingTraps.Add(new Vector2(0, 5));
				enemyStartingTraps.Add(new Vector2(2, 5));
				enemyStartingTraps.Add(new Vector2(4, 5));
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
				
				enemyStartingTowers.Add(new Vector2(1, 6));
				enemyStartingTowers.Add(new Vector2(3, 6));
			break;
			// FINAL_SECRET is the only case using ENVIRONMENT_SKY, with gold 25 and cookies 25
			// alongside mana 15.
			case (Player.CampaignLevels.FINAL_SECRET):
				environment = ButtonLevel.EnvironmentType.ENVIRONMENT_SKY;
				aiReinforcements.bEnabled = true;
				aiReinforcements.bResources = true;
				aiReinforcements.resourceTime = 5.0f;
				aiReinforcements.gold = 25;
				aiReinforcements.mana = 15;
				aiReinforcements.cookies = 25;
				aiReinforcements.bCards = true;
				aiReinforcements.cardStartTime = 10.0f;
				aiReinforcements.interval1 = 15.0f;
				aiReinforcements.interval2 = 30.0f;
				aiReinforcements.interval3 = 50.0f;
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.W_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_LIGHTNING);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.M_HEAL);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_INFANTRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_ARCHER);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_TRAINING_CAVALRY);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_ATTACK);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_DEFENSE);
				aiReinforcements.cardTypes.Add(WindowGame.Cards.K_SPEED);
				AIDifficulty = 0.8f;
				bPredefinedAIStrategy = true;
				AISkillPoints = 30;
				AIAbilities[3] = 1;
				AIAbilities[4] = 1;
				AIAbilities[1] = 1;
				AIAbilities[5] = 1;
				AIAbilities[8] = 1;
				AIAbilities[6] = 1;
				AIAbilities[9] = 1;
				AIAbilities[7] = 1;
				AIAbilities[10] = 1;
				AIAbilities[2] = 1;
				AIAbilities[24] = 1;
				AIAbilities[27] = 1;
				AIAbilities[28] = 1;
				AIAbilities[29] = 1;
				AIAbilities[25] = 1;
				AIAbilities[32] = 1;
				AIAbilities[33] = 1;
				AIAbilities[34] = 1;
				AIAbilities[35] = 1;
				AIAbilities[26] = 1;
				AIAbilities[30] = 1;
				AIAbilities[31] = 1;
				AIAbilities[11] = 1;
				AIAbilities[17] = 1;
				AIAbilities[15] = 1;
				AIAbilities[16] = 1;
				AIAbilities[12] = 1;
				AIAbilities[23] = 1;
				AIAbilities[13] = 1;
				// Build order 0 + 2 + 0 + 2 + 0 + 1, totalling 5.
				AIBuildings[0] = 0;
				AIBuildings[1] = 2;
				AIBuildings[2] = 0;
				AIBuildings[3] = 2;
				AIBuildings[4] = 0;
				AIBuildings[5] = 1;
				cardOddsArray = new float[] { 
					0.0f,
					0.0f,
					0.0f,
					0.27f,
					0.27f,
					0.27f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0475f,
					0.0f,
					0.0f,
					0.1f,
					0.1f,
					0.1f,
					0.1f,
					0.2f,
					0.2f,
					0.2f,
					0.0f,
					0.0f,
					0.25f,
					0.25f,
					0.0f,
					0.25f,
					0.0f,
					0.5f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f,
					0.0f
				};
				// The player's own five traps fill row y = 0, facing the enemy's five on row y =
				// 7.
				startingTraps.Add(new Vector2(0, 0));
				startingTraps.Add(new Vector2(1, 0));
				startingTraps.Add(new Vector2(2, 0));
				startingTraps.Add(new Vector2(3, 0));
				startingTraps.Add(new Vector2(4, 0));
				enemyStartingTraps.Add(new Vector2(0, 7));
				enemyStartingTraps.Add(new Vector2(1, 7));
				enemyStartingTraps.Add(new Vector2(2, 7));
				enemyStartingTraps.Add(new Vector2(3, 7));
				enemyStartingTraps.Add(new Vector2(4, 7));
			break;
			
			// Levels with no case of their own keep every default from before the switch.
			default:
			break;
		}

		// Runs after the switch because cases change gameType. The icon therefore reflects the
		// final mode: flag names for TUTORIAL, VERSUS and any other mode, katana names for
		// SURVIVAL and BATTLE.
		if (gameType == WindowGame.GameMode.TUTORIAL) {
			// Each branch repeats the same faction test: SAMURAI_DOGS gets the red variant and any
			// other faction the blue one.
			if (Global.player.getFaction() == Player.Factions.SAMURAI_DOGS) {
				iconTexture = "flag_red";
			} else {
				iconTexture = "flag_blue";
			}
		}
		else if (gameType == WindowGame.GameMode.VERSUS) {
			if (Global.player.getFaction() == Player.Factions.SAMURAI_DOGS) {
				iconTexture = "flag_red";
			} else {
				iconTexture = "flag_blue";
			}
		}
		else if (gameType == WindowGame.GameMode.SURVIVAL) {
			if (Global.player.getFaction() == Player.Factions.SAMURAI_DOGS) {
				iconTexture = "katana_red";
			} else {
				iconTexture = "katana_blue";
			}
		}
		else if (gameType == WindowGame.GameMode.BATTLE) {
			if (Global.player.getFaction() == Player.Factions.SAMURAI_DOGS) {
				iconTexture = "katana_red";
			} else {
				iconTexture = "katana_blue";
			}
		}
		else {
			if (Global.player.getFaction() == Player.Factions.SAMURAI_DOGS) {
				iconTexture = "flag_red";
			} else {
				iconTexture = "flag_blue";
			}
		}
	}
}
