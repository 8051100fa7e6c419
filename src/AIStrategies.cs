/*
 * Builds an AI opponent's starting setup as two integer arrays: a 41-entry ability table with 1
 * for each unlocked Player.SkillTypes value and 0 elsewhere, and a 6-entry building table. The
 * constructor either copies both tables from the current chapter or, by difficulty level,
 * assembles a skill list with the small helpers addSkill, addSkills, or and and, some of which
 * draw from UnityEngine.Random. The finished arrays are read through getStrategy, which copies
 * them, or through getAbilities and getBuildings, which hand out the stored arrays themselves.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIStrategies {
	int level;
	int[] abilities;
	/// <summary>
	/// Working list for the level-based path only; it stays null when the chapter supplies a
	/// predefined strategy.
	/// </summary>
	List<Player.SkillTypes> skills;
	int[] buildings;

	public AIStrategies(int _level)
	{
		level = _level;
		// When the chapter has its own strategy, the level is ignored and both tables are copied
		// entry by entry; the chapter's arrays must hold at least 41 and 6 values or the indexing
		// throws.
		if (Global.currentChapter.getAIPredefinedStrategy())
		{
			int[] predefinedAbilities = Global.currentChapter.getAIAbilities();
			int[] predefinedBuildings = Global.currentChapter.getAIBuildings();

			abilities = new int[41];
			for (int i = 0; i < abilities.Length; i++)
			{
				abilities[i] = predefinedAbilities[i];
			}

			buildings = new int[6];
			for (int i = 0; i < buildings.Length; i++)
			{
				buildings[i] = predefinedBuildings[i];
			}

		}
		else {
			int hack;
			// Levels 1 to 5 have their own cases, and any other level, including 0 or negatives,
			// falls to default, which unlocks the largest skill set. Example: level 2 gives
			// W_BARRACKS1 and W_BARRACKS2 with buildings {2, 3, 0, 0, 0, 0}.
			switch (level)
			{
				case 1:
					skills = addSkill(Player.SkillTypes.W_BARRACKS1);
					buildings = new int[] { 3, 2, 0, 0, 0, 0 };
					break;

				case 2:
					skills = and(Player.SkillTypes.W_BARRACKS1, Player.SkillTypes.W_BARRACKS2);
					buildings = new int[] { 2, 3, 0, 0, 0, 0 };
					break;

				case 3:
					skills = addSkills(
						new List<Player.SkillTypes> {
							Player.SkillTypes.W_BARRACKS1, 
							Player.SkillTypes.W_BARRACKS2,
							Player.SkillTypes.W_BARRACKS3});

					buildings = new int[] { 2, 3, 0, 0, 0, 0 };
					break;

				case 4:
					// Random.Range with int bounds excludes the upper bound, so hack is 0 or 1.
					hack = Random.Range(0, 2);

					switch (hack)
					{
						case 0:
							skills = addSkills(
								new List<Player.SkillTypes> {
									Player.SkillTypes.W_BARRACKS1, 
									Player.SkillTypes.W_BARRACKS2,
									Player.SkillTypes.W_TRAP,
									Player.SkillTypes.W_TOWER});

							buildings = new int[] { 2, 2, 1, 0, 0, 0 };
							
							break;

						default:
							skills = addSkills(
								new List<Player.SkillTypes> {
									Player.SkillTypes.W_BARRACKS1, 
									Player.SkillTypes.W_BARRACKS2,
									Player.SkillTypes.W_TRAP,
									Player.SkillTypes.W_TOWER});

							buildings = new int[] { 2, 2, 1, 0, 0, 0 };
							
							break;
					}
					break;

				case 5:
					hack = Random.Range(0, 2);

					switch (hack)
					{
						case 0:
							// Four fixed skills plus one picked at random from the four candidates
							// by or(List); and appends that pick into the fresh list returned by
							// addSkills.
							skills = and(addSkills(
								new List<Player.SkillTypes> {
									Player.SkillTypes.W_BARRACKS1,
									Player.SkillTypes.W_BARRACKS2,
									Player.SkillTypes.W_TRAP,
									Player.SkillTypes.W_TOWER}),
								or(new List<Player.SkillTypes> {
									Player.SkillTypes.W_BARRACKS_UPGRADE1,
									Player.SkillTypes.W_BARRACKS_UPGRADE2,
									Player.SkillTypes.W_BARRACKS3,
									Player.SkillTypes.W_ARTILLERY}
								)
							);

							buildings = new int[] { 2, 2, 1, 0, 0, 0 };
							
							break;

						default:
							skills = and(addSkills(new List<Player.SkillTypes> {
								Player.SkillTypes.W_BARRACKS1, 
								Player.SkillTypes.W_BARRACKS2,
								Player.SkillTypes.W_TRAP,
								Player.SkillTypes.W_TOWER}),
								or(new List<Player.SkillTypes> {
									Player.SkillTypes.W_BARRACKS_UPGRADE1,
									Player.SkillTypes.W_BARRACKS_UPGRADE2,
									Player.SkillTypes.W_BARRACKS3,
									Player.SkillTypes.W_ARTILLERY})
							);

							buildings = new int[] { 2, 2, 1, 0, 0, 0 };
							
							break;
					}
					break;

				default:
					hack = Random.Range(0, 2);

					switch (hack)
					{
						case 0:
							skills = addSkills(
								new List<Player.SkillTypes> {
									Player.SkillTypes.W_BARRACKS1, 
									Player.SkillTypes.W_BARRACKS2,
									Player.SkillTypes.W_BARRACKS3,
									Player.SkillTypes.W_TRAP, 
									Player.SkillTypes.W_TOWER, 
									Player.SkillTypes.W_ARTILLERY,
									Player.SkillTypes.W_BARRACKS_UPGRADE1,
									Player.SkillTypes.W_BARRACKS_UPGRADE2,
									Player.SkillTypes.W_BARRACKS_UPGRADE3});

							buildings = new int[] { 2, 3, 0, 0, 0, 0 };
							
							break;

						default:
							skills = addSkills(
								new List<Player.SkillTypes> {
									Player.SkillTypes.W_BARRACKS1, 
									Player.SkillTypes.W_BARRACKS2,
									Player.SkillTypes.W_BARRACKS3,
									Player.SkillTypes.W_TRAP, 
									Player.SkillTypes.W_TOWER, 
									Player.SkillTypes.W_ARTILLERY,
									Player.SkillTypes.W_BARRACKS_UPGRADE1,
									Player.SkillTypes.W_BARRACKS_UPGRADE2,
									Player.SkillTypes.W_BARRACKS_UPGRADE3});

							buildings = new int[] { 2, 3, 0, 0, 0, 0 };

							break;
					}
					break;
			}

			abilities = new int[41];
			for (int i = 0; i < 41; i++)
			{
				abilities[i] = 0;
			}

			// Each skill's enum value is used as its index, so every listed skill must have a
			// value below 41; a skill listed twice just sets the same slot to 1 again.
			for (int i = 0; i < skills.Count; i++)
			{
				abilities[(int)skills[i]] = 1;
			}
		}
	}

	// ********************************************
	// Functions for accessing list structures nicely
	public List<Player.SkillTypes> addSkill(Player.SkillTypes s)
	{
		List<Player.SkillTypes> r = new List<Player.SkillTypes>();
		r.Add(s);
		return r;
	}

	/// <summary>
	/// Returns a new list with the same entries, so later changes to the result, such as and(List,
	/// List) appending to it, leave the argument unchanged.
	/// </summary>
	public List<Player.SkillTypes> addSkills(List<Player.SkillTypes> s)
	{
		List<Player.SkillTypes> r = new List<Player.SkillTypes>();
		for (int i = 0; i < s.Count; i++)
		{
			r.Add(s[i]);
		}
		return r;
	}

	// Provide a random list containing either one of the skills
	public List<Player.SkillTypes> or(Player.SkillTypes s1, Player.SkillTypes s2)
	{
		List<Player.SkillTypes> r = new List<Player.SkillTypes>();

		int i = Random.Range(0, 2);

		if (i == 0)
		{
			r.Add(s1);
		}
		else {
			r.Add(s2);
		}
		return r;
	}

	public List<Player.SkillTypes> or(List<Player.SkillTypes> s)
	{
		List<Player.SkillTypes> r = new List<Player.SkillTypes>();

		// Picks a uniformly random index from 0 to Count - 1, so s must hold at least one entry.
		int i = Random.Range(0, s.Count);

		r.Add(s[i]);
		return r;
	}

	public List<Player.SkillTypes> or(List<Player.SkillTypes> s1, List<Player.SkillTypes> s2)
	{
		// Returns one of the two argument lists itself rather than a copy.
		int i = Random.Range(0, 2);

		return i == 0 ? s1 : s2;
	}

	// ********************************************
	// Functions for accessing list structures nicely
	public List<Player.SkillTypes> and(Player.SkillTypes s1, Player.SkillTypes s2)
	{
		List<Player.SkillTypes> r = new List<Player.SkillTypes>();
		r.Add(s1);
		r.Add(s2);
		return r;
	}

	public List<Player.SkillTypes> and(List<Player.SkillTypes> s1, List<Player.SkillTypes> s2)
	{
		// r is s1, not a copy: s2's entries are appended to the caller's first list, and that same
		// list is returned.
		List<Player.SkillTypes> r = s1;

		for (int i = 0; i < s2.Count; i++)
		{
			r.Add(s2[i]);
		}

		return r;
	}

	public void getStrategy(int[] out_abilities, int[] out_buildings)
	{
		// Copies only as many entries as the shorter array holds; any extra output entries keep
		// their previous values.
		System.Array.Copy(abilities, out_abilities, Mathf.Min(abilities.Length, out_abilities.Length));
		System.Array.Copy(buildings, out_buildings, Mathf.Min(buildings.Length, out_buildings.Length));
	}

	/// <summary>
	/// Returns the stored array, so a caller writing into it changes this strategy's table too;
	/// getBuildings behaves the same way.
	/// </summary>
	public int[] getAbilities()
	{
		return abilities;
	}

	public int[] getBuildings()
	{
		return buildings;
	}
}
