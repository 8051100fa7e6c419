using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Casts the spells and the artillery on the battlefield. WindowGame hands it the input while a
/// magic card is selected (processInput, every frame, cancelled by clearInput) and calls the
/// process* methods for the artillery, the siege cannons and the AI's cards. It keeps the
/// absorption wards, and creates the portals, lightning storms, drawable lines and the time-stop
/// effect that WindowGame updates and draws.
///
/// The caster pays in processInput (the player) or in the AI solver; only processAbsorption takes
/// the card and the mana itself, because it is handed the card slot.
/// </summary>
public class BattlefieldActions
{
	// Sizes in design pixels; scaled by INTERFACE_SCALE_RATIO.
	public static readonly float LIGHTNING_RADIUS = 45.0f;
	public static readonly float EXPLOSION_RADIUS = 60.0f;
	public static readonly float EXPLOSION2_RADIUS = 80.0f;
	public static readonly float HEAL_RADIUS = 80.0f;
	public static readonly float HEAL2_RADIUS = 120.0f;
	public static readonly float CONVERSION_RANGE = 45.0f;
	public static readonly float MIRROR_RANGE = 45.0f;
	public static readonly float BLACK_HOLE_RADIUS = 100.0f;
	public static readonly float CHAIN_SEGMENT_LENGTH = 40.0f;

	public static readonly int HEAL_CHARGES = 3;
	public static readonly int HEAL2_CHARGES = 5;
	public static readonly float BLACK_HOLE_TIME = 6.0f;
	public static readonly float TIME_STOP_EFFECT_TIME = 1.0f;
	public static readonly float IMMOLATE_TIME = 5.0f;
	public static readonly int MAX_CHAIN_POINTS = 16;
	// Each chain segment after the first adds this part of the card's price.
	public static readonly float CHAIN_SEGMENT_COST = 0.1f;

	private List<Unit> player_units;
	private List<Unit> opponent_units;
	private AIController opponent;

	private List<WardStruct> wards;

	// Chain lightning: 0 waiting for the first touch, 1 tracing the path.
	private int chainLightningState;
	private List<Vector2> chainPoints;
	private bool bChainManaWarning;

	// Portal: 0 waiting for the entrance, 1 exit in the entrance lane, 2 exit in another lane.
	private int portalState;
	private Vector2 portalStart;
	private Vector2 portalEnd;

	private WindowGame.Cards currentCard;

	public BattlefieldActions(List<Unit> _player_units, List<Unit> _opponent_units, AIController _opponent)
	{
		player_units = _player_units;
		opponent_units = _opponent_units;
		opponent = _opponent;

		wards = new List<WardStruct>();
		chainPoints = new List<Vector2>();
		currentCard = WindowGame.Cards.EMPTY;

		clearInput();
	}

	/***********************************************************************************************
	Input
	***********************************************************************************************/

	/// <summary>
	/// Reads this frame's touches for the selected magic card. Returns true when the card is done
	/// with: cast, refused for lack of mana, or dropped by a tap on the hand. A tap that finds no
	/// target (conversion, mirror, a ward over another ward) keeps the card selected.
	/// </summary>
	public bool processInput(WindowGame.Cards card, int slot)
	{
		currentCard = card;

		if (card == WindowGame.Cards.M_LIGHTNING2)
		{
			return processChainLightningInput(card, slot);
		}

		if (card == WindowGame.Cards.M_PORTAL)
		{
			return processPortalInput(card, slot);
		}

		bool bDone;
		if (!readSpellTap(card, out bDone))
		{
			return bDone;
		}

		int lane = getLane(Global.cursorY);
		Vector2 target = new Vector2(Global.cursorX, getLaneCenter(lane));

		switch (card)
		{
		case WindowGame.Cards.M_LIGHTNING:
			processLightning(target.x, target.y, WindowGame.Players.PLAYER);
			break;
		case WindowGame.Cards.M_HEAL:
			processHeal(target.x, target.y, WindowGame.Players.PLAYER, false);
			break;
		case WindowGame.Cards.M_HEAL2:
			processHeal(target.x, target.y, WindowGame.Players.PLAYER, true);
			break;
		case WindowGame.Cards.M_ABSORPTION:
			// The ward pays for itself and takes the card.
			return processAbsorption(target.x, target.y, slot, false, WindowGame.Players.PLAYER);
		case WindowGame.Cards.M_ABSORPTION2:
			return processAbsorption(target.x, target.y, slot, true, WindowGame.Players.PLAYER);
		case WindowGame.Cards.K_CONVERSION:
			if (!processConversion(Global.cursorX, target.y, WindowGame.Players.PLAYER))
			{
				return false;
			}
			break;
		case WindowGame.Cards.M_BLACK_HOLE:
			processBlackHole(target.x, target.y, WindowGame.Players.PLAYER);
			break;
		case WindowGame.Cards.M_TIME_STOP:
			processTimeStop(lane);
			break;
		case WindowGame.Cards.M_MIRROR:
			if (!processMirror(Global.cursorX, Global.cursorY, WindowGame.Players.PLAYER))
			{
				return false;
			}
			break;
		default:
			Utilities.LogError("Error! Card " + card + " is not a spell.");
			return true;
		}

		payCard(card, slot, getPrice(card), target);
		return true;
	}

	/// <summary>
	/// Reads the tap that casts a spell or starts its gesture. Returns true for a tap on the
	/// battlefield that the player can pay for (the tap is then used up). Otherwise bDone says
	/// whether the card is done with: true for a tap on the hand (it drops the spell) or a price
	/// the player cannot pay (the warning is shown), false while no such tap has come.
	/// </summary>
	private bool readSpellTap(WindowGame.Cards card, out bool bDone)
	{
		bDone = false;
		if (Global.input_processed || !(Global.singleTap || Global.doubleTap))
		{
			return false;
		}

		// A tap on the hand drops the spell.
		if (Global.cursorY < Global.BATTLE_CARD_HEIGHT)
		{
			bDone = true;
			return false;
		}

		if (!insideBattlefield(Global.cursorX, Global.cursorY))
		{
			return false;
		}

		Global.input_processed = true;

		if (!canAfford(card, getPrice(card)))
		{
			triggerInsufficient(card);
			bDone = true;
			return false;
		}
		return true;
	}

	/// <summary>
	/// Chain lightning: the touch starts the path, dragging adds a point every
	/// CHAIN_SEGMENT_LENGTH, and lifting the finger casts the lightning along it. Every segment
	/// after the first costs more (getCurrentManaCost). A tap without a drag strikes one point.
	/// </summary>
	private bool processChainLightningInput(WindowGame.Cards card, int slot)
	{
		if (chainLightningState == 0)
		{
			bool bDone;
			if (!readSpellTap(card, out bDone))
			{
				return bDone;
			}

			chainPoints.Clear();
			chainPoints.Add(new Vector2(Global.cursorX, Global.cursorY));
			bChainManaWarning = false;
			chainLightningState = 1;
			return false;
		}

		// Tracing.
		if (Global.dragging && chainPoints.Count < MAX_CHAIN_POINTS)
		{
			Global.input_processed = true;
			Vector2 cursor = clampToBattlefield(new Vector2(Global.cursorX, Global.cursorY));
			Vector2 last = chainPoints[chainPoints.Count - 1];
			if (Utilities.distance(cursor, last) >= CHAIN_SEGMENT_LENGTH * Global.INTERFACE_SCALE_RATIO)
			{
				if (canAfford(card, getChainCost(chainPoints.Count + 1)))
				{
					chainPoints.Add(cursor);
				}
				else if (!bChainManaWarning)
				{
					bChainManaWarning = true;
					triggerInsufficient(card);
				}
			}
		}

		if (Global.release)
		{
			Global.input_processed = true;
			float cost = getCurrentManaCost();

			if (chainPoints.Count >= 2)
			{
				Global.window_game.addLightning(new List<Vector2>(chainPoints));
				for (int i = 0; i < chainPoints.Count - 1; i++)
				{
					Global.window_game.lineList.Add(new DrawableLine(chainPoints[i], chainPoints[i + 1], 1.5f, 0.6f, 0.6f, 1.0f));
				}
				Utilities.Log("Chain lightning of " + WindowGame.Players.PLAYER + " along " + (chainPoints.Count - 1) + " segments");
			}
			else
			{
				int lane = getLane(chainPoints[0].y);
				processLightning(chainPoints[0].x, getLaneCenter(lane), WindowGame.Players.PLAYER);
			}

			payCard(card, slot, cost, chainPoints[chainPoints.Count - 1]);
			clearInput();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Portal: the first touch sets the entrance, the exit follows the finger (or a second tap)
	/// and must lie in another lane; lifting the finger there opens the portal. The price is paid
	/// once for every lane crossed.
	/// </summary>
	private bool processPortalInput(WindowGame.Cards card, int slot)
	{
		if (portalState == 0)
		{
			bool bDone;
			if (!readSpellTap(card, out bDone))
			{
				return bDone;
			}

			portalStart = new Vector2(Global.cursorX, getLaneCenter(getLane(Global.cursorY)));
			portalEnd = portalStart;
			portalState = 1;
			return false;
		}

		if (!Global.input_processed && (Global.dragging || Global.singleTap || Global.doubleTap))
		{
			// A second tap on the hand drops the spell.
			if ((Global.singleTap || Global.doubleTap) && Global.cursorY < Global.BATTLE_CARD_HEIGHT)
			{
				return true;
			}

			Global.input_processed = true;
			Vector2 cursor = clampToBattlefield(new Vector2(Global.cursorX, Global.cursorY));
			portalEnd = new Vector2(cursor.x, getLaneCenter(getLane(cursor.y)));
			portalState = getLane(portalEnd.y) != getLane(portalStart.y) ? 2 : 1;
		}

		if (Global.release && portalState == 2)
		{
			Global.input_processed = true;
			float cost = getCurrentManaCost();
			if (!canAfford(card, cost))
			{
				triggerInsufficient(card);
				clearInput();
				return true;
			}

			openPortal(portalStart, portalEnd, WindowGame.Players.PLAYER);
			payCard(card, slot, cost, portalEnd);
			clearInput();
			return true;
		}

		return false;
	}

	public void clearInput()
	{
		chainLightningState = 0;
		chainPoints.Clear();
		bChainManaWarning = false;
		portalState = 0;
	}

	public int getChainLightningState()
	{
		return chainLightningState;
	}

	public int getPortalState()
	{
		return portalState;
	}

	/// <summary>
	/// The mana the spell being traced costs now: chain lightning by its segments, the portal by
	/// the lanes it crosses.
	/// </summary>
	private float getCurrentManaCost()
	{
		if (currentCard == WindowGame.Cards.M_LIGHTNING2)
		{
			return getChainCost(chainPoints.Count);
		}
		if (currentCard == WindowGame.Cards.M_PORTAL)
		{
			int lanes = System.Math.Abs(getLane(portalEnd.y) - getLane(portalStart.y));
			return getPrice(currentCard) * System.Math.Max(1, lanes);
		}
		return getPrice(currentCard);
	}

	private float getChainCost(int points)
	{
		int segments = System.Math.Max(1, points - 1);
		float price = getPrice(WindowGame.Cards.M_LIGHTNING2);
		return price + price * CHAIN_SEGMENT_COST * (segments - 1);
	}

	/// <summary>
	/// Prints the current cost above the finger, red when the mana does not cover it.
	/// </summary>
	public void printCurrentManaCost()
	{
		float cost = getCurrentManaCost();
		TextController.instance.setFont(TextController.FontType.MEDIUM_FONT);
		if (canAfford(currentCard, cost))
		{
			TextController.instance.enableCustomColor(1, 1, 1, 1);
		}
		else
		{
			TextController.instance.enableCustomColor(0.9f, 0.2f, 0.2f, 1);
		}
		TextController.instance.centerAlignment();
		TextController.instance.print(Global.cursorX, Global.cursorY + 40 * Global.INTERFACE_SCALE_RATIO, Global.miscText["mana"] + ": " + (int)cost);
		TextController.instance.resetProperties();
	}

	/// <summary>
	/// Draws the path of the chain lightning being traced and the line of the portal being opened.
	/// </summary>
	public void inputDraw()
	{
		if (chainLightningState == 1 && chainPoints.Count > 0)
		{
			int width = (int)System.Math.Max(1, 2 * Global.INTERFACE_SCALE_RATIO);
			for (int i = 0; i < chainPoints.Count - 1; i++)
			{
				GameController.instance.drawLine(chainPoints[i], chainPoints[i + 1], width, 0.6f, 0.6f, 1.0f, 0.9f);
			}
			GameController.instance.drawLine(chainPoints[chainPoints.Count - 1], new Vector2(Global.cursorX, Global.cursorY), width, 0.6f, 0.6f, 1.0f, 0.4f);
		}

		if (portalState >= 1)
		{
			int width = (int)System.Math.Max(1, 2 * Global.INTERFACE_SCALE_RATIO);
			if (portalState == 2)
			{
				GameController.instance.drawLine(portalStart, portalEnd, width, 0.7f, 0.3f, 0.9f, 0.9f);
			}
			else
			{
				GameController.instance.drawLine(portalStart, portalEnd, width, 0.5f, 0.5f, 0.5f, 0.5f);
			}
		}
	}

	/***********************************************************************************************
	Entities
	***********************************************************************************************/

	public void updateBattlefieldEntities()
	{
		for (int i = 0; i < wards.Count; i++)
		{
			if (wards[i].update())
			{
				wards.RemoveAt(i);
				i--;
			}
		}
	}

	public List<WardStruct> getWards()
	{
		return wards;
	}

	/***********************************************************************************************
	Spells
	***********************************************************************************************/

	/// <summary>
	/// Artillery shell or siege cannon ball landing at x in the given lane (a lane index, not a
	/// pixel y). Every unit on the ground within the blast radius takes damage, whoever owns it:
	/// 3 near the centre, 2 at the rim. The upgraded shell (level 1) has a wider blast, adds 1
	/// damage and sets the organic units hit on fire.
	/// </summary>
	public void processExplosion(float x, float lane, WindowGame.Players player, int level)
	{
		int l = Utilities.constrain((int)lane, 0, 4);
		float radius = (level >= 1 ? EXPLOSION2_RADIUS : EXPLOSION_RADIUS) * Global.INTERFACE_SCALE_RATIO;
		int hits = 0;

		List<Unit> units = getAllUnits();
		for (int i = 0; i < units.Count; i++)
		{
			Unit u = units[i];
			if (!u.alive() || u.bFlying || u.getLane() != l)
			{
				continue;
			}

			float dist = Mathf.Abs(u.getPosX() - x);
			if (dist > radius)
			{
				continue;
			}

			int dmg = dist <= radius * 0.5f ? 3 : 2;
			if (level >= 1)
			{
				dmg++;
			}
			u.decreaseHealth(dmg, CollectableSystem.EAttackType.MIGHT_SPECIAL, true);
			if (level >= 1 && u.alive())
			{
				u.immolate(IMMOLATE_TIME);
			}
			hits++;
		}

		Utilities.Log("Explosion of " + player + " (level " + level + ") at x " + (int)x + " lane " + l + ": " + hits + " units hit");
	}

	/// <summary>
	/// Strikes lightning at (x, y): the organic units (not spirits) of either side standing in
	/// that lane within LIGHTNING_RADIUS lose 2 health and are stunned, like the units crossed by
	/// a chain lightning.
	/// </summary>
	public void processLightning(float x, float y, WindowGame.Players player)
	{
		int lane = getLane(y);
		Vector2 point = new Vector2(x, getLaneCenter(lane));
		float radius = LIGHTNING_RADIUS * Global.INTERFACE_SCALE_RATIO;
		int hits = 0;

		List<Unit> units = getAllUnits();
		for (int i = 0; i < units.Count; i++)
		{
			Unit u = units[i];
			if (!u.bOrganic || u.getType() == WindowGame.Units.SPIRIT || !u.alive() || u.bFlying || u.getLane() != lane)
			{
				continue;
			}

			if (Mathf.Abs(u.getActualCenterEstimate().x - x) > radius || !u.lightningReady())
			{
				continue;
			}

			u.decreaseHealth(2, CollectableSystem.EAttackType.MAGIC_CLASS1);
			if (Global.currentChapter != null && Global.currentChapter.getLevel() == Player.CampaignLevels.SKIRMISH_LIGHTNING2)
			{
				u.stun(12 + Random.value * 2);
			}
			else
			{
				u.stun(8 + Random.value * 2);
			}
			u.activateLightningCooldown();
			hits++;
		}

		// The spell's lightning charges the wards it lands in; storm lightning does so only with the
		// player's upgrade (WindowGame.addLightning).
		for (int i = 0; i < wards.Count; i++)
		{
			wards[i].processLightning(point);
		}

		// One point: the bolt drops from the top of the screen and deals no damage of its own.
		Global.window_game.addLightning(new List<Vector2> { point });
		Global.window_game.addLaneEffect(lane, new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_LIGHTNING, point, 0.5f, 0.0f));
		Utilities.Log("Lightning of " + player + " at x " + (int)x + " lane " + lane + ": " + hits + " units hit");
	}

	public void processHeal(float x, float y, WindowGame.Players player)
	{
		processHeal(x, y, player, false);
	}

	/// <summary>
	/// Sets the caster's organic units around (x, y) regenerating: each charge gives back 1 health
	/// every 2.5 s, and regeneration ends stun, fire and capture (Unit.regen). The upgraded heal
	/// reaches further (into the next lanes) and gives more charges.
	/// </summary>
	public void processHeal(float x, float y, WindowGame.Players player, bool bUpgraded)
	{
		Vector2 point = new Vector2(x, y);
		float radius = (bUpgraded ? HEAL2_RADIUS : HEAL_RADIUS) * Global.INTERFACE_SCALE_RATIO;
		int charges = bUpgraded ? HEAL2_CHARGES : HEAL_CHARGES;
		int healed = 0;

		List<Unit> units = player == WindowGame.Players.PLAYER ? player_units : opponent_units;
		for (int i = 0; i < units.Count; i++)
		{
			Unit u = units[i];
			if (!u.bOrganic || !u.alive() || u.bFlying)
			{
				continue;
			}

			if (Utilities.distance(u.getFullPos(), point) > radius)
			{
				continue;
			}

			u.regen(charges);
			u.addEffect(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_HEAL, u, 1.5f, 0.0f));
			healed++;
		}

		// The AI's regeneration solver takes the card but leaves the mana to the cast; the player
		// pays in processInput.
		if (player == WindowGame.Players.ENEMY)
		{
			opponent.decreaseMana((int)getPrice(WindowGame.Cards.M_HEAL, player));
		}

		Utilities.Log("Heal of " + player + " at x " + (int)x + " lane " + getLane(y) + ": " + healed + " units regenerating " + charges + " charges");
	}

	/// <summary>
	/// Starts capturing the opposing unit nearest to x in the lane of y (Unit.startUnitCapture).
	/// Returns false when there is no organic unit within reach that can be captured.
	/// </summary>
	public bool processConversion(float x, float y, WindowGame.Players player)
	{
		int lane = getLane(y);
		List<Unit> units = player == WindowGame.Players.PLAYER ? opponent_units : player_units;
		Unit target = null;
		float best = CONVERSION_RANGE * Global.INTERFACE_SCALE_RATIO;

		for (int i = 0; i < units.Count; i++)
		{
			Unit u = units[i];
			if (!u.bOrganic || !u.alive() || u.bFlying || u.capturing() || u.isRegenerating() || u.getLane() != lane)
			{
				continue;
			}

			float dist = Mathf.Abs(u.getPosX() - x);
			if (dist <= best)
			{
				best = dist;
				target = u;
			}
		}

		if (target == null)
		{
			return false;
		}

		target.startUnitCapture();
		Utilities.Log("Conversion by " + player + ": " + target.getType() + " of " + target.getPlayer() + " in lane " + lane + " being captured");
		return true;
	}

	/// <summary>
	/// Places an absorption ward at (x, y) and takes the card in cardSlot and its mana from the
	/// caster. A ward is not placed where one of the caster's wards already covers the point, nor
	/// without the mana; the card then stays. Returns true when the ward was placed.
	/// </summary>
	public bool processAbsorption(float x, float y, int cardSlot, bool bUpgraded, WindowGame.Players player)
	{
		WindowGame.Cards card = bUpgraded ? WindowGame.Cards.M_ABSORPTION2 : WindowGame.Cards.M_ABSORPTION;
		Vector2 point = new Vector2(x, y);

		for (int i = 0; i < wards.Count; i++)
		{
			if (wards[i].player == player && wards[i].inside(point))
			{
				return false;
			}
		}

		float cost = getPrice(card, player);
		if (player == WindowGame.Players.PLAYER)
		{
			if (!canAfford(card, cost))
			{
				triggerInsufficient(card);
				return false;
			}
			payCard(card, cardSlot, cost, point);
		}
		else
		{
			if (opponent.getMana() < cost)
			{
				return false;
			}
			if (cardSlot >= 0 && cardSlot < opponent.cards.Length && opponent.cards[cardSlot] != null && opponent.cards[cardSlot].getType() == card)
			{
				opponent.cards[cardSlot] = new EmptyCard(cardSlot, opponent.getFaction());
				opponent.cardCount--;
				opponent.modifyAvailableCards((int)card, -1);
			}
			opponent.decreaseMana((int)cost);
		}

		wards.Add(new WardStruct(player, point, bUpgraded));
		Utilities.Log("Absorption ward of " + player + (bUpgraded ? " (upgraded)" : "") + " at x " + (int)x + " lane " + getLane(y));
		return true;
	}

	/// <summary>
	/// Opens a portal from start to end: units reaching the entrance's x in its lane step out at
	/// the exit (Unit.processPortals). The portal lasts its default time.
	/// </summary>
	private void openPortal(Vector2 start, Vector2 end, WindowGame.Players player)
	{
		Portal portal = new Portal(player, start, end);
		Global.window_game.portals[portal.startLane].Add(portal);

		Global.window_game.addLaneEffect(portal.startLane, new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_PORTAL_IN, start, portal.time, 0.0f));
		Global.window_game.addLaneEffect(portal.endLane, new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_PORTAL_OUT, end, portal.time, 0.0f));
		Global.window_game.lineList.Add(new DrawableLine(start, end, 0.5f, 0.7f, 0.3f, 0.9f));

		Utilities.Log("Portal of " + player + " from lane " + portal.startLane + " x " + (int)start.x + " to lane " + portal.endLane + " x " + (int)end.x);
	}

	/// <summary>
	/// Opens a black hole at (x, y): the opposing units on the ground within BLACK_HOLE_RADIUS are
	/// lifted off the field, drawn spinning into the hole, and land in its lane when it closes.
	/// While flying they take no part in the battle.
	/// </summary>
	private void processBlackHole(float x, float y, WindowGame.Players player)
	{
		// Flights are kept clear of the edges where Unit.move stops them.
		Vector2 hole = new Vector2(Utilities.constrain(x, Global.BATTLE_CELL_WIDTH * 1.5f, Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH * 1.5f), y);
		float radius = BLACK_HOLE_RADIUS * Global.INTERFACE_SCALE_RATIO;
		int lifted = 0;

		List<Unit> units = player == WindowGame.Players.PLAYER ? opponent_units : player_units;
		for (int i = 0; i < units.Count; i++)
		{
			Unit u = units[i];
			if (!u.bOrganic || !u.alive() || u.bFlying)
			{
				continue;
			}
			if (u.getType() != WindowGame.Units.INFANTRY && u.getType() != WindowGame.Units.ARCHER && u.getType() != WindowGame.Units.CAVALRY && u.getType() != WindowGame.Units.SPIRIT)
			{
				continue;
			}
			if (Utilities.distance(u.getFullPos(), hole) > radius)
			{
				continue;
			}

			Vector2 dest = hole + new Vector2(Random.Range(-15.0f, 15.0f), Random.Range(-10.0f, 10.0f)) * Global.INTERFACE_SCALE_RATIO;
			u.rotSpeed = (Random.value < 0.5f ? -1 : 1) * Random.Range(90.0f, 270.0f);
			u.fly(dest, BLACK_HOLE_TIME);
			lifted++;
		}

		addSpinningEffect(AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_OUTER, hole, BLACK_HOLE_RADIUS * 1.3f, 60.0f);
		addSpinningEffect(AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_MIDDLE, hole, BLACK_HOLE_RADIUS * 0.9f, -90.0f);
		addSpinningEffect(AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_INNER, hole, BLACK_HOLE_RADIUS * 0.5f, 150.0f);

		Utilities.Log("Black hole of " + player + " at x " + (int)hole.x + " lane " + getLane(y) + ": " + lifted + " units lifted");
	}

	/// <summary>
	/// A spinning effect is built at the origin and moved to its place by setRotSpeed, as the
	/// rotation is applied around its location.
	/// </summary>
	private void addSpinningEffect(AnimatedEffect.EffectType type, Vector2 pos, float scale, float rotSpeed)
	{
		AnimatedEffect effect = new AnimatedEffect(type, Vector2.zero, BLACK_HOLE_TIME, 0.0f);
		effect.setScale(scale);
		effect.setRotSpeed(rotSpeed, pos);
		Global.animatedEffects.Add(effect);
	}

	/// <summary>
	/// Starts the time-stop effect over the lane; when it has played, WindowGame freezes the lane
	/// for TIME_FREEZE (processAnimatedEffects).
	/// </summary>
	private void processTimeStop(int lane)
	{
		Vector2 pos = new Vector2(Global.SCREEN_HALF_WIDTH, getLaneCenter(lane));
		Global.animatedEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_TIME_STOP, pos, TIME_STOP_EFFECT_TIME, 0.0f));
		Utilities.Log("Time stop on lane " + lane + " for " + WindowGame.TIME_FREEZE + " s");
	}

	/// <summary>
	/// Copies the unit under (x, y) for the caster, with its upgrades and state (Unit.copyData).
	/// Soldiers start from the caster's side, spirits at the mirrored x; the opponent's towers and
	/// traps are built in the mirrored slot, which must be free. Returns false when there is
	/// nothing to copy.
	/// </summary>
	private bool processMirror(float x, float y, WindowGame.Players player)
	{
		Vector2 point = new Vector2(x, y);
		Unit source = null;
		float best = MIRROR_RANGE * Global.INTERFACE_SCALE_RATIO;

		List<Unit> units = getAllUnits();
		for (int i = 0; i < units.Count; i++)
		{
			Unit u = units[i];
			if (!u.alive() || u.bFlying || u.getType() == WindowGame.Units.WALL)
			{
				continue;
			}
			// Towers and traps are only mirrored onto the caster's half.
			if ((u.getType() == WindowGame.Units.TOWER || u.getType() == WindowGame.Units.TRAP) && u.getPlayer() == player)
			{
				continue;
			}

			float dist = Utilities.distance(u.getActualCenterEstimate(), point);
			if (dist <= best)
			{
				best = dist;
				source = u;
			}
		}

		if (source == null)
		{
			return false;
		}

		Player.Factions faction = player == WindowGame.Players.PLAYER ? Global.player.getFaction() : opponent.getFaction();
		int lane = source.getLane();
		int slot = 7 - ((int)(source.getPosX() / Global.BATTLE_CELL_WIDTH) - 1);
		Card card = null;
		Unit copy = null;

		switch (source.getType())
		{
		case WindowGame.Units.INFANTRY:
			card = copyUpgrades(new InfantryCard(-1, faction), source);
			copy = new UnitInfantry(player, lane, card);
			break;
		case WindowGame.Units.ARCHER:
			card = copyUpgrades(new ArcherCard(-1, faction), source);
			copy = new UnitArcher(player, lane, card);
			break;
		case WindowGame.Units.CAVALRY:
			card = copyUpgrades(new CavalryCard(-1, faction), source);
			copy = new UnitCavalry(player, lane, card);
			break;
		case WindowGame.Units.SPIRIT:
			card = copyUpgrades(new SpiritCard(-1, faction), source);
			copy = new UnitSpirit(player, lane, card);
			break;
		case WindowGame.Units.TOWER:
		case WindowGame.Units.TRAP:
			if (slot < 0 || slot > 7 || Global.window_game.getLaneCollision(lane, slot) != 0)
			{
				return false;
			}
			if (source.getType() == WindowGame.Units.TOWER)
			{
				card = copyUpgrades(new TowerCard(-1, faction), source);
				copy = new UnitTower(player, lane, slot, card);
				Global.window_game.collision_references[lane, slot] = copy;
			}
			else
			{
				card = copyUpgrades(new TrapCard(-1, faction), source);
				copy = new UnitTrap(player, lane, slot, card);
			}
			Global.window_game.modifyLaneCollision(lane, slot, 1);
			break;
		default:
			return false;
		}

		if (player == WindowGame.Players.PLAYER)
		{
			Global.window_game.addPlayerUnit(copy);
		}
		else
		{
			Global.window_game.addOpponentUnit(copy);
		}
		copy.copyData(source);

		Global.animatedEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_SPARKLE, copy.getActualCenterEstimate(), 0.375f, 0.0f));
		Utilities.Log("Mirror by " + player + ": copied " + source.getType() + " of " + source.getPlayer() + " in lane " + lane);
		return true;
	}

	private Card copyUpgrades(Card card, Unit source)
	{
		for (int i = 0; i < card.upgrade.Length && i < source.upgrades.Length; i++)
		{
			card.upgrade[i] = source.upgrades[i];
		}
		return card;
	}

	/***********************************************************************************************
	Helpers
	***********************************************************************************************/

	private List<Unit> getAllUnits()
	{
		// A copy, as damage can move units between the lists (capture, conversion).
		List<Unit> units = new List<Unit>(player_units.Count + opponent_units.Count);
		units.AddRange(player_units);
		units.AddRange(opponent_units);
		return units;
	}

	private bool insideBattlefield(float x, float y)
	{
		return x >= Global.BATTLE_CELL_WIDTH && x < Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH &&
			y >= Global.BATTLE_CARD_HEIGHT && y < Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT;
	}

	private Vector2 clampToBattlefield(Vector2 v)
	{
		v.x = Utilities.constrain(v.x, (float)Global.BATTLE_CELL_WIDTH, Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH - 1);
		v.y = Utilities.constrain(v.y, (float)Global.BATTLE_CARD_HEIGHT, Global.SCREEN_HEIGHT - Global.BATTLE_MENU_HEIGHT - 1);
		return v;
	}

	private int getLane(float y)
	{
		return Utilities.constrain((int)(y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT, 0, 4);
	}

	private float getLaneCenter(int lane)
	{
		return Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + Global.BATTLE_CELL_HEIGHT * lane;
	}

	private float getPrice(WindowGame.Cards card)
	{
		return getPrice(card, WindowGame.Players.PLAYER);
	}

	/// <summary>
	/// The card's price after the caster's discount: research with the tactics discount for
	/// conversion, mana with the magic discount for the spells.
	/// </summary>
	private float getPrice(WindowGame.Cards card, WindowGame.Players player)
	{
		float price = BuildingCardGenerator.prices[(int)card];
		float discount;
		if (card == WindowGame.Cards.K_CONVERSION)
		{
			discount = player == WindowGame.Players.PLAYER ? Global.window_game.getTacticsDiscount() : opponent.getMilDiscount();
		}
		else
		{
			discount = player == WindowGame.Players.PLAYER ? Global.window_game.getMagicDiscount() : opponent.getMagicDiscount();
		}
		return price - discount * price;
	}

	private bool canAfford(WindowGame.Cards card, float cost)
	{
		if (card == WindowGame.Cards.K_CONVERSION)
		{
			return Global.window_game.getPlayerCookies() >= cost;
		}
		return Global.window_game.getPlayerMana() >= cost;
	}

	private void triggerInsufficient(WindowGame.Cards card)
	{
		if (card == WindowGame.Cards.K_CONVERSION)
		{
			Global.window_game.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_RESEARCH, 2f);
		}
		else
		{
			Global.window_game.warningSystem.triggerWarning(MessageSystem.WarningType.INSUFFICIENT_MANA, 2f);
		}
	}

	/// <summary>
	/// The player's side of a cast: the cost leaves the player's resource, the card leaves the hand
	/// and counts as used.
	/// </summary>
	private void payCard(WindowGame.Cards card, int slot, float cost, Vector2 pos)
	{
		if (card == WindowGame.Cards.K_CONVERSION)
		{
			Global.window_game.addResearch(-(int)cost);
			Global.window_game.warningSystem.triggerCookiesChangeMessage(pos, 2f, -(int)cost);
			Global.window_game.addUsedCard(Card.SkillBranch.MARTIAL);
		}
		else
		{
			Global.window_game.addMana(-(int)cost);
			Global.window_game.warningSystem.triggerManaChangeMessage(pos, 2f, -(int)cost);
			Global.window_game.addUsedCard(Card.SkillBranch.MAGIC);
		}
		Global.window_game.deleteCard(slot);
	}
}
