// This solver assumes that campfire is ALWAYS playable.

public class AICardSolver_Trap : AICardSolver {
    private int selLane;
    private int selSlot;

    private readonly bool DRAW_SECTION_PROGRESS = false;
    private readonly bool DRAW_COVER_LANES = false;
    private readonly bool DRAW_LANE_RATING = false;

    // Player Unit Coverage Efficiency table
    private float[][] baseModifier = new float[][] {
                // Dontknow | Mage | Slave (Under the hood Kid) | Runner | Turret | Knight | Grenadiier | Giant 
            new float[] { 0, 000, 000, 000, 75, 85, 95, 125 }, // Melee: Dontknow | Mage | Knight
            new float[] { 0, 000, 000, 00, 70, 80, 90, 120 }, // Archer: Campfire
            new float[] { 0, 000, 000, 00, 80, 90, 100, 130 }, // Cavalry: Runner
    };

	private readonly float BASIC_LANE_EFFICIENCY = 10.0f;
	private float[] laneEfficiency = new float[NUM_OF_LANES];
	private int[] laneSlot = new int[] { LAST_SLOT, LAST_SLOT, LAST_SLOT, LAST_SLOT, LAST_SLOT };
	private int[] player_pop = new int[NUM_OF_LANES];
	private int[] ai_pop = new int[NUM_OF_LANES];

	public AICardSolver_Trap(AIController _AI, WindowGame.Cards _card) : base(_AI, _card) {
	}

	public override void calculateEfficiency() {
        // Put the rest of the basic Unit on their lane efficiencies.
        generateLaneEfficiencies();

        // Aggregate the lane efficiency into one efficiency.
        // Also, decide the target lane.
        aggregate();
	}

    // This function assigns efficiency for each lane for the card.
    public void generateLaneEfficiencies() {
		// Allocate the initial setup.
        for (int i = 0; i < NUM_OF_LANES; i++) {
			// These arrays are fields reused on every call, so each lane is reset to the base
			// score of 10 and no slot before units are counted.
			player_pop[i] = 0;
			ai_pop[i] = 0;
			laneEfficiency[i] = BASIC_LANE_EFFICIENCY;
			laneSlot[i] = LAST_SLOT;
        }

		// Get lane efficiency from units for each lane.
        for (int lane = 0; lane < NUM_OF_LANES; lane++) {
            for (int i = 0; i < AICardSolver.unitData[lane].Count; i++) {
                Unit unit = AICardSolver.unitData[lane][i].getRef();
                
                // In which section is the unit?
                // Trap is on one of the next 3 slots.
                int section = getSection((int) unit.getPosX());
                float sectionProgress = getSectionPercentage((int) unit.getPosX());
                float bonusEfficiency = 0f;
                float mod = 0f;

				// The card unit type is Basic.
				switch(unit.getType()) {
					case WindowGame.Units.INFANTRY:
						// The table row is indexed by the unit's section, so getSection must
						// return a value within the row's eight entries.
						mod = baseModifier[(int) AICardSolver.Counter.TRAP_MELEE][section];

						// This interpolates toward the next section's value. For example, in
						// section 4 mod is 75 and diff is 85 - 75 = 10, so at progress 0.5 the
						// bonus is 80.
						float diff;
						if (section == baseModifier[(int) AICardSolver.Counter.TRAP_MELEE].Length - 1) {
							// In the last section there is no next entry, so the slope is the
							// value itself. At progress 0.5 this gives 125 + 0.5 * 125 = 187.5.
							diff = mod;
						} else {
							diff = baseModifier[(int) AICardSolver.Counter.TRAP_MELEE][section + 1] - baseModifier[(int) AICardSolver.Counter.TRAP_MELEE][section];
						}

						if (unit.getPlayer() == WindowGame.Players.PLAYER) {
                            bonusEfficiency = mod;
							bonusEfficiency += sectionProgress * diff;

							// Asleep target will be removed by archer.
							if (unit.getBattleStatus())
                                bonusEfficiency *= 0.25f;
                            // Health scaling is clamped to between half and full weight, so a weak
                            // unit never drops the bonus below 50%.
                            bonusEfficiency *= Utilities.constrain(unit.getHealth() / 5, 0.5f, 1);
							// Only player units set the slot, so the lane keeps the section of the
							// last player unit in list order.
							laneSlot[lane] = section;
							player_pop[lane]++;
						} else {
                            // Enemy unit is in the lane
                            ai_pop[lane]++;
                        }
						break;
					case WindowGame.Units.SPIRIT:
						mod = baseModifier[(int) AICardSolver.Counter.TRAP_MELEE][section];

						if (section == baseModifier[(int) AICardSolver.Counter.TRAP_MELEE].Length - 1) {
							diff = mod;
						} else {
							diff = baseModifier[(int) AICardSolver.Counter.TRAP_MELEE][section + 1] - baseModifier[(int) AICardSolver.Counter.TRAP_MELEE][section];
						}

						if (unit.getPlayer() == WindowGame.Players.PLAYER) {
							bonusEfficiency = mod;
							bonusEfficiency += sectionProgress * diff;

							// Asleep target will be removed by archer.
							if (unit.getBattleStatus())
								bonusEfficiency *= 0.25f;
							bonusEfficiency *= Utilities.constrain(unit.getHealth() / 5, 0.5f, 1);
							laneSlot[lane] = section;
							player_pop[lane]++;
						} else {
							// Enemy unit is in the lane
							ai_pop[lane]++;
						}
						break;
                    
					case WindowGame.Units.ARCHER:
						mod = baseModifier[(int) AICardSolver.Counter.TRAP_ARCHER][section];

						if (section == baseModifier[(int) AICardSolver.Counter.TRAP_ARCHER].Length - 1) {
							diff = mod;
						} else {
							diff = baseModifier[(int) AICardSolver.Counter.TRAP_ARCHER][section + 1] - baseModifier[(int) AICardSolver.Counter.TRAP_ARCHER][section];
						}

						if (unit.getPlayer() == WindowGame.Players.PLAYER) {
							bonusEfficiency = mod;
							bonusEfficiency += sectionProgress * diff;

							// Asleep target will be removed by archer.
							if (unit.getBattleStatus()) 
                                bonusEfficiency *= 0.25f;
							bonusEfficiency *= Utilities.constrain(unit.getHealth() / 5, 0.5f, 1);

                            laneSlot[lane] = section;
							player_pop[lane]++;
						} else {
							// Enemy unit is in the lane
							ai_pop[lane]++;
						}
						break;
                    
					case WindowGame.Units.CAVALRY:
						mod = baseModifier[(int) AICardSolver.Counter.TRAP_CAVALRY][section];

						if (section == baseModifier[(int) AICardSolver.Counter.TRAP_CAVALRY].Length - 1) {
							diff = mod;
						} else {
							diff = baseModifier[(int) AICardSolver.Counter.TRAP_CAVALRY][section + 1] - baseModifier[(int) AICardSolver.Counter.TRAP_CAVALRY][section];
						}

						if (unit.getPlayer() == WindowGame.Players.PLAYER) {
							bonusEfficiency = mod;
							bonusEfficiency += sectionProgress * diff;

							// Asleep target will be removed by archer.
							if (unit.getBattleStatus()) 
                                bonusEfficiency *= 0.25f;

                            // Cavalry is hard to kill
                            bonusEfficiency *= Utilities.constrain(unit.getHealth() / 8, 0.5f, 1);

                            laneSlot[lane] = section;
							player_pop[lane]++;
						} else {
							// Enemy unit is in the lane
							ai_pop[lane]++;
						}
						break;
						
					default:
                        break;
				}
                // Efficiency is added for each unit in the lane.
                laneEfficiency[lane] += bonusEfficiency;
			}
        }

		// Enemy cards will pass by the target.
		for (int lane = 0; lane < NUM_OF_LANES; lane++) {
			// Target is in the lane with opponent units.
			if (AICardSolver.unitData[lane].Count > 1 && AICardSolver.unitData[lane][AICardSolver.unitData[lane].Count - 1].getPlayer() == WindowGame.Players.ENEMY) {
				// With no AI units the ratio keeps this default of 2, so the lane is not halved.
				float harmfulness = 2f;

				// There will be no damages.
				if (ai_pop[lane] > 0)
					harmfulness = (float)player_pop[lane] / ai_pop[lane];
                
                if (harmfulness <= 1)
					laneEfficiency[lane] *= 0.5f;
			}

			// Pending card and the target is in the lane
			if (AIReference.pendingCard) {
				// Damping the card
				// The rate is linear but varies from 5 to 10. 
				int cards = AIReference.getAvailableCards((int)card);
				// For example, 2 available cards with a cardCount of 4 gives 5 + 2.5 = 7.5. The
				// result is kept between 5 and 10.
				float rating = Utilities.constrain(5 + 5 * ((float) cards / (float) AIReference.cardCount), 5, 10);
				// This multiplier applies to every lane alike, so it scales the final rating
				// without changing which lane wins.
				laneEfficiency[lane] *= rating;
			}

            // The first solver that matches the reqs will win.

			// Find the building of the lane
			// Cannon - enemy cannon will kill the target
			// The rate is fixed.
            if (Global.window_game.getBuildingSlot(lane) == (int) WindowGame.Buildings.BANNER) {
                // A cannon on either side cuts the lane to 10%. Because of the else-if, it is
                // applied once even if both sides have one.
                laneEfficiency[lane] *= 0.1f;
            } else if (Global.window_game.getAIBuildingSlot(lane) == (int) WindowGame.Buildings.BANNER) {
                laneEfficiency[lane] *= 0.1f;
            }

            // There is a unit blocking the target
            if (laneSlot[lane] < LAST_SLOT && Global.window_game.lane_collision[lane][laneSlot[lane]] == (int) AICardSolver.LaneCollisionType.COLLISION_UNIT) {
				// Use this instead of return. Thus, this typecast can be called multiple times.
				laneEfficiency[lane] = 0f;
			}

		}
	}

	protected override void aggregate() {
		// Initialize the proper values for the comparison.
		rating = laneEfficiency[0];
		// Lane 0 is the starting best. The strict > below means a tie keeps the lower lane index.
		selLane = 0;
		selSlot = laneSlot[0];

		// Compare the efficiencies of all lanes
		for (int i = 1; i < NUM_OF_LANES; i++) {
			if (laneEfficiency[i] > rating) {
				// A best lane is updated by the first lane greater than the initial one.
				// This will not find the lane with the first largest efficiency.
				rating = laneEfficiency[i];
				selLane = i;
				selSlot = laneSlot[i];
			}
		}

		// Check if the card is playable
		int cost = BuildingCardGenerator.prices[(int)card];
		// The discount is a fraction of the price. For example, a cost of 10 with a 0.2 discount
		// needs 8 gold. A rating of 0 marks the card as not playable this turn.
		if (AIReference.getGold() < cost - AIReference.getUnitDiscount() * cost)
			rating = 0;
	}
    
	public override void applyCard() {
        for (int i = 0; i < AIReference.getUnlockedCards(); i++) {
            // Only the first matching card in the unlocked range is played; break stops after one.
            if (AIReference.cards[i].getType() == card) {
                // selLane and selSlot come from the last aggregate(), so calculateEfficiency must
                // run before this.
                Global.window_game.addEnemy(selLane, WindowGame.Units.TRAP, selSlot, AIReference.cards[i]);

                // The used slot is replaced with an empty card so the same card cannot be played
                // again.
                AIReference.cards[i] = new EmptyCard(i, AIReference.getFaction());
                AIReference.cardCount -= 1;

                // Update # of available card given years.
                AIReference.modifyAvailableCards((int)card, -1);

				// Wait for blink animation to be finished.
				int price = BuildingCardGenerator.prices[(int)card];
				// The gold taken matches the discounted cost checked in aggregate(), cast down to
				// an int.
				AIReference.decreaseGold((int)(price - AIReference.getUnitDiscount() * price));
				// The delay falls between 0.5 and 1.0 seconds, so AI actions are spaced apart.
				AIReference.setActionDelay(0.5f + Utilities.constrain(UnityEngine.Random.value, 0f, 0.5f));
                break;
            }
        }
    }

    public override void drawDebug() {
        // All debug flags are readonly false, so none of these draws run unless the fields are
        // changed.
        if (DRAW_SECTION_PROGRESS)
            drawSections();
        if (DRAW_COVER_LANES)
            drawCover();
        if (DRAW_LANE_RATING)
            drawLaneRating();
    }

    public void drawSections() {
        // String fromat: "section - progress"
        for (int i = 0; i < NUM_OF_LANES; i++) {
            for (int j = 0; j < AICardSolver.unitData[i].Count; j++) {
                UnityEngine.Vector2 pos = AICardSolver.unitData[i][j].getPosition();
                TextController.instance.print((int) pos.x - 30, (int) pos.y - 50, getSection((int) pos.x) + " - " + getSectionPercentage((int) pos.x));
            }
        }
    }
    
    public void drawCover() {
        for (int i = 0; i < NUM_OF_LANES; i++) {
            // drawCover and drawLaneRating print at the same screen positions, so enabling both
            // overlaps their text.
            TextController.instance.print(300, 110 + 80 * i, "Covered: " + laneCovered[i]);
        }
    }

    // Visualize the rating of lane
    public void drawLaneRating() {
        for (int i = 0; i < NUM_OF_LANES; i++) {
            TextController.instance.print(300, 110 + 80 * i, "Rating: " + laneEfficiency[i]);
        }
    }
}
