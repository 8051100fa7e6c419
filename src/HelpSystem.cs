/*
 * Shows a modal help window describing one building, card or unit, then draws it and waits for the
 * player to close it. Each activate overload records the subject, builds a fresh window through
 * WindowUtilities, and fills text frames with entries fetched from Global.helpText by keys
 * assembled from the subject's type and current flags. Cards and units get a second "upgrades"
 * frame whose lines are gathered into a list in a fixed order and wrapped in a TextContainer. The
 * owner is expected to call update each frame to poll for the OK button and render to draw the
 * window plus a per-type heading. Only one subject is shown at a time; activating again replaces
 * the window and type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HelpSystem
{
	/// <summary>
	/// Selects which heading render draws; BUILDING_WINDOW gets no extra heading, and
	/// WINDOW_TYPE_NO is not set by any method here.
	/// </summary>
	public enum HelpWindowType
	{
		BUILDING_WINDOW,
		CARD_WINDOW,
		UNIT_WINDOW,
		WINDOW_TYPE_NO
	}

	/// <summary>
	/// Replaced on every activate and left in place by deactivate, so it is null only before the
	/// first activation.
	/// </summary>
	private GenericWindow helpWindow;

	/// <summary>
	/// Reported by active(); set by each activate overload and cleared by deactivate or by update
	/// when the OK choice comes back.
	/// </summary>
	private bool bActive;

	/// <summary>
	/// Kept across deactivate, so render still branches on the last type shown.
	/// </summary>
	private HelpSystem.HelpWindowType windowType;

	/// <summary>
	/// Only the reference matching the last activate call is assigned; the other two keep whatever
	/// they held until deactivate clears all three.
	/// </summary>
	private Building buildingRef;

	private Card cardRef;

	private Unit unitRef;

	public HelpSystem()
	{
		this.bActive = false;
	}

	/// <summary>
	/// Buildings use a single full-window text frame with no upgrades list, so render adds nothing
	/// beyond the window itself.
	/// </summary>
	public void activate(Building b)
	{
		this.buildingRef = b;
		this.bActive = true;
		this.windowType = HelpSystem.HelpWindowType.BUILDING_WINDOW;
		this.helpWindow = WindowUtilities.createHelpWindow(this.windowType);
		string value;
		// These four types share one description key for every level, built from the enum name as
		// is.
		if (this.buildingRef.getType() == WindowGame.Buildings.BANNER || this.buildingRef.getType() == WindowGame.Buildings.FARM || this.buildingRef.getType() == WindowGame.Buildings.SHRINE || this.buildingRef.getType() == WindowGame.Buildings.MARKET)
		{
			value = "BUILDING_" + this.buildingRef.getType() + "_DESCRIPTION";
		}
		else
		{
			// Other types get a level-specific key: the enum name lowercased with its last
			// character cut off, then level plus one. For a type named ABCD at level 0 this gives
			// "BUILDING_abc1_DESCRIPTION". The cut length comes from the unlowered name, which has
			// the same length.
			value = string.Concat(new object[]
			{
				"BUILDING_",
				this.buildingRef.getType().ToString().ToLower().Substring(0, this.buildingRef.getType().ToString().Length - 1),
				this.buildingRef.getLevel() + 1,
				"_DESCRIPTION"
			});
		}
		// The frame must exist before linkText can attach text to the "content" name.
		this.helpWindow.addFullWindowTextFrame("content", true);
		this.helpWindow.linkText("content", Global.helpText.getText(value));
	}

	/// <summary>
	/// Builds a description frame in the upper band and an upgrades frame in the lower band; the
	/// lines in the second frame appear in the order the checks below run.
	/// </summary>
	public void activate(Card c)
	{
		this.cardRef = c;
		this.bActive = true;
		this.windowType = HelpSystem.HelpWindowType.CARD_WINDOW;
		this.helpWindow = WindowUtilities.createHelpWindow(this.windowType);
		// The key defaults to the card's own type; the checks that follow swap in the base card's
		// key for the six "2" variants so they reuse its description.
		string term = "CARD_" + this.cardRef.getType() + "_DESCRIPTION";
		this.helpWindow.addTextFrame("content", new Vector2(0.05f, 0.57f), new Vector2(0.95f, 0.85f));
		if (this.cardRef.getType() == WindowGame.Cards.W_TRAP2)
		{
			term = "CARD_" + WindowGame.Cards.W_TRAP + "_DESCRIPTION";
		}
		if (this.cardRef.getType() == WindowGame.Cards.W_TOWER2)
		{
			term = "CARD_" + WindowGame.Cards.W_TOWER + "_DESCRIPTION";
		}
		if (this.cardRef.getType() == WindowGame.Cards.W_ARTILLERY2)
		{
			term = "CARD_" + WindowGame.Cards.W_ARTILLERY + "_DESCRIPTION";
		}
		if (this.cardRef.getType() == WindowGame.Cards.M_ABSORPTION2)
		{
			term = "CARD_" + WindowGame.Cards.M_ABSORPTION + "_DESCRIPTION";
		}
		if (this.cardRef.getType() == WindowGame.Cards.M_LIGHTNING2)
		{
			term = "CARD_" + WindowGame.Cards.M_LIGHTNING + "_DESCRIPTION";
		}
		if (this.cardRef.getType() == WindowGame.Cards.M_HEAL2)
		{
			term = "CARD_" + WindowGame.Cards.M_HEAL + "_DESCRIPTION";
		}
		this.helpWindow.linkText("content", Global.helpText.getText(term));
		// Collects upgrade lines from several text entries; a null or empty description from any
		// entry simply adds nothing.
		List<string> list = new List<string>();
		// Each "2" variant also gets its base card's _UPGRADE text, so these lines come first in
		// the list.
		if (this.cardRef.getType() == WindowGame.Cards.W_TRAP2)
		{
			term = "CARD_" + WindowGame.Cards.W_TRAP + "_UPGRADE";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.cardRef.getType() == WindowGame.Cards.W_TOWER2)
		{
			term = "CARD_" + WindowGame.Cards.W_TOWER + "_UPGRADE";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.cardRef.getType() == WindowGame.Cards.W_ARTILLERY2)
		{
			term = "CARD_" + WindowGame.Cards.W_ARTILLERY + "_UPGRADE";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.cardRef.getType() == WindowGame.Cards.M_ABSORPTION2)
		{
			term = "CARD_" + WindowGame.Cards.M_ABSORPTION + "_UPGRADE";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.cardRef.getType() == WindowGame.Cards.M_LIGHTNING2)
		{
			term = "CARD_" + WindowGame.Cards.M_LIGHTNING + "_UPGRADE";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.cardRef.getType() == WindowGame.Cards.M_HEAL2)
		{
			term = "CARD_" + WindowGame.Cards.M_HEAL + "_UPGRADE";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		// These three card types list combinations instead of upgrades, matching the
		// "combinations" heading render draws for martial cards.
		if (this.cardRef.getType() == WindowGame.Cards.K_ATTACK || this.cardRef.getType() == WindowGame.Cards.K_DEFENSE || this.cardRef.getType() == WindowGame.Cards.K_SPEED)
		{
			term = "CARD_" + this.cardRef.getType() + "_COMBINATIONS";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		// upgrade[0] to upgrade[3] map in order to the _ABILITY, _ATTACK, _DEFENSE and _AGILITY
		// entries; each set flag appends its lines.
		if (this.cardRef.upgrade[0])
		{
			term = "CARD_" + this.cardRef.getType() + "_ABILITY";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.cardRef.upgrade[1])
		{
			term = "CARD_" + this.cardRef.getType() + "_ATTACK";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.cardRef.upgrade[2])
		{
			term = "CARD_" + this.cardRef.getType() + "_DEFENSE";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.cardRef.upgrade[3])
		{
			term = "CARD_" + this.cardRef.getType() + "_AGILITY";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		// The hero text is shown when player ability 35 equals 1 or the current chapter is in
		// BATTLE mode, and only if upgrade[1], upgrade[2] and upgrade[3] are all set; upgrade[0]
		// is not required.
		if (Global.player.getAbility(35) == 1 || (Global.currentChapter != null && Global.currentChapter.getGameType() == WindowGame.GameMode.BATTLE))
		{
			if (this.cardRef.upgrade[1] && this.cardRef.upgrade[2] && this.cardRef.upgrade[3])
			{
				term = "CARD_" + this.cardRef.getType() + "_HERO";
				List<string> description = Global.helpText.getText(term).getDescription();
				if (description != null && description.Count >= 1)
				{
					for (int i = 0; i < description.Count; i++)
					{
						list.Add(description[i]);
					}
				}
			}
		}
		// An empty list still produces an upgrades frame, leaving the area under the heading
		// blank.
		TextContainer data = new TextContainer("upgrades", list);
		this.helpWindow.addTextFrame("upgrades", new Vector2(0.05f, 0.21f), new Vector2(0.95f, 0.48f));
		this.helpWindow.linkText("upgrades", data);
	}

	/// <summary>
	/// Mirrors the card version but adds live status lines such as stun or fear time and morale,
	/// read from the unit when the window opens and not refreshed afterwards.
	/// </summary>
	public void activate(Unit u)
	{
		this.unitRef = u;
		this.bActive = true;
		this.windowType = HelpSystem.HelpWindowType.UNIT_WINDOW;
		this.helpWindow = WindowUtilities.createHelpWindow(this.windowType);
		// The "content" frame is added after the key is built but before linking, the same order
		// the card path uses.
		string term = "UNIT_" + this.unitRef.getType() + "_DESCRIPTION";
		this.helpWindow.addTextFrame("content", new Vector2(0.05f, 0.57f), new Vector2(0.95f, 0.85f));
		this.helpWindow.linkText("content", Global.helpText.getText(term));
		List<string> list = new List<string>();
		if (this.unitRef.getType() == WindowGame.Units.TRAP)
		{
			// The cast is safe only because the type check above guarantees a trap unit.
			UnitTrap unitTrap = (UnitTrap)this.unitRef;
			if (unitTrap.upgraded())
			{
				term = "UNIT_" + this.unitRef.getType() + "_UPGRADE";
				List<string> description = Global.helpText.getText(term).getDescription();
				if (description != null && description.Count >= 1)
				{
					for (int i = 0; i < description.Count; i++)
					{
						list.Add(description[i]);
					}
				}
			}
		}
		if (this.unitRef.getType() == WindowGame.Units.TOWER)
		{
			UnitTower unitTower = (UnitTower)this.unitRef;
			// The tower upgrade text is tied to maxHealth being exactly 8; any other value skips
			// it even if the tower differs in other ways.
			if (unitTower.maxHealth == 8)
			{
				term = "UNIT_" + this.unitRef.getType() + "_UPGRADE";
				List<string> description = Global.helpText.getText(term).getDescription();
				if (description != null && description.Count >= 1)
				{
					for (int i = 0; i < description.Count; i++)
					{
						list.Add(description[i]);
					}
				}
			}
			// Manned and upgraded are checked separately, so a tower can show both entries.
			if (unitTower.isManned())
			{
				term = "UNIT_" + this.unitRef.getType() + "_MANNED";
				List<string> description = Global.helpText.getText(term).getDescription();
				if (description != null && description.Count >= 1)
				{
					for (int i = 0; i < description.Count; i++)
					{
						list.Add(description[i]);
					}
				}
			}
		}
		// Same index-to-entry mapping as for cards, but the hero entry below follows bUltimate
		// rather than a combination of these flags.
		if (this.unitRef.upgrades[0])
		{
			term = "UNIT_" + this.unitRef.getType() + "_ABILITY";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.unitRef.upgrades[1])
		{
			term = "UNIT_" + this.unitRef.getType() + "_ATTACK";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.unitRef.upgrades[2])
		{
			term = "UNIT_" + this.unitRef.getType() + "_DEFENSE";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.unitRef.upgrades[3])
		{
			term = "UNIT_" + this.unitRef.getType() + "_AGILITY";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.unitRef.bUltimate)
		{
			term = "UNIT_" + this.unitRef.getType() + "_HERO";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		// Each status effect appends its shared UNIT_EFFECT_ description regardless of unit type.
		if (this.unitRef.getStunned())
		{
			term = "UNIT_EFFECT_STUN";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
			// Mathf.RoundToInt rounds halves to even, so a stun time of 3.4 shows "3s" and 2.5
			// shows "2s".
			string text = Global.miscText["remaining_time"] + ": " + Mathf.RoundToInt(this.unitRef.getStunTime()) + "s";
			list.Add(text);
		}
		if (this.unitRef.getImmolated())
		{
			term = "UNIT_EFFECT_FEAR";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
			// The fear entry is driven by getImmolated and shows getImmolatedTime rounded the same
			// way as the stun time.
			string text = Global.miscText["remaining_time"] + ": " + Mathf.RoundToInt(this.unitRef.getImmolatedTime()) + "s";
			list.Add(text);
		}
		if (this.unitRef.isRegenerating())
		{
			term = "UNIT_EFFECT_REGENERATING";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.unitRef.bFlying)
		{
			term = "UNIT_EFFECT_FLYING";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		if (this.unitRef.capturing())
		{
			term = "UNIT_EFFECT_CONVERTING";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
		}
		// Any non-zero morale, negative included, adds the morale text followed by the raw value,
		// e.g. "morale: -2" using the localized label.
		if (this.unitRef.morale != 0)
		{
			term = "UNIT_EFFECT_MORALE";
			List<string> description = Global.helpText.getText(term).getDescription();
			if (description != null && description.Count >= 1)
			{
				for (int i = 0; i < description.Count; i++)
				{
					list.Add(description[i]);
				}
			}
			string text = Global.miscText["morale"] + ": " + this.unitRef.morale;
			list.Add(text);
		}
		// Both unit and card paths name the second frame "upgrades", even though render heads the
		// unit one with the "effects" label.
		TextContainer data = new TextContainer("upgrades", list);
		this.helpWindow.addTextFrame("upgrades", new Vector2(0.05f, 0.21f), new Vector2(0.95f, 0.48f));
		this.helpWindow.linkText("upgrades", data);
	}

	public bool active()
	{
		return this.bActive;
	}

	/// <summary>
	/// Clears the subject references and the flag but keeps helpWindow and windowType, so render,
	/// which checks only helpWindow, can still draw the last window.
	/// </summary>
	public void deactivate()
	{
		this.buildingRef = null;
		this.cardRef = null;
		this.unitRef = null;
		this.bActive = false;
	}

	/// <summary>
	/// Meant to run once per frame while active; with no window yet it just resets state.
	/// </summary>
	public void update()
	{
		if (this.helpWindow == null)
		{
			this.deactivate();
			return;
		}
		// processInput returns the label of the chosen button, so closing depends on it matching
		// the localized "ok" text exactly.
		string key = this.helpWindow.processInput();
		if (key == Global.miscText["ok"])
		{
			this.deactivate();
		}
	}

	/// <summary>
	/// Draws the window first so the heading and bamboo strip from the helpers land on top of it.
	/// </summary>
	public void render()
	{
		if (this.helpWindow == null)
		{
			return;
		}
		this.helpWindow.render();
		if (this.windowType == HelpSystem.HelpWindowType.CARD_WINDOW)
		{
			this.renderCardData();
		}
		if (this.windowType == HelpSystem.HelpWindowType.UNIT_WINDOW)
		{
			this.renderWindowData();
		}
	}

	/// <summary>
	/// Draws a bamboo strip centred at (400, 240) in interface units and a heading just below it.
	/// The push and pop keep the translate, scale and rotate from leaking into later drawing, and
	/// resetProperties undoes the colour, alignment, font and scale set at the top.
	/// </summary>
	private void renderCardData()
	{
		TextController.instance.enableCustomColor(1f, 1f, 1f, 1f);
		TextController.instance.centerAlignment();
		TextController.instance.setFont(TextController.FontType.MEDIUM_FONT);
		TextController.instance.enableCustomScale(0.8f);
		OpenGLUtils.push();
		OpenGLUtils.translate(400f * Global.INTERFACE_SCALE_RATIO, 240f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(250f * Global.INTERFACE_SCALE_RATIO, 150f * Global.INTERFACE_SCALE_RATIO, 1f);
		// The 90-degree turn about the z axis lays the strip sideways; the 250 by 150 scale is
		// applied before the rotation in this call order.
		OpenGLUtils.rotate(90f, 0f, 0f, 1f);
		Global.graphics.renderObject("quests_bamboo");
		OpenGLUtils.pop();
		// Reads cardRef, which activate(Card) sets together with CARD_WINDOW; martial cards are
		// headed "combinations", the rest "upgrades".
		if (this.cardRef.getCategory() == Card.SkillBranch.MARTIAL)
		{
			TextController.instance.print(400f * Global.INTERFACE_SCALE_RATIO, 225f * Global.INTERFACE_SCALE_RATIO, Global.miscText["combinations"]);
		}
		else
		{
			TextController.instance.print(400f * Global.INTERFACE_SCALE_RATIO, 225f * Global.INTERFACE_SCALE_RATIO, Global.miscText["upgrades"]);
		}
		TextController.instance.resetProperties();
	}

	/// <summary>
	/// Same drawing steps as renderCardData, but with a fixed "effects" heading for the unit window
	/// and no dependence on the unit reference.
	/// </summary>
	private void renderWindowData()
	{
		TextController.instance.enableCustomColor(1f, 1f, 1f, 1f);
		TextController.instance.centerAlignment();
		TextController.instance.setFont(TextController.FontType.MEDIUM_FONT);
		TextController.instance.enableCustomScale(0.8f);
		OpenGLUtils.push();
		OpenGLUtils.translate(400f * Global.INTERFACE_SCALE_RATIO, 240f * Global.INTERFACE_SCALE_RATIO, 0f);
		OpenGLUtils.scale(250f * Global.INTERFACE_SCALE_RATIO, 150f * Global.INTERFACE_SCALE_RATIO, 1f);
		OpenGLUtils.rotate(90f, 0f, 0f, 1f);
		Global.graphics.renderObject("quests_bamboo");
		OpenGLUtils.pop();
		TextController.instance.print(400f * Global.INTERFACE_SCALE_RATIO, 225f * Global.INTERFACE_SCALE_RATIO, Global.miscText["effects"]);
		// Without this reset the white colour, centring and 0.8 scale would stay in effect for
		// whatever text is printed next.
		TextController.instance.resetProperties();
	}
}
