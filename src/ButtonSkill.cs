using System.Collections.Generic;
using UnityEngine;
using Echo17.EndGame;

/// <summary>
/// One node of the skill tree. The button sits at a fixed place in tree space (stored in scaled
/// interface units, like Arrow), is drawn inside the SkillTreeCamera transform, and opens a
/// description window from which its ability can be learned. Arrows coming in lead from the
/// parent skills; an incoming arrow with no source marks a branch root. Arrows going out lead to
/// the skills this one unlocks.
/// </summary>
public class ButtonSkill
{
	/// <summary>
	/// LOCKED: a parent is still missing. AVAILABLE: a parent is owned (or the skill is a root),
	/// so it can be learned with a skill point. PURCHASED: the player owns the ability.
	/// </summary>
	public enum SkillState
	{
		LOCKED,
		AVAILABLE,
		PURCHASED
	}

	/// <summary>
	/// Button radius in interface units when no size is given: the ordinary skills. Branch tiers
	/// pass 17 and the passives 18.
	/// </summary>
	private const int DEFAULT_SIZE = 15;

	/// <summary>
	/// Skill points one skill costs.
	/// </summary>
	private const int SKILL_COST = 1;

	public Player.SkillTypes ability;

	protected SkillState state;

	protected GenericWindow window;

	protected AbilityTextContainer abilityDetails;

	protected ImageBanners banners;

	private float posX, posY;

	private int size;

	private string textureName;

	private List<Arrow> arrowsIn;

	private List<Arrow> arrowsOut;

	// Pulse of the glow drawn over a skill that can be learned right now.
	private float glowPulse;

	private int glowPulseDir;

	// Time left to flash the requirements after a refused purchase.
	private float refusedTimer;

	/// <summary>
	/// _size is the button radius in interface units; it is scaled at draw time like the
	/// position.
	/// </summary>
	public ButtonSkill(float _posX, float _posY, Player.SkillTypes _ability, int _size = DEFAULT_SIZE)
	{
		ability = _ability;
		posX = _posX * Global.INTERFACE_SCALE_RATIO;
		posY = _posY * Global.INTERFACE_SCALE_RATIO;
		size = _size;
		textureName = ability.ToString().ToLower() + "_skill";
		arrowsIn = new List<Arrow>();
		arrowsOut = new List<Arrow>();
		state = SkillState.LOCKED;
		window = null;
		banners = null;
		glowPulse = 0f;
		glowPulseDir = 1;
		refusedTimer = 0f;
		if (Global.abilitiesText != null)
		{
			abilityDetails = Global.abilitiesText.getAbility(ability);
		}
		if (abilityDetails == null)
		{
			Utilities.LogError("No ability text for " + ability);
		}
	}

	public void addArrowIn(Arrow arrow)
	{
		arrowsIn.Add(arrow);
	}

	public void addArrowOut(Arrow arrow)
	{
		arrowsOut.Add(arrow);
	}

	/// <summary>
	/// Marks the ability as owned, both on this button and in the player's data, and lets the
	/// skills it leads to become available. Used for abilities read from the profile and for
	/// the passives won in the campaign; no skill point is spent here.
	/// </summary>
	public void addAbility()
	{
		if (Global.player.getAbility((int)ability) != 1)
		{
			Global.player.setAbility((int)ability, 1);
		}
		// Through the virtual refresh, so a passive whose window is already built shows its text.
		updateStates();
		updateNeighbours();
	}

	public void setState(SkillState _state)
	{
		state = _state;
		for (int i = 0; i < arrowsIn.Count; i++)
		{
			arrowsIn[i].setState((int)state);
		}
	}

	/// <summary>
	/// Recomputes the state from the player's abilities and the parent skills.
	/// </summary>
	public virtual void updateStates()
	{
		updateStates(false);
	}

	/// <summary>
	/// Owned in the player's data: PURCHASED. Otherwise AVAILABLE when any incoming arrow is a
	/// root (no source) or comes from a purchased skill, else LOCKED. A skill with no incoming
	/// arrows (the passives) can only be owned or locked. With bNeighbours the skills this one
	/// leads to are recomputed as well.
	/// </summary>
	public void updateStates(bool bNeighbours)
	{
		SkillState newState = SkillState.LOCKED;
		if (Global.player.getAbility((int)ability) == 1)
		{
			newState = SkillState.PURCHASED;
		}
		else
		{
			for (int i = 0; i < arrowsIn.Count; i++)
			{
				ButtonSkill parent = arrowsIn[i].getInButton();
				if (parent == null || parent.state == SkillState.PURCHASED)
				{
					newState = SkillState.AVAILABLE;
					break;
				}
			}
		}
		setState(newState);
		if (bNeighbours)
		{
			updateNeighbours();
		}
	}

	/// <summary>
	/// The skills this one leads to. They are refreshed through the virtual updateStates so a
	/// passive relinks its window text.
	/// </summary>
	private void updateNeighbours()
	{
		for (int i = 0; i < arrowsOut.Count; i++)
		{
			ButtonSkill child = arrowsOut[i].getOutButton();
			if (child != null && child != this)
			{
				child.updateStates();
			}
		}
	}

	/// <summary>
	/// True when this skill can be learned now: a parent is owned and a skill point is free.
	/// </summary>
	public bool requirementsMet()
	{
		return state == SkillState.AVAILABLE && Global.player.getSkillPoints() >= SKILL_COST;
	}

	/// <summary>
	/// Learn: bought only when a parent is owned and a skill point is free; the ability is saved
	/// in the player's data, one point is spent and the skills it leads to are updated. Else the
	/// purchase is refused and the missing requirements flash in the window.
	/// </summary>
	protected virtual void attemptPurchase()
	{
		if (state == SkillState.PURCHASED)
		{
			return;
		}
		if (requirementsMet())
		{
			Global.player.setAbility((int)ability, 1);
			Global.player.addSkillPoints(-SKILL_COST);
			setState(SkillState.PURCHASED);
			updateNeighbours();
			AudioController.instance.QueueEvent(new AudioEvent("UI_SM_LearnSkill", AUDIOEVENTACTION.Play));
			Utilities.Log("Skill learned: " + ability + ", skill points left " + Global.player.getSkillPoints());
			// The skills tutorial waits on its learn slide (13, which WindowSkills keeps out of the
			// tutorial input) until a skill is learned.
			if (Global.currentChapter != null && Global.currentChapter.getTutorialSystem().getCurrentSlideNo() == 13)
			{
				Global.currentChapter.getTutorialSystem().nextSlide();
			}
		}
		else
		{
			refusedTimer = 1f;
			Utilities.Log("Skill refused: " + ability + " (" + state + ", skill points " + Global.player.getSkillPoints() + ")");
		}
	}

	/// <summary>
	/// Builds the description window: the ability's name as header and its description in the
	/// text frame.
	/// </summary>
	protected virtual void windowInit()
	{
		window = WindowUtilities.createSkillWindow();
		if (abilityDetails != null)
		{
			window.linkHeaderText(abilityDetails.getAbilityName().ToLower());
			window.linkText("Description", new TextContainer(abilityDetails.getAbilityName(), abilityDetails.getDescription()));
		}
	}

	/// <summary>
	/// Selects this skill: its description window is shown and takes the input until closed.
	/// </summary>
	public void openWindow()
	{
		if (abilityDetails == null && Global.abilitiesText != null)
		{
			abilityDetails = Global.abilitiesText.getAbility(ability);
		}
		if (window == null)
		{
			windowInit();
		}
		if (banners == null)
		{
			banners = new ImageBanners(ability);
		}
		else
		{
			banners.resetPos();
		}
		refusedTimer = 0f;
		Global.currentSkill = this;
	}

	/// <summary>
	/// Tree-space hit test, the same conversion as SkillTreeCamera: offset from the screen centre,
	/// divided by zoom, minus the pan. A tap on the button opens its window.
	/// </summary>
	public void processInput(float camX, float camY, float zoom)
	{
		// The top bar (above 400 interface units) covers the tree.
		if (Global.input_processed || !(Global.singleTap || Global.doubleTap) || Global.cursorY >= 400f * Global.INTERFACE_SCALE_RATIO)
		{
			return;
		}
		float tX = ((Global.cursorX - Global.SCREEN_WIDTH / 2f) * (1 / zoom)) - camX;
		float tY = ((Global.cursorY - Global.SCREEN_HEIGHT / 2f) * (1 / zoom)) - camY;
		float radius = size * Global.INTERFACE_SCALE_RATIO;
		if (tX > posX - radius && tX < posX + radius && tY > posY - radius && tY < posY + radius)
		{
			openWindow();
			Global.input_processed = true;
		}
	}

	/// <summary>
	/// Input of the open description window: learn tries the purchase, back closes the window.
	/// The window is modal, so the input is always consumed.
	/// </summary>
	public void processDescriptionInput()
	{
		if (window == null)
		{
			windowInit();
		}
		string text = window.processInput();
		if (text != null)
		{
			if (text == Global.miscText["learn"])
			{
				attemptPurchase();
			}
			else if (text == Global.miscText["back"])
			{
				Global.window_skills.skillDeselect();
			}
		}
		Global.input_processed = true;
	}

	/// <summary>
	/// Draws the button in tree space (inside the camera transform): the texture of its state,
	/// and a pulsing glow while it can be learned.
	/// </summary>
	public void render()
	{
		OpenGLUtils.push();
		OpenGLUtils.translate(posX, posY, 0f);
		OpenGLUtils.scale(size * Global.INTERFACE_SCALE_RATIO, size * Global.INTERFACE_SCALE_RATIO, 1f);
		if (requirementsMet())
		{
			glowPulse = Utilities.constrain(glowPulse + (float)glowPulseDir * Time.deltaTime * 0.3f, 0f, 0.3f);
			if (glowPulse <= 0f || glowPulse >= 0.3f)
			{
				glowPulseDir *= -1;
			}
			OpenGLUtils.blendModeAdditive(0f, glowPulse, 0f, 1f);
		}
		else
		{
			glowPulse = 0f;
			glowPulseDir = 1;
		}
		Global.graphics.renderObject(getButtonTexture(state));
		OpenGLUtils.blendModeReplace();
		OpenGLUtils.pop();
	}

	/// <summary>
	/// Screen-space description window with the side banners, the requirements (one skill point
	/// and the parent skills, dimmed while missing, flashing red after a refused purchase) and
	/// the acquired stamp once owned.
	/// </summary>
	public virtual void renderDescription()
	{
		if (window == null)
		{
			windowInit();
		}
		if (banners == null)
		{
			banners = new ImageBanners(ability);
		}
		banners.update();
		banners.render();
		window.render();
		if (refusedTimer > 0f)
		{
			refusedTimer -= Time.deltaTime;
		}
		if (state == SkillState.PURCHASED)
		{
			OpenGLUtils.push();
			OpenGLUtils.translate(325 * Global.INTERFACE_SCALE_RATIO, 100 * Global.INTERFACE_SCALE_RATIO, 0);
			OpenGLUtils.scale(70 * Global.INTERFACE_SCALE_RATIO, 70 * Global.INTERFACE_SCALE_RATIO, 1);
			OpenGLUtils.rotate(30, 0, 0, 1);
			Global.graphics.renderObject("acquired_stamp");
			OpenGLUtils.pop();
			return;
		}
		renderRequirements();
	}

	/// <summary>
	/// The requirement row under the window's requirements header: the skill point first, then
	/// each parent skill, 50 interface units apart around the window centre.
	/// </summary>
	private void renderRequirements()
	{
		List<ButtonSkill> parents = new List<ButtonSkill>();
		for (int i = 0; i < arrowsIn.Count; i++)
		{
			if (arrowsIn[i].getInButton() != null)
			{
				parents.Add(arrowsIn[i].getInButton());
			}
		}
		// Between the learn/back buttons (0.1 of the height) and the header (0.4).
		Vector2 position = window.getPosition();
		Vector2 halfSize = window.getWindowSize();
		float rowY = position.y - halfSize.y + 0.25f * halfSize.y * 2f;
		float startX = position.x / Global.INTERFACE_SCALE_RATIO - (parents.Count * 50f) / 2f;
		bool bFlash = refusedTimer > 0f && ((int)(refusedTimer * 6f)) % 2 == 0;
		bool bPointFree = Global.player.getSkillPoints() >= SKILL_COST;
		setRequirementColour(bPointFree, bFlash);
		OpenGLUtils.push();
		OpenGLUtils.translate(startX * Global.INTERFACE_SCALE_RATIO, rowY, 0f);
		OpenGLUtils.scale(18f * Global.INTERFACE_SCALE_RATIO, 18f * Global.INTERFACE_SCALE_RATIO, 1f);
		Global.graphics.renderObject("skill_point");
		OpenGLUtils.pop();
		OpenGLUtils.blendModeReplace();
		TextController.instance.setFont(TextController.FontType.MEDIUM_FONT);
		TextController.instance.centerAlignment();
		TextController.instance.enableCustomColor(0f, 0f, 0f, 1f);
		TextController.instance.print((startX + 22f) * Global.INTERFACE_SCALE_RATIO, rowY, SKILL_COST.ToString());
		TextController.instance.resetProperties();
		for (int j = 0; j < parents.Count; j++)
		{
			setRequirementColour(parents[j].state == SkillState.PURCHASED, bFlash);
			OpenGLUtils.push();
			OpenGLUtils.translate((startX + 50f * (j + 1)) * Global.INTERFACE_SCALE_RATIO, rowY, 0f);
			OpenGLUtils.scale(18f * Global.INTERFACE_SCALE_RATIO, 18f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject(parents[j].getButtonTexture(SkillState.PURCHASED));
			OpenGLUtils.pop();
			OpenGLUtils.blendModeReplace();
		}
	}

	private void setRequirementColour(bool bMet, bool bFlash)
	{
		if (bMet)
		{
			OpenGLUtils.blendModeReplace();
		}
		else if (bFlash)
		{
			OpenGLUtils.blendModeModulate(1f, 0.2f, 0.2f, 1f);
		}
		else
		{
			OpenGLUtils.blendModeModulate(0.5f, 0.5f, 0.5f, 1f);
		}
	}

	/// <summary>
	/// Texture of the button in the given state: "&lt;ability&gt;_skill" when owned, with
	/// "_available" or "_locked" appended otherwise.
	/// </summary>
	public string getButtonTexture(SkillState _state)
	{
		switch (_state)
		{
		case SkillState.PURCHASED:
			return textureName;
		case SkillState.AVAILABLE:
			return textureName + "_available";
		default:
			return textureName + "_locked";
		}
	}

	/// <summary>
	/// The camera translation that centres this button on screen (SkillTreeCamera.moveTo takes the
	/// negated tree position).
	/// </summary>
	public Vector2 getCameraLocation()
	{
		return new Vector2(-posX, -posY);
	}

	/// <summary>
	/// Button radius in interface units (unscaled), as the movie animations expect.
	/// </summary>
	public float getSize()
	{
		return size;
	}
}
