/*
 * Represents one level marker on the campaign map. The constructor scales its position, size and
 * hit area by INTERFACE_SCALE_RATIO. update() turns the player's saved progress for the level into
 * a LevelState, which render() uses to decide whether the icon, medals and outgoing paths are
 * drawn. processInput only records a tap by starting the short selectAttempt timer; render() later
 * resolves that timer into a purchase prompt or selectChapter(), or cancels it.
 * processSummaryInput handles taps on the open summary panel and hands control to
 * processBriefingInput while bBriefing is set, and the briefing text scroll range comes from
 * calculateTextYPosition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Echo17.EndGame;

public partial class ButtonLevel
{
	/// <summary>
	/// Takes unscaled map coordinates and size and multiplies each by INTERFACE_SCALE_RATIO.
	/// iconTexture is not assigned earlier in this constructor, so the flag test further down
	/// relies on initLevelScripts having set it, and moving that test above the call would read
	/// null.
	/// </summary>
	public ButtonLevel(float _posX, float _posY, float _size, Player.CampaignLevels _level)
	{
		this.level = _level;
		// Starts HIDDEN until update() reads the player's progress for this level.
		this.state = ButtonLevel.LevelState.HIDDEN;
		this.posX = _posX * Global.INTERFACE_SCALE_RATIO;
		this.posY = _posY * Global.INTERFACE_SCALE_RATIO;
		this.size = _size * Global.INTERFACE_SCALE_RATIO;
		this.outLevels = new List<ButtonLevel>();
		this.outPaths = new List<CampaignPath>();
		this.unlockMessage = -1;
		// The chapter text can be null, and then briefingLines stays unset. calculateTextYPosition
		// and renderBriefing dereference both, so they need a level that has a chapter.
		this.briefing = Global.campaignText.getChapter(this.level);
		if (this.briefing != null)
		{
			this.briefingLines = this.briefing.getDescription();
		}
		this.bBriefing = false;
		this.initLevelScripts();
		// touchArea packs the hit-square centre in x and y and its half-width in z. For normal
		// icons the half-width equals the full scaled size.
		this.touchArea = new Vector3(this.posX, this.posY, this.size);
		// Four medal offsets placed symmetrically about the icon: x at -30, -10, 10, 30 and y at
		// -30, -40, -40, -30, all in scaled units.
		this.medalsPos = new Vector2[4];
		this.medalsPos[0] = new Vector2(-30f * Global.INTERFACE_SCALE_RATIO, -30f * Global.INTERFACE_SCALE_RATIO);
		this.medalsPos[1] = new Vector2(-10f * Global.INTERFACE_SCALE_RATIO, -40f * Global.INTERFACE_SCALE_RATIO);
		this.medalsPos[2] = new Vector2(10f * Global.INTERFACE_SCALE_RATIO, -40f * Global.INTERFACE_SCALE_RATIO);
		this.medalsPos[3] = new Vector2(30f * Global.INTERFACE_SCALE_RATIO, -30f * Global.INTERFACE_SCALE_RATIO);
		if (this.iconTexture.Contains("flag"))
		{
			// Flag icons are drawn at double size. The hit square moves by half the new size so it
			// sits over the flag rather than its pole base. Example: size 20 becomes 40, the
			// centre becomes (posX+20, posY+20) and the half-width is 20. The medal arc is raised
			// by 20 units to match.
			this.size *= 2f;
			this.touchArea = new Vector3(this.posX + this.size * 0.5f, this.posY + this.size * 0.5f, this.size * 0.5f);
			this.medalsPos[0] = new Vector2(-30f * Global.INTERFACE_SCALE_RATIO, -10f * Global.INTERFACE_SCALE_RATIO);
			this.medalsPos[1] = new Vector2(-10f * Global.INTERFACE_SCALE_RATIO, -20f * Global.INTERFACE_SCALE_RATIO);
			this.medalsPos[2] = new Vector2(10f * Global.INTERFACE_SCALE_RATIO, -20f * Global.INTERFACE_SCALE_RATIO);
			this.medalsPos[3] = new Vector2(30f * Global.INTERFACE_SCALE_RATIO, -10f * Global.INTERFACE_SCALE_RATIO);
		}
		this.movieController = new MovieController();
		this.bQuestUnlock = false;
		if (this.level == Player.CampaignLevels.W_KNOWLEDGE_CAVE || this.level == Player.CampaignLevels.W_CLAN_CHALLENGE || this.level == Player.CampaignLevels.K_ABACUS_CAVE || this.level == Player.CampaignLevels.K_SCEPTER_CAVE || this.level == Player.CampaignLevels.K_CLAN_CHALLENGE || this.level == Player.CampaignLevels.M_ALCHEMY_CAVE || this.level == Player.CampaignLevels.M_CLOAK_CAVE || this.level == Player.CampaignLevels.M_CLAN_CHALLENGE)
		{
			this.bQuestUnlock = true;
		}
		// demoLock is indexed by the enum's integer value, so a level whose value lies past the
		// end of the table throws IndexOutOfRangeException here.
		this.bFeatureLock = ButtonLevel.demoLock[(int)this.level];
	}

	/// <summary>
	/// Chooses a background painting from environment. Any environment not listed keeps whatever
	/// background createBriefingWindow gave the window. The header is linked only when chapter text
	/// exists.
	/// </summary>
	private void initBriefingWindow()
	{
		this.briefingWindow = WindowUtilities.createBriefingWindow();
		switch (this.environment)
		{
		case ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01:
			this.briefingWindow.setBackgroundImage("environment_painting_plains");
			break;
		case ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01:
			this.briefingWindow.setBackgroundImage("environment_painting_winter");
			break;
		case ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01:
			this.briefingWindow.setBackgroundImage("environment_painting_jungle");
			break;
		case ButtonLevel.EnvironmentType.ENVIRONMENT_SKY:
			this.briefingWindow.setBackgroundImage("environment_painting_sky");
			break;
		}
		if (this.briefing != null)
		{
			this.briefingWindow.linkHeaderText(this.briefing.getChapterName());
		}
	}

	/// <summary>
	/// Maps the screen cursor into map space: it takes the offset from screen centre, divides by
	/// zoom, then subtracts the pan offset (tx, ty). It returns true and consumes the frame's input
	/// when the point falls inside the hit square, so the first button to claim a touch in a frame
	/// wins.
	/// </summary>
	public bool processInput(float tx, float ty, float zoom)
	{
		if (Global.window_campaign.IsCommunicatingWithAppStore())
		{
			return false;
		}
		if (!Global.input_processed)
		{
			float tX = (Global.cursorX - Global.SCREEN_WIDTH / 2f) * (1f / zoom) - tx;
			float tY = (Global.cursorY - Global.SCREEN_HEIGHT / 2f) * (1f / zoom) - ty;
			// The clamp comes after the conversion, so the cursor mapping uses the real zoom while
			// the hit square never shrinks below its base size. Example: at zoom 0.5 the cursor
			// offset is doubled, but the half-width is still multiplied by 1.
			if (zoom <= 1f)
			{
				zoom = 1f;
			}
			if (tX > this.touchArea.x - this.touchArea.z * zoom && tX < this.touchArea.x + this.touchArea.z * zoom && tY > this.touchArea.y - this.touchArea.z * zoom && tY < this.touchArea.y + this.touchArea.z * zoom)
			{
				// A tap only arms a 0.2 second timer, and render() decides later whether it
				// becomes a selection. A touch without a tap, such as a drag passing over the
				// icon, is still consumed.
				if (Global.singleTap || Global.doubleTap)
				{
					this.selectAttempt = 0.2f;
				}
				Global.input_processed = true;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs while the briefing is open and always returns true, so no other handler sees input. The
	/// three regions are tested independently, not as else-if. Top right starts the battle unless
	/// story time is active, top left closes the briefing, and the band between y 150 and 400 ends
	/// story time.
	/// </summary>
	public bool processBriefingInput()
	{
		if (!Global.input_processed)
		{
			if (Global.cursorX > 600f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 100f * Global.INTERFACE_SCALE_RATIO && !this.bStoryTime)
			{
				Global.currentChapter.initTutorialSystem((int)Global.currentChapter.getLevel());
				GameController.instance.signalWindowChange(GameController.GameWindows.CAMPAIGN_MENU, GameController.GameWindows.BATTLE_MENU);
			}
			if (Global.cursorX < 200f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 100f * Global.INTERFACE_SCALE_RATIO)
			{
				AudioController.instance.QueueEvent(new AudioEvent("UI_CM_BriefingWindowBack", AUDIOEVENTACTION.Play));
				this.bBriefing = false;
			}
			if (Global.cursorY > 150f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 400f * Global.INTERFACE_SCALE_RATIO && this.bStoryTime)
			{
				this.endStoryTime();
			}
			Global.input_processed = true;
		}
		// Dragging scrolls the text at half the finger speed. Example: a 40 unit move shifts textY
		// by 20, clamped to the range set by calculateTextYPosition.
		if (Global.dragging)
		{
			float d = Global.cursorY - this.prevCursorY;
			this.textY += d * 0.5f;
			this.textY = Utilities.constrain(this.textY, this.textMinY, this.textMaxY);
		}
		// Updated on every call so the next drag delta is measured from this frame and not from
		// the drag's start.
		this.prevCursorY = Global.cursorY;
		return true;
	}

	/// <summary>
	/// Clears the movie and queues slide-in animations for the two small buttons. The left one
	/// travels from x -100, overshoots to 140 in 0.3 s and settles at 120 in 0.1 s. The right one
	/// comes from 900 to 660 and settles at 680. These end points match where renderBriefing draws
	/// the static buttons once the movie is no longer paused.
	/// </summary>
	private void endStoryTime()
	{
		this.bStoryTime = false;
		this.movieController.clear();
		List<Vector2> destList = new List<Vector2>();
		List<float> timeList = new List<float>();
		destList.Add(new Vector2(140f, 40f));
		timeList.Add(0.3f);
		destList.Add(new Vector2(120f, 40f));
		timeList.Add(0.1f);
		this.movieController.addMoveAnimation(new Vector2(-100f, 40f), destList, timeList, "window_button_small", 100f, 1f, 0f, 0f, true);
		destList = new List<Vector2>();
		timeList = new List<float>();
		destList.Add(new Vector2(660f, 40f));
		timeList.Add(0.3f);
		destList.Add(new Vector2(680f, 40f));
		timeList.Add(0.1f);
		this.movieController.addMoveAnimation(new Vector2(900f, 40f), destList, timeList, "window_button_small", 100f, 1f, 0f, 0f, true);
	}

	public void closeStoryWindow()
	{
		this.bBriefing = false;
	}

	/// <summary>
	/// The order of checks matters. A paused movie swallows all input, an open briefing takes over
	/// next, and then, on a tap, an open medal window is closed before the panel is tested.
	/// </summary>
	public bool processSummaryInput()
	{
		if (this.movieController.Paused())
		{
			return true;
		}
		if (this.bBriefing)
		{
			return this.processBriefingInput();
		}
		if (!Global.input_processed && (Global.singleTap || Global.doubleTap))
		{
			if (Global.window_campaign.bMedalWindow)
			{
				Global.window_campaign.closeMedalWindow();
				Global.input_processed = true;
				return true;
			}
			float panelLeft;
			float panelRight;
			// The summary panel appears on the side of the screen opposite the icon. Levels left
			// of x 1250 scaled units get a panel spanning 420 to 780, and others get one spanning
			// 20 to 380.
			if (this.posX < 1250f * Global.INTERFACE_SCALE_RATIO)
			{
				panelLeft = 420f * Global.INTERFACE_SCALE_RATIO;
				panelRight = 780f * Global.INTERFACE_SCALE_RATIO;
			}
			else
			{
				panelLeft = 20f * Global.INTERFACE_SCALE_RATIO;
				panelRight = 380f * Global.INTERFACE_SCALE_RATIO;
			}
			if (Global.cursorX > panelLeft && Global.cursorX < panelRight && Global.cursorY > 100f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < Global.SCREEN_HEIGHT - 90f * Global.INTERFACE_SCALE_RATIO)
			{
				// The play strip is the panel inset by 80 units on each side, between y 110 and
				// 175. Example at scale 1 with the 420 to 780 panel: x 500 to 700. Both branches
				// start the tutorial system and switch to the battle menu, and they differ only in
				// when the play sound is queued.
				if (Global.cursorX >= panelLeft + 80f * Global.INTERFACE_SCALE_RATIO && Global.cursorX <= panelRight - 80f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 110f * Global.INTERFACE_SCALE_RATIO && Global.cursorY <= 175f * Global.INTERFACE_SCALE_RATIO)
				{
					if (this.briefing != null)
					{
						Global.currentChapter.initTutorialSystem((int)Global.currentChapter.getLevel());
						GameController.instance.signalWindowChange(GameController.GameWindows.CAMPAIGN_MENU, GameController.GameWindows.BATTLE_MENU);
						AudioController.instance.QueueEvent(new AudioEvent("UI_CM_BriefingWindowPlay", AUDIOEVENTACTION.Play));
					}
					else
					{
						AudioController.instance.QueueEvent(new AudioEvent("UI_CM_BriefingWindowPlay", AUDIOEVENTACTION.Play));
						Global.currentChapter.initTutorialSystem((int)Global.currentChapter.getLevel());
						GameController.instance.signalWindowChange(GameController.GameWindows.CAMPAIGN_MENU, GameController.GameWindows.BATTLE_MENU);
					}
				}
				// The medal button spans panelLeft+30 to panelLeft+90 horizontally and y 190 to
				// 240, for example x 450 to 510 for the right-hand panel.
				if (Global.cursorX >= panelLeft + 30f * Global.INTERFACE_SCALE_RATIO && Global.cursorX <= panelLeft + 90f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 190f * Global.INTERFACE_SCALE_RATIO && Global.cursorY <= 240f * Global.INTERFACE_SCALE_RATIO)
				{
					Global.window_campaign.openMedalWindow();
				}
				// Any tap inside the panel is consumed, even one that hits neither button.
				Global.input_processed = true;
				return true;
			}
			// Taps in the 50 unit top strips at x 0 to 200 and 600 to 800 return false without
			// setting input_processed, leaving them to other input code.
			if ((Global.cursorX >= 0f && Global.cursorX < 200f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 0f && Global.cursorY < 50f * Global.INTERFACE_SCALE_RATIO) || (Global.cursorX >= 600f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 800f * Global.INTERFACE_SCALE_RATIO && Global.cursorY > 0f && Global.cursorY < 50f * Global.INTERFACE_SCALE_RATIO))
			{
				return false;
			}
			// The outer test already requires a tap, so every tap outside the panel and the top
			// strips deselects the chapter.
			if (Global.singleTap || Global.doubleTap)
			{
				Global.window_campaign.chapterDeselect();
				return false;
			}
		}
		// With no tap, the result simply reports whether a drag is in progress.
		return Global.dragging;
	}

	/// <summary>
	/// Sets the briefing scroll range. textMaxY is half the screen height plus half a font height
	/// per line after the first, plus another half font height per line beyond ten. Example: font
	/// 20, 14 lines and a half height of 240 give 240 + 130 + 40 = 410. Ten or fewer lines make the
	/// minimum equal the maximum, so the text cannot scroll. With no lines both are 0. The text
	/// starts at the minimum. It also calls endStoryTime, which restarts the button slide-in.
	/// </summary>
	private void calculateTextYPosition()
	{
		this.endStoryTime();
		float maxY = 0f;
		if (this.briefingLines.Count > 0)
		{
			maxY = Global.SCREEN_HALF_HEIGHT + TextController.instance.getFontSize() * 0.5f * (float)(this.briefingLines.Count - 1);
			if (this.briefingLines.Count > 10)
			{
				maxY += TextController.instance.getFontSize() * 0.5f * (float)(this.briefingLines.Count - 10);
			}
		}
		else
		{
			maxY = 0f;
		}
		this.textMaxY = maxY;
		if (this.briefingLines.Count > 10)
		{
			this.textMinY = 370f * Global.INTERFACE_SCALE_RATIO;
		}
		else
		{
			this.textMinY = this.textMaxY;
		}
		if (this.textMinY > this.textMaxY)
		{
			this.textMinY = this.textMaxY;
		}
		this.textY = this.textMinY;
	}

	/// <summary>
	/// Progress values 0 to 5 map onto the states. Any other value leaves the previous state
	/// unchanged.
	/// </summary>
	public void update()
	{
		switch (Global.player.getCampaignLevel(this.level))
		{
		case 0:
			this.state = ButtonLevel.LevelState.HIDDEN;
			break;
		case 1:
			this.state = ButtonLevel.LevelState.UNLOCKED;
			break;
		case 2:
			this.state = ButtonLevel.LevelState.PLAYED;
			break;
		case 3:
			this.state = ButtonLevel.LevelState.BRONZE;
			break;
		case 4:
			this.state = ButtonLevel.LevelState.SILVER;
			break;
		case 5:
			this.state = ButtonLevel.LevelState.GOLD;
			break;
		}
	}

	private void renderPaths()
	{
		for (int i = 0; i < this.outPaths.Count; i++)
		{
			this.outPaths[i].render();
		}
	}

	/// <summary>
	/// Flag icons get a small dot drawn under them. anim_frame moves between 0 and 1 over one
	/// second each way. The direction is the static dir, shared by every button.
	/// </summary>
	private void renderLevelIconSelected()
	{
		if (this.iconTexture.Contains("flag"))
		{
			OpenGLUtils.push();
			OpenGLUtils.translate(this.posX, this.posY - 1f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(8f * Global.INTERFACE_SCALE_RATIO, 8f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("campaign_dot");
			OpenGLUtils.pop();
		}
		this.anim_frame = Utilities.constrain(this.anim_frame + Time.deltaTime * (float)ButtonLevel.dir, 0f, 1f);
		if (this.anim_frame == 1f)
		{
			ButtonLevel.dir = -1;
		}
		if (this.anim_frame == 0f)
		{
			ButtonLevel.dir = 1;
		}
		// The pulse adds up to 10 units times a zoom factor clamped to 1 to 2. Example: zoom 0.5
		// gives a factor of 2, so the icon grows by up to 20 units; zoom 2 gives 1/2, clamped to
		// 1, so it grows by up to 10.
		this.renderNewLevelPulse(this.size + this.anim_frame * 10f * Utilities.constrain(1f / Global.window_campaign.getCameraZoom(), 1f, 2f) * Global.INTERFACE_SCALE_RATIO);
	}

	private void renderLevelIcon()
	{
		if (this.iconTexture.Contains("flag"))
		{
			OpenGLUtils.push();
			OpenGLUtils.translate(this.posX, this.posY - 1f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(8f * Global.INTERFACE_SCALE_RATIO, 8f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("campaign_dot");
			OpenGLUtils.pop();
		}
		this.renderNewLevelPulse(this.size);
		// The lock is drawn at touchArea.x, which for flag icons is shifted right by half the flag
		// size, and at posY.
		if (this.bFeatureLock && Global.window_campaign.FullGamePurchaseStatus() != WindowCampaign.PurchasedLevelStatus_e.PLS_PURCHASED)
		{
			OpenGLUtils.push();
			OpenGLUtils.translate(this.touchArea.x, this.posY, 0f);
			OpenGLUtils.scale(15f * Global.INTERFACE_SCALE_RATIO, 15f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("icon_locked");
			OpenGLUtils.pop();
		}
	}

	/// <summary>
	/// While getFirstTry() is false, the icon is redrawn with an additive tint of (0.5v, 0.25v,
	/// 0.25v), where v moves between 0 and 1 and reverses at each bound. blendModeReplace restores
	/// normal blending afterwards.
	/// </summary>
	private void renderNewLevelPulse(float scale)
	{
		if (!this.getFirstTry())
		{
			this.newLevelAnimValue += (float)this.newLevelAnimDir * Time.deltaTime;
			this.newLevelAnimValue = Utilities.constrain(this.newLevelAnimValue, 0f, 1f);
			if (this.newLevelAnimValue >= 1f || this.newLevelAnimValue <= 0f)
			{
				this.newLevelAnimDir *= -1;
			}
			OpenGLUtils.blendModeAdditive(this.newLevelAnimValue * 0.5f, this.newLevelAnimValue * 0.25f, this.newLevelAnimValue * 0.25f, 1f);
			OpenGLUtils.push();
			OpenGLUtils.translate(this.posX, this.posY, 0f);
			OpenGLUtils.scale(scale, scale, 1f);
			Global.graphics.renderObject(this.iconTexture);
			OpenGLUtils.pop();
			OpenGLUtils.blendModeReplace();
		}
		else
		{
			OpenGLUtils.push();
			OpenGLUtils.translate(this.posX, this.posY, 0f);
			OpenGLUtils.scale(scale, scale, 1f);
			Global.graphics.renderObject(this.iconTexture);
			OpenGLUtils.pop();
		}
	}

	/// <summary>
	/// Resolves a pending tap. The selection fires when the 0.2 s timer runs out or the finger
	/// lifts. Feature-locked levels start the unlock screen and purchase instead of selecting
	/// unless the full game is already purchased.
	/// </summary>
	public void render()
	{
		if (this.selectAttempt > 0f)
		{
			this.selectAttempt -= Time.deltaTime;
			if (this.selectAttempt <= 0f || Global.release)
			{
				this.selectAttempt = 0f;
				bool bPurchaseStarted = false;
				if (this.bFeatureLock)
				{
					WindowCampaign.PurchasedLevelStatus_e purchaseStatus = Global.window_campaign.FullGamePurchaseStatus();
					if (purchaseStatus != WindowCampaign.PurchasedLevelStatus_e.PLS_PURCHASED)
					{
						Global.window_campaign.triggerUnlockScreen(this);
						Global.window_campaign.purchaseGame();
						bPurchaseStarted = true;
					}
				}
				if (!bPurchaseStarted)
				{
					this.selectChapter();
				}
			}
			else if (Global.zooming)
			{
				this.selectAttempt = 0f;
			}
			else if (Global.dragging)
			{
				double d = (double)Mathf.Sqrt((Global.cursorX - Global.initialCursorX) * (Global.cursorX - Global.initialCursorX) + (Global.cursorY - Global.initialCursorY) * (Global.cursorY - Global.initialCursorY));
				if (d > 15.0 * (double)Global.INTERFACE_SCALE_RATIO)
				{
					this.selectAttempt = 0f;
				}
			}
		}
		// The >= tests depend on LevelState's numeric order. Paths appear only from BRONZE upward,
		// while the icon and medals appear from UNLOCKED upward.
		if (this.state >= ButtonLevel.LevelState.BRONZE)
		{
			this.renderPaths();
		}
		if (this.state >= ButtonLevel.LevelState.UNLOCKED)
		{
			if (Global.currentChapter == this)
			{
				this.renderLevelIconSelected();
			}
			else
			{
				this.renderLevelIcon();
			}
			this.renderMedals();
		}
	}

	/// <summary>
	/// Draws the full-screen story window, the scrollable briefing text, the chapter title and the
	/// back and play buttons. Because bStoryTime is cleared here on the first render, story time
	/// lasts at most until the next drawn frame.
	/// </summary>
	private void renderBriefing()
	{
		this.movieController.update();
		OpenGLUtils.push();
		OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT, 0f);
		OpenGLUtils.scale(Global.FULLSCREEN_SCALE, Global.FULLSCREEN_SCALE, 1f);
		Global.graphics.renderObject("story_window");
		OpenGLUtils.pop();
		if (this.bStoryTime)
		{
			this.endStoryTime();
		}
		// Each line is drawn one font height below the previous one. It fades out within two font
		// heights of the 80 and 380 bounds and is hidden beyond them. Example: font 20 at scale 1,
		// a line at 370 gets alpha (380-370)/40 = 0.25 and a line at 100 gets 0.5.
		for (int i = 0; i < this.briefingLines.Count; i++)
		{
			float lineY = this.textY - TextController.instance.getFontSize() * (float)i;
			float alpha = 1f;
			if (lineY < 380f * Global.INTERFACE_SCALE_RATIO && 380f * Global.INTERFACE_SCALE_RATIO - lineY < TextController.instance.getFontSize() * 2f)
			{
				alpha = (380f * Global.INTERFACE_SCALE_RATIO - lineY) / (TextController.instance.getFontSize() * 2f);
			}
			if (lineY > 80f * Global.INTERFACE_SCALE_RATIO && lineY - 80f * Global.INTERFACE_SCALE_RATIO < TextController.instance.getFontSize() * 2f)
			{
				alpha = (lineY - 80f * Global.INTERFACE_SCALE_RATIO) / (TextController.instance.getFontSize() * 2f);
			}
			if (lineY <= 80f * Global.INTERFACE_SCALE_RATIO || lineY >= 380f * Global.INTERFACE_SCALE_RATIO)
			{
				alpha = 0f;
			}
			TextController.instance.enableCustomColor(0f, 0f, 0f, alpha);
			TextController.instance.centerAlignment();
			TextController.instance.print(Global.SCREEN_HALF_WIDTH, this.textY - TextController.instance.getFontSize() * (float)i, this.briefingLines[i]);
			TextController.instance.resetProperties();
		}
		TextController.instance.enableCustomColor(0f, 0f, 0f, 1f);
		TextController.instance.centerAlignment();
		TextController.instance.print(Global.SCREEN_HALF_WIDTH, 425f * Global.INTERFACE_SCALE_RATIO, this.briefing.getChapterName());
		TextController.instance.resetProperties();
		// The static buttons are drawn only when the movie is not paused. While it is paused, the
		// movie's own animated copies are drawn instead.
		if (!this.bStoryTime && !this.movieController.Paused())
		{
			OpenGLUtils.push();
			OpenGLUtils.translate(120f * Global.INTERFACE_SCALE_RATIO, 40f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(100f * Global.INTERFACE_SCALE_RATIO, 100f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("window_button_small");
			OpenGLUtils.pop();
			OpenGLUtils.push();
			OpenGLUtils.translate(680f * Global.INTERFACE_SCALE_RATIO, 40f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(100f * Global.INTERFACE_SCALE_RATIO, 100f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("window_button_small");
			OpenGLUtils.pop();
			TextController.instance.setFont(TextController.FontType.HEADER_FONT);
			TextController.instance.centerAlignment();
			TextController.instance.print(120f * Global.INTERFACE_SCALE_RATIO, 40f * Global.INTERFACE_SCALE_RATIO, Global.miscText["back"]);
			TextController.instance.print(680f * Global.INTERFACE_SCALE_RATIO, 40f * Global.INTERFACE_SCALE_RATIO, Global.miscText["play"]);
			TextController.instance.resetProperties();
		}
		this.movieController.render();
	}

	/// <summary>
	/// The description window is created on first use and moved to windowPosition on every call.
	/// </summary>
	public void renderMedalDescriptions(Vector2 windowPosition)
	{
		if (this.medalWindow == null)
		{
			this.medalWindow = WindowUtilities.createDescriptionWindow(1, 1);
		}
		this.medalWindow.adjustPosition(windowPosition);
		this.medalWindow.render();
		float alpha = 1f;
		// Fades the text by horizontal position. Alpha is 0 at or below 10% and at or above 80% of
		// screen width. It rises from 0 to 1 between 10% and 25%, and falls from 1 to 0 between
		// 75% and 80%. Example: width 800 and x 140 give alpha 0.5.
		if (windowPosition.x <= 0.1f * Global.SCREEN_WIDTH || windowPosition.x >= 0.8f * Global.SCREEN_WIDTH)
		{
			alpha = 0f;
		}
		else if (windowPosition.x <= 0.25f * Global.SCREEN_WIDTH)
		{
			alpha = Utilities.map(windowPosition.x, 0.1f * Global.SCREEN_WIDTH, 0.25f * Global.SCREEN_WIDTH, 0f, 1f);
		}
		else if (windowPosition.x >= 0.75f * Global.SCREEN_WIDTH)
		{
			alpha = Utilities.map(windowPosition.x, 0.75f * Global.SCREEN_WIDTH, 0.8f * Global.SCREEN_WIDTH, 1f, 0f);
		}
		TextController.instance.centerAlignment();
		TextController.instance.enableCustomColor(1f, 1f, 1f, alpha);
		TextController.instance.enableCustomScale(0.75f);
		// VERSUS levels list four medals, each 50 units apart. Every other mode lists only first
		// try and survivor. With language "ru", the explanations use two shorter lines instead of
		// one.
		if (this.gameType == WindowGame.GameMode.VERSUS)
		{
			OpenGLUtils.push();
			OpenGLUtils.translate(windowPosition.x - 130f * Global.INTERFACE_SCALE_RATIO, windowPosition.y + 70f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("medal_first_try");
			OpenGLUtils.pop();
			TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y + 80f * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try"] + " - 100 XP");
			if (Global.GAME_LANGUAGE == "ru")
			{
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y + 65f * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try_explanation_line1"]);
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y + 50f * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try_explanation_line2"]);
			}
			else
			{
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y + 65f * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try_explanation"]);
			}
			OpenGLUtils.push();
			OpenGLUtils.translate(windowPosition.x - 130f * Global.INTERFACE_SCALE_RATIO, windowPosition.y + 20f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("medal_survivor");
			OpenGLUtils.pop();
			TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y + 30f * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor"] + "- 200 XP");
			TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y + 10f * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor_explanation"]);
			OpenGLUtils.push();
			OpenGLUtils.translate(windowPosition.x - 130f * Global.INTERFACE_SCALE_RATIO, windowPosition.y - 30f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("medal_defender");
			OpenGLUtils.pop();
			TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 20f * Global.INTERFACE_SCALE_RATIO, Global.miscText["defender"] + " - 100 XP");
			if (Global.GAME_LANGUAGE == "ru")
			{
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 35f * Global.INTERFACE_SCALE_RATIO, Global.miscText["defender_explanation_line1"]);
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 50f * Global.INTERFACE_SCALE_RATIO, Global.miscText["defender_explanation_line2"]);
			}
			else
			{
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 35f * Global.INTERFACE_SCALE_RATIO, Global.miscText["defender_explanation"]);
			}
			OpenGLUtils.push();
			OpenGLUtils.translate(windowPosition.x - 130f * Global.INTERFACE_SCALE_RATIO, windowPosition.y - 80f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("medal_strategist");
			OpenGLUtils.pop();
			TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 70f * Global.INTERFACE_SCALE_RATIO, Global.miscText["strategist"] + " - 100 XP");
			if (Global.GAME_LANGUAGE == "ru")
			{
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 85f * Global.INTERFACE_SCALE_RATIO, Global.miscText["strategist_explanation_line1"]);
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 100f * Global.INTERFACE_SCALE_RATIO, Global.miscText["strategist_explanation_line2"]);
			}
			else
			{
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 85f * Global.INTERFACE_SCALE_RATIO, Global.miscText["strategist_explanation"]);
			}
		}
		else
		{
			OpenGLUtils.push();
			OpenGLUtils.translate(windowPosition.x - 100f * Global.INTERFACE_SCALE_RATIO, windowPosition.y + 45f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("medal_first_try");
			OpenGLUtils.pop();
			TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y + 55f * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try"] + " - 100 XP");
			if (Global.GAME_LANGUAGE == "ru")
			{
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y + 35f * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try_explanation_line1"]);
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y + 20f * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try_explanation_line2"]);
			}
			else
			{
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y + 35f * Global.INTERFACE_SCALE_RATIO, Global.miscText["first_try_explanation"]);
			}
			OpenGLUtils.push();
			OpenGLUtils.translate(windowPosition.x - 100f * Global.INTERFACE_SCALE_RATIO, windowPosition.y - 55f * Global.INTERFACE_SCALE_RATIO, 0f);
			OpenGLUtils.scale(25f * Global.INTERFACE_SCALE_RATIO, 25f * Global.INTERFACE_SCALE_RATIO, 1f);
			Global.graphics.renderObject("medal_survivor");
			OpenGLUtils.pop();
			// The survivor reward text shows 400 XP in BATTLE mode, 900 XP for the level whose
			// enum value is 0, and 400 XP otherwise.
			if (this.gameType == WindowGame.GameMode.BATTLE)
			{
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 45f * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor"] + " - 400 XP");
			}
			else if ((int)this.level == 0)
			{
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 45f * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor"] + " - 900 XP");
			}
			else
			{
				TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 45f * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor"] + " - 400 XP");
			}
			TextController.instance.print(windowPosition.x + this.medalWindow.getWindowSize().x * 0.2f, windowPosition.y - 65f * Global.INTERFACE_SCALE_RATIO, Global.miscText["survivor_explanation"]);
		}
		TextController.instance.resetProperties();
	}

	/// <summary>
	/// Per-level flag, indexed by the CampaignLevels integer value and copied into bFeatureLock at
	/// construction. When true, selecting the level starts the purchase flow until the full game is
	/// bought.
	/// </summary>
	public static bool[] demoLock = new bool[]
	{
		false,
		false,
		false,
		false,
		false,
		false,
		true,
		false,
		false,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		false,
		false,
		false,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true,
		true
	};

	/// <summary>
	/// These XP constants are public and mutable. The reward text in renderMedalDescriptions prints
	/// literal numbers and does not read them.
	/// </summary>
	public static int FIRST_TRY_EXPERIENCE = 100;

	public static int SURVIVAL_EXPERIENCE = 200;

	public static int DEFENDER_EXPERIENCE = 100;

	public static int STRATEGIST_EXPERIENCE = 100;

	/// <summary>
	/// Static, so the selected-icon pulse direction is shared by all instances.
	/// </summary>
	private static int dir = 1;

	private bool bFeatureLock;

	private float posX;

	private float posY;

	private float size;

	/// <summary>
	/// The hit square's centre in x and y, and its half-width in z.
	/// </summary>
	private Vector3 touchArea;

	private Player.CampaignLevels level;

	/// <summary>
	/// +1 or -1; it flips at each bound of newLevelAnimValue.
	/// </summary>
	private int newLevelAnimDir = 1;

	private bool bQuestUnlock;

	private string iconTexture;

	/// <summary>
	/// The cursor y from the previous briefing input call, used to compute the drag delta.
	/// </summary>
	private float prevCursorY;

	private ButtonLevel.EnvironmentType environment;

	private int envRandSeed;

	private Vector2[] medalsPos;

	/// <summary>
	/// While set, processSummaryInput delegates to processBriefingInput. The back region clears it,
	/// and so does closeStoryWindow.
	/// </summary>
	private bool bBriefing;

	/// <summary>
	/// While set, the briefing's play region is ignored, and the middle band or the next briefing
	/// render ends it.
	/// </summary>
	private bool bStoryTime;

	/// <summary>
	/// The y position of the first briefing line, kept between textMinY and textMaxY.
	/// </summary>
	private float textY;

	private float textMinY;

	private float textMaxY;

	private MovieController movieController;

	private WindowGame.Cards[] mainCards;

	/// <summary>
	/// Seconds left before a pending tap is resolved in render(); 0 means no tap is pending.
	/// </summary>
	private float selectAttempt;

	private List<ButtonLevel> outLevels;

	private List<CampaignPath> outPaths;

	private int unlockMessage;

	/// <summary>
	/// Derived from player progress by update(), and compared by order in render().
	/// </summary>
	private ButtonLevel.LevelState state;

	private float[] cardOddsArray;

	/// <summary>
	/// The selected-icon pulse phase, from 0 to 1.
	/// </summary>
	private float anim_frame;

	/// <summary>
	/// The first-try tint intensity, from 0 to 1.
	/// </summary>
	private float newLevelAnimValue;

	/// <summary>
	/// Chooses the medal description layout: four medals for VERSUS, two otherwise.
	/// </summary>
	private WindowGame.GameMode gameType;

	private ButtonLevel.AIType AI_type;

	private int AISkillPoints;

	private float AIExtraDelay;

	private float AIDifficulty;

	private List<Card> startingCards;

	private List<LevelBuilding> startingBuildings;

	private List<Vector2> startingTraps;

	private List<Vector2> enemyStartingTraps;

	private List<Vector2> startingTowers;

	private List<Vector2> enemyStartingTowers;

	private AIReinforcements aiReinforcements;

	private bool bPredefinedAIStrategy;

	private int[] AIAbilities;

	private int[] AIBuildings;

	private List<LevelEvent> levelEvents;

	private ChapterTextContainer briefing;

	private List<string> briefingLines;

	private GenericWindow briefingWindow;

	/// <summary>
	/// Created lazily by renderMedalDescriptions and reused afterwards.
	/// </summary>
	private GenericWindow medalWindow;

	private TutorialSystem tutorialController;
}
