using System.Collections.Generic;

/// <summary>
/// Settings for the help the AI receives during a battle. ButtonLevel.initLevelScripts creates one
/// per level with everything off, and the level's case switches on what it needs.
/// Resources: every resourceTime seconds AIController adds gold, mana and cookies (research).
/// Cards: AIBuildingController hands out a random card of cardTypes, the first after
/// cardStartTime seconds, then every interval1 (first 3 minutes), interval2 (next 4 minutes) or
/// interval3 (afterwards) seconds, each stretched by up to cardTimeBias times itself.
/// </summary>
public class AIReinforcements{

	/// <summary>Master switch; nothing below applies while it is false.</summary>
	public bool bEnabled;

	/// <summary>Periodic gold, mana and cookies.</summary>
	public bool bResources;
	public float resourceTime;
	public int gold;
	public int mana;
	public int cookies;

	/// <summary>Periodic reinforcement cards.</summary>
	public bool bCards;
	public float cardStartTime;
	public float interval1;
	public float interval2;
	public float interval3;
	/// <summary>
	/// Random stretch of each card interval; 0.5 turns an interval of 20 into 20 to 30 seconds.
	/// </summary>
	public float cardTimeBias;
	public List<WindowGame.Cards> cardTypes;

	public AIReinforcements(){
		bEnabled = false;

		bResources = false;
		resourceTime = 5.0f;
		gold = 0;
		mana = 0;
		cookies = 0;

		bCards = false;
		cardStartTime = 0.0f;
		interval1 = 0.0f;
		interval2 = 0.0f;
		interval3 = 0.0f;
		cardTimeBias = 0.5f;
		cardTypes = new List<WindowGame.Cards>();
	}
}
