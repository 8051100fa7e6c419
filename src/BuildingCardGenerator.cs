/*
 * Abstract base for buildings that produce cards one at a time, either from a player-built queue
 * or by random pick. processData counts currentTime down each frame and marks the building ready.
 * getCard then hands the card out and clears it, which makes the next processData call produceCard
 * to start the following card. produceCard takes the head of the live queue: a concrete card is
 * built as chosen, HIDDEN picks uniformly from cardOdds and EMPTY uses the weighted pick, and an
 * AI owner's empty or hidden head always gets the weighted pick. currentCards and queueCards hold
 * the live entry at index 0 with thrown-out entries behind it, and those are drawn until their
 * alpha reaches zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class BuildingCardGenerator: Building
{
    /// <summary>
    /// Weighted card choices filled in by subclasses; read by both random picks and by the odds
    /// sums.
    /// </summary>
    protected List<CardOdds> cardOdds;
    /// <summary>
    /// Sum of getPercentage() over cardOdds, refreshed before each weighted pick so the weights can
    /// be normalised to 1.
    /// </summary>
    protected float aggregateOdds;
    /// <summary>
    /// Sum of basePercentage over cardOdds, recomputed by updateTotalOdds.
    /// </summary>
    protected float totalOdds;
    /// <summary>
    /// Index 0 is the HIDDEN random button; the other buttons start EMPTY until a subclass fills
    /// them with addCardButton.
    /// </summary>
    protected CardButton [] cardButtons;
    /// <summary>
    /// Seconds left in which a drag resets the current build (attemptedQueueReset does the same for
    /// the queue); a tap on the matching area sets 1.5.
    /// </summary>
    protected float attemptedBuildReset;
    protected float attemptedQueueReset;

    /// <summary>
    /// Index 0 is the card in production; entries behind it were thrown out by a build reset and
    /// are only rendered until they fade.
    /// </summary>
    protected List<CardQueue> currentCards;
    /// <summary>
    /// Index 0 is the live four-slot queue; older arrays were thrown out by a queue reset and fade
    /// out the same way.
    /// </summary>
    protected List<CardQueue []>  queueCards;
    /// <summary>
    /// Number of filled queue slots that repeat mode cycles through; 0 while repeat is off.
    /// </summary>
    protected int repeatQueueLength;
    float repeatIconRotation;
    protected bool bRepeatCards;
    /// <summary>
    /// Both tables are indexed by (int)WindowGame.Cards; productionTime is in seconds, since
    /// currentTime counts it down by Time.deltaTime.
    /// </summary>
    public static int[] productionTime = new int[]{0, 0, 0, 30, 
		30, 30, 35, 35, 35, 35, 35, 35, 100, 100, 30, 30, 30, 30, 30,
		30, 30, 100, 100, 30, 30, 0, 30, 30, 30, 30, 40, 40, 40, 40, 0, 0}; 
		//2 index positions for third-party types - Terrain, Building
	public static int[] prices = new int[]{0, 0, 0, 50, 
		50, 50, 50, 50, 100, 100, 75, 75, 100, 100, 50, 50, 50, 50, 50, 
		50, 50, 100, 100, 25, 25, 25, 50, 50, 50, 25, 25, 50, 75, 75, 0, 
		0}; 
		//2 index positions for third-party types - Terrain, Building
    public static bool bFirstCard = false;
    //for tutorials
    bool bFirstRound;
    /// <summary>
    /// True when the current product was picked at random for the human player; renderCardButtons
    /// then shows the auto-generate bubble.
    /// </summary>
    protected bool bWasRandom;
    /// <summary>
    /// The live queue starts as four EMPTY slots at display positions 1 to 4. bFirstRound makes the
    /// first produceCard call shorten the first card.
    /// </summary>
    public BuildingCardGenerator(WindowGame.Players _player, int _slot): base(_player, _slot)
    {
        currentCards = new List<CardQueue>();
        queueCards = new List<CardQueue []>();
        currentCards.Add(new CardQueue(faction, WindowGame.Cards.EMPTY, 0));
        queueCards.Add(new CardQueue[4]);
        for (int i = 0; i < queueCards[0].Length; i++)
        {
            queueCards[0][i] = new CardQueue(faction, WindowGame.Cards.EMPTY, i + 1);
        }
        attemptedBuildReset = 0.0f;
        attemptedQueueReset = 0.0f;
        bRepeatCards = false;
        bFirstRound = true;
        bWasRandom = false;
    }
   
    /// <summary>
    /// Called each frame; a frozen slot halts everything, including the construction and
    /// destruction updates.
    /// </summary>
    public override void processData()
    {
        if (Global.window_game.frozenTime[slot] > 0)
        {
            return;
        }

        if (bConstruction)
        {
            updateConstruction();
            return;
        }
        if (bDestruction)
        {
            updateDestruction();
            return;
        }

        //will occur on first play
        if (card == WindowGame.Cards.EMPTY)
        {
            // Also runs each time getCard has taken the product and cleared card, which starts the
            // next card and shifts the queue.
            produceCard(true);
        }
		if (!ready)
		{
            // The zero test comes before the decrement, so ready is set on the frame after the
            // timer reaches zero.
            if (currentTime <= 0)
            {
                //this is to track when the player finishes the first card.
                //flipping the bool will trigger the next slide
                if (bFirstCard)
                {
                    bFirstCard = false;
                    Global.window_game.getTutorialSystem().nextSlide();
                }
				ready = true;
                // Random.value is clamped to 0.75, so AIDelay falls between 0.25 and 1.0 seconds,
                // and every value above 0.75 gives 1.0.
                AIDelay = 0.25f + Utilities.constrain(UnityEngine.Random.value, 0, 0.75f);
            }
			currentTime -= UnityEngine.Time.deltaTime;
			// Clamping keeps a finished timer at exactly 0, which produceCard reads as a fresh
			// start instead of carrying time over.
			if (currentTime < 0 ) currentTime = 0;

        }
        else
        {
            // While ready, AIDelay counts down to 0 and is held there.
            if (AIDelay > 0)
            {
                AIDelay -= UnityEngine.Time.deltaTime;
            }
            if (AIDelay < 0)
            {
                AIDelay = 0;
            }
        }
    }
    /// <summary>
    /// Handles one frame of menu input and returns true once something consumed it. The card
    /// buttons are checked first, then the repeat, queue-reset and build-reset tap areas, then
    /// drags armed by those taps.
    /// </summary>
    public bool processCardButtonsInput()
    {
        // Both arming timers run down every frame, so a reset drag has to happen within 1.5
        // seconds of its tap.
        if (attemptedBuildReset > 0)
        {
            attemptedBuildReset -= UnityEngine.Time.deltaTime;
        }
        if (attemptedQueueReset > 0)
        {
            attemptedQueueReset -= UnityEngine.Time.deltaTime;
        }
        // Only the first clicked button is queued per frame.
        for (int i = 0; i < cardButtons.Length; i++)
        {
            WindowGame.Cards clicked = cardButtons[i].processInput();
            if (clicked != WindowGame.Cards.EMPTY)
            {
                addToQueue(clicked);
                return true; //break from loop
            }
        }
        //repeat pattern
        if (Global.input_processed == false)
        {
            if (Global.singleTap || Global.doubleTap)
            {
                // Repeat toggle area, 510–560 by 135–185 interface units; updateQueueLength
                // switches repeat straight back off if the queue is empty.
                if (Global.cursorX >= 510 * Global.INTERFACE_SCALE_RATIO
                    && Global.cursorX < 560 * Global.INTERFACE_SCALE_RATIO
                    && Global.cursorY >= 135 * Global.INTERFACE_SCALE_RATIO
                    && Global.cursorY < 185 * Global.INTERFACE_SCALE_RATIO)
                {
                    bRepeatCards = !bRepeatCards;
                    updateQueueLength();
                    return true;
                }
            }
            //queue reset
            if (Global.singleTap
                && Global.cursorX >= 435 * Global.INTERFACE_SCALE_RATIO
                && Global.cursorX < 635 * Global.INTERFACE_SCALE_RATIO
                && Global.cursorY >= 190 * Global.INTERFACE_SCALE_RATIO
                && Global.cursorY < 260 * Global.INTERFACE_SCALE_RATIO)
            {
                attemptedQueueReset = 1.5f;
                return true;
            }
            //build reset
            if (Global.singleTap
                && Global.cursorX >= 385 * Global.INTERFACE_SCALE_RATIO
                && Global.cursorX < 435 * Global.INTERFACE_SCALE_RATIO
                && Global.cursorY >= 190 * Global.INTERFACE_SCALE_RATIO
                && Global.cursorY < 260 * Global.INTERFACE_SCALE_RATIO)
            {
                attemptedBuildReset = 1.5f;
                return true;
            }
        }
       
        //build reset
        if (Global.dragging && attemptedBuildReset > 0)
        {
            // A build reset needs a drag longer than 30 scaled units while the card is still
            // building. The old product moves to index 1 and is flung along the drag with a random
            // 25–75 speed factor per axis and a random second argument up to 25. Production then
            // restarts from the queue head without shifting the queue, carrying elapsed time over.
            Vector2 start = new Vector2(Global.initialCursorX, Global.initialCursorY);
            Vector2 current = new Vector2(Global.cursorX, Global.cursorY);
            if (Utilities.distance(start, current) > 30 * Global.INTERFACE_SCALE_RATIO
                && !ready)
            {
                Vector2 dir = current - start;
                dir.Normalize();
                currentCards.Insert(0, new CardQueue(faction, WindowGame.Cards.EMPTY, 0));
                CardQueue emptyCard = currentCards[1];
                emptyCard.changeVelocity(new Vector2(dir.x * (25.0f + UnityEngine.Random.value * 50.0f),
                                                     dir.y * (25.0f + UnityEngine.Random.value * 50.0f)),
                                                    UnityEngine.Random.value * 25.0f);
                bWasRandom = false;
                produceCard(false);
                attemptedBuildReset = 0.0f;
            }
        }
        //queue reset
        if (Global.dragging && attemptedQueueReset > 0)
        {
            // A queue reset has no ready test. It turns repeat off, puts a fresh queue of four
            // EMPTY slots at index 0 and flings every entry of the old queue, now at index 1, the
            // same way.
            Vector2 start = new Vector2(Global.initialCursorX, Global.initialCursorY);
            Vector2 current = new Vector2(Global.cursorX, Global.cursorY);
            if (Utilities.distance(start, current) > 30 * Global.INTERFACE_SCALE_RATIO)
            {
                //reset repeat blink as well
                bRepeatCards = false;
                repeatQueueLength = 0;
                Vector2 dir = current - start;
                dir.Normalize();
                queueCards.Insert(0, new CardQueue[4]);
                CardQueue [] queue = queueCards[1];
                for (int i = 0; i < queueCards[0].Length; i++)
                {
                    queueCards[0][i] = new CardQueue(faction, WindowGame.Cards.EMPTY, i + 1);
                }
                for (int i = 0; i < queue.Length; i++)
                {
                    queue[i].changeVelocity(new Vector2(dir.x * (25.0f + UnityEngine.Random.value * 50.0f),
                                                        dir.y * (25.0f + UnityEngine.Random.value * 50.0f)),
                                                        UnityEngine.Random.value * 25.0f);
                }
                attemptedQueueReset = 0.0f;
            }
        }
        return false;
    }
    //to properly determine whether to activate repeat or not
    void updateQueueLength()
    {
        // Filled slots are counted only while repeat is on, and a count of 0 forces repeat off.
        // Example: INFANTRY, ARCHER, EMPTY, EMPTY gives a length of 2. addToQueue fills the first
        // empty slot, so filled slots stay packed at the front, which shiftQueue's rotation
        // depends on.
        repeatQueueLength = 0;
        if (bRepeatCards)
        {
            for (int i = 0; i < 4; i++)
            {
                if (queueCards[0][i].type != WindowGame.Cards.EMPTY)
                {
                    repeatQueueLength++;
                }
            }
        }
        if (repeatQueueLength == 0)
        {
            bRepeatCards = false;
        }
    }
	/// <summary>
	/// Replaces the button at pos and passes it this building's type.
	/// </summary>
	public void addCardButton(Player.Factions faction, WindowGame.Cards _type, int pos)
	{
		cardButtons[pos] = new CardButton(faction, _type, pos, type);
    }
    /// <summary>
    /// True only for the human player's upgradeable building below level 2 that has the ability
    /// from getAbilityRequirement and enough resources; render uses it to show the build icon.
    /// </summary>
    public bool upgradeReqMet()
    {
        if (player == WindowGame.Players.PLAYER && 
            bUpgradeable && 
            level < 2 &&
            Global.player.getAbility(getAbilityRequirement()) == 1 &&
            enoughResources())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The building sits in its slot's row, on the side chosen by the owner's enum value, and
    /// orientation mirrors it horizontally.
    /// </summary>
    public override void render()
    {
        if (bConstruction)
        {
            renderConstruction();
            return;
        }
        if (bDestruction)
        {
            renderDestruction();
            return;
        }
        OpenGLUtils.push();

        Global.defaultMaterial.SetTexture("_MainTex",Global.graphics.texture_sheets[Global.graphics.getObject(fullTexName).sheetName].textureID);

        Global.defaultMaterial.SetPass(0);

        OpenGLUtils.translate(Global.BATTLE_CELL_HALF_WIDTH +
					(Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player + posOffset.x * orientation,
					Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT + posOffset.y,
					0.0f);
        OpenGLUtils.scale(buildingScale * orientation, buildingScale, 1.0f);
        OpenGLUtils.scale(aspectRatio.x, aspectRatio.y, 1.0f);

        animatedMesh.draw();

        OpenGLUtils.pop();

		//upgradeable indicator
		if (upgradeReqMet())
		{
            Global.window_game.bBuildIcon = true;
			Global.window_game.renderBuildIcon(slot, true);
		}

        // A ready card pulses over the building; while the card is building, only the human player
        // sees the progress bar.
        if (ready)
        {
            renderGenerateCard();
        }
		if (player == WindowGame.Players.PLAYER && !ready)
		{
            OpenGLUtils.push();
			OpenGLUtils.translate(
				Global.BATTLE_CELL_HALF_HEIGHT * 0.25f +
				(Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player,
				Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT,
				0.0f);
			OpenGLUtils.scale(35 * Global.INTERFACE_SCALE_RATIO, 35 * Global.INTERFACE_SCALE_RATIO, 1.0f);
			Global.graphics.renderObject("progress_bar_background");
			OpenGLUtils.pop();
			// Fill height is (1 - currentTime / buildTime) * 33 scaled units, and the offset moves
			// down by the unfilled share, so at half time the bar is 16.5 units tall and shifted
			// down by 16.5.
			OpenGLUtils.blendModeModulate(0.0f, 0.8f, 0.0f, 0.7f);
			OpenGLUtils.push();
			OpenGLUtils.translate(
				Global.BATTLE_CELL_HALF_HEIGHT * 0.25f + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player, 
				Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT - (33.0f * Global.INTERFACE_SCALE_RATIO * currentTime / buildTime),
				0.0f);

			OpenGLUtils.scale(2.0f * Global.INTERFACE_SCALE_RATIO, (1.0f - currentTime / buildTime) * 33 * Global.INTERFACE_SCALE_RATIO, 1.0f);
			Global.graphics.renderObject("white_texture");
			OpenGLUtils.pop();
			OpenGLUtils.blendModeReplace();
			OpenGLUtils.push();
			OpenGLUtils.translate(
				Global.BATTLE_CELL_HALF_HEIGHT * 0.25f + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player,
				Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT,
				0.0f);
			OpenGLUtils.scale(35 * Global.INTERFACE_SCALE_RATIO, 35 * Global.INTERFACE_SCALE_RATIO, 1.0f);
			Global.graphics.renderObject("progress_bar_frame");
			OpenGLUtils.pop();
		}
	}
    /// <summary>
    /// tScale moves 0.01 per rendered frame between 0.5 and 1.0 and stops while the slot is frozen.
    /// The human player sees the card's own texture, while an AI card only shows its category
    /// texture.
    /// </summary>
    private void renderGenerateCard()
    {
        if (Global.window_game.frozenTime[slot] <= 0)
        {
            tScale += 0.01f * dir;
            if (tScale <= 0.5f) { dir = 1; }
            if (tScale >= 1.0f) { dir = -1; }
        }
        OpenGLUtils.push();
        OpenGLUtils.translate(
            Global.BATTLE_CELL_HALF_WIDTH +
            (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player,
            Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT,
            0.0f);
        OpenGLUtils.scale(Global.BATTLE_CELL_HALF_WIDTH * 0.5f * tScale, Global.BATTLE_CELL_HALF_WIDTH * 0.5f * tScale, 1.0f);
        if (player == WindowGame.Players.PLAYER)
        {
            Global.graphics.renderObject(Card.getTextureName(card, faction));
        }
        else
        {
            Global.graphics.renderObject(Card.getTextureCategory(card));
        }
        OpenGLUtils.pop();
    }
    public void renderCardButtons(float textOffset, bool bTacticalDetails)
    {
        for (int i = 0; i < cardButtons.Length; i++)
        {
            cardButtons[i].render();
        }
        TextController.instance.setFont(TextController.FontType.HEADER_FONT);
        TextController.instance.centerAlignment();
        TextController.instance.enableCustomColor(1.0f, 1.0f, 0.85f, 1.0f);
        TextController.instance.print(textOffset + 510 * Global.INTERFACE_SCALE_RATIO, 290 * Global.INTERFACE_SCALE_RATIO, Global.miscText["queued_cards"]);
        TextController.instance.resetProperties();

        OpenGLUtils.push();
        OpenGLUtils.translate(535 * Global.INTERFACE_SCALE_RATIO, 225 * Global.INTERFACE_SCALE_RATIO, 0.0f);
        OpenGLUtils.scale(80 * Global.INTERFACE_SCALE_RATIO, 100 * Global.INTERFACE_SCALE_RATIO, 1.0f);
        Global.graphics.renderObject("tactics_horizontal_line");
        OpenGLUtils.pop();

        //repeat icon frame
        OpenGLUtils.push();
        OpenGLUtils.translate(535 * Global.INTERFACE_SCALE_RATIO, 185 * Global.INTERFACE_SCALE_RATIO, 0.0f);
        OpenGLUtils.scale(78 * Global.INTERFACE_SCALE_RATIO, 78 * Global.INTERFACE_SCALE_RATIO, 1.0f);
        Global.graphics.renderObject("repeat_link");
        OpenGLUtils.pop();

        //repeat queue indicator
        if (repeatQueueLength > 1)
        {
            // The green link spans the repeated slots: for a length of 3 it is 50 units wide and
            // centred at 510, and a single repeated card draws no link.
            OpenGLUtils.blendModeModulate(0.0f, 1.0f, 0.0f, 1.0f);
            OpenGLUtils.push();
            OpenGLUtils.translate(460 * Global.INTERFACE_SCALE_RATIO + (repeatQueueLength - 1) * 25 * Global.INTERFACE_SCALE_RATIO,
                225 * Global.INTERFACE_SCALE_RATIO, 0.0f);
            OpenGLUtils.scale((repeatQueueLength - 1) * 25 * Global.INTERFACE_SCALE_RATIO, 100 * Global.INTERFACE_SCALE_RATIO, 1.0f);
            Global.graphics.renderObject("tactics_horizontal_line");
            OpenGLUtils.pop();
            OpenGLUtils.blendModeReplace();
        }

        //repeat
        OpenGLUtils.push();
        OpenGLUtils.translate(535 * Global.INTERFACE_SCALE_RATIO, 160 * Global.INTERFACE_SCALE_RATIO, 0.0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO, 25 * Global.INTERFACE_SCALE_RATIO, 1.0f);
        OpenGLUtils.rotate(repeatIconRotation, 0.0f, 0.0f, 1.0f);
        // While repeat is on, the icon turns 25 degrees per second and is wrapped to stay above
        // -360.
        if (bRepeatCards)
        {
            repeatIconRotation -= 25.0f * UnityEngine.Time.deltaTime;
            if (repeatIconRotation <= -360)
            {
                repeatIconRotation += 360;
            }
            Global.graphics.renderObject(factionPrefix + "repeat_fx");
        }
        else
        {
            Global.graphics.renderObject(factionPrefix + "repeat");
        }
        OpenGLUtils.pop();

        //production meter
        OpenGLUtils.push();
        OpenGLUtils.translate(410 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 0.0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO, 25 * Global.INTERFACE_SCALE_RATIO, 1.0f);
        Global.graphics.renderObject("card_generation_timer_background");
        OpenGLUtils.pop();
        OpenGLUtils.blendModeModulate(0.8f, 0.0f, 0.0f, 0.7f);
        OpenGLUtils.push();
        // The red fill is (1 - currentTime / buildTime) * 22 scaled units wide and shifts left by
        // 23 units times the share still remaining.
        OpenGLUtils.translate(410 * Global.INTERFACE_SCALE_RATIO - 23 * Global.INTERFACE_SCALE_RATIO * (currentTime / buildTime),
                              200 * Global.INTERFACE_SCALE_RATIO - 8 * Global.INTERFACE_SCALE_RATIO, 0.0f);
        OpenGLUtils.scale((1.0f - currentTime / buildTime) * 22 * Global.INTERFACE_SCALE_RATIO, 3 * Global.INTERFACE_SCALE_RATIO, 1.0f);
        Global.graphics.renderObject("white_texture");
        OpenGLUtils.pop();
        OpenGLUtils.blendModeReplace();
        OpenGLUtils.push();
        OpenGLUtils.translate(410 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 0.0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO, 25 * Global.INTERFACE_SCALE_RATIO, 1.0f);
        Global.graphics.renderObject("card_generation_timer_frame");
        OpenGLUtils.pop();

        //Product being generated
        for (int i = 0; i < currentCards.Count; )
        {
            // Entries whose alpha has reached 0 are removed in place, and the index only advances
            // past entries that were kept.
            CardQueue queued = currentCards[i];
            if (queued.getAlpha() > 0)
            {
                queued.render();
                i++;
            }
            else
            {
                currentCards.RemoveAt(i);
            }
        }

        // A whole queue array is kept or dropped based on the alpha of its first entry.
        for (int i = 0; i < queueCards.Count; )
        {
            CardQueue[] queue = queueCards[i];
            if (queue[0].getAlpha() > 0)
            {
                for (int j = 0; j < queue.Length; j++)
                {
                    queue[j].render();
                }
                i++;
            }
            else
            {
                queueCards.RemoveAt(i);
            }
        }
        //auto build icon
        if (bWasRandom)
        {
            OpenGLUtils.push();
            OpenGLUtils.translate(420 * Global.INTERFACE_SCALE_RATIO, 215 * Global.INTERFACE_SCALE_RATIO, 0.0f);
            OpenGLUtils.scale(10 * Global.INTERFACE_SCALE_RATIO, 10 * Global.INTERFACE_SCALE_RATIO, 1.0f);
            Global.graphics.renderObject("bubble_auto_generate");
            OpenGLUtils.pop();

        }
        if (bTacticalDetails)
        {
            renderTacticalDetails(textOffset);
        }
    }
    //renders std card string & cost for cards listed in the card menus
    void renderTacticalDetails(float textOffset)
    {
        TextController.instance.enableCustomColor(1.0f, 1.0f, 0.85f, 1.0f);
        if (card != WindowGame.Cards.EMPTY)
        {
            OpenGLUtils.push();
            OpenGLUtils.translate(400 * Global.INTERFACE_SCALE_RATIO, 172 * Global.INTERFACE_SCALE_RATIO, 0.0f);
            OpenGLUtils.scale(10 * Global.INTERFACE_SCALE_RATIO, 10 * Global.INTERFACE_SCALE_RATIO, 1.0f);
            Global.graphics.renderObject("hourglass");
            OpenGLUtils.pop();
            // Whole seconds left, truncated.
            TextController.instance.print(textOffset + 410 * Global.INTERFACE_SCALE_RATIO, 
                                            185 * Global.INTERFACE_SCALE_RATIO, ((int)currentTime).ToString());
        }
        TextController.instance.resetProperties();
        for (int i = 0; i < cardButtons.Length; i++)
        {
            // Time and price are truncated per button, so with buildTimeDiscount 0.1 a 30-second
            // card shows 27. The price uses the discount for the subclass's resource: unit
            // discount and gold for the barracks, magic for the magic academy, tactics for the
            // military academy.
            int buildTime = (int)(productionTime[(int)cardButtons[i].type] * (1 - buildTimeDiscount));
			if (this is BuildingBarracks)
			{
				int price = (int)(prices[(int)cardButtons[i].type] * (1 - Global.window_game.getUnitDiscount()));
				cardButtons[i].renderDetails(textOffset, price, buildTime, "icon_gold");
			}
			if (this is BuildingMagicAcademy)
			{
				int price = (int)(prices[(int)cardButtons[i].type] * (1 - Global.window_game.getMagicDiscount()));
				cardButtons[i].renderDetails(textOffset, price, buildTime, "icon_magic");
			}
			if (this is BuildingMilitaryAcademy)
			{
				int price = (int)(prices[(int)cardButtons[i].type] * (1 - Global.window_game.getTacticsDiscount()));
				cardButtons[i].renderDetails(textOffset, price, buildTime, "icon_cookie");
			}
        }
    }

    //if repeat, preserve FIRST
    void shiftQueue()
    {
        // With repeat on, the first repeatQueueLength slots rotate: A, B, C, EMPTY with a length
        // of 3 becomes B, C, A, EMPTY, so the card produceCard just took returns at the end.
        // Otherwise every slot moves forward and the last becomes EMPTY. Entries are rebuilt so
        // each one shows at its new position.
        CardQueue [] queue = queueCards[0];
        if (bRepeatCards)
        {
            WindowGame.Cards type = queue[0].type;
            for (int i = 0; i < repeatQueueLength - 1; i++)
            {
                queue[i] = new CardQueue(faction, queue[i + 1].type, i + 1);

            }
            queue[repeatQueueLength - 1] = new CardQueue(faction, type, repeatQueueLength);
        }
        else
        {
            for (int i = 0; i < queue.Length - 1; i++)
            {
                queue[i] = new CardQueue(faction, queue[i + 1].type, i + 1);
            }
            queue[queue.Length - 1] = new CardQueue(faction, WindowGame.Cards.EMPTY, queue.Length);
        }
    }
    /// <summary>
    /// Clearing ready and card makes the next processData start the following card. Only pickups by
    /// the human player are tallied, and an archer counts as both an archer and a troop.
    /// </summary>
    public override WindowGame.Cards getCard(bool AI)
    {
		ready = false;
        WindowGame.Cards temp = card;
		card = WindowGame.Cards.EMPTY;
        //add to tabulation of produced troops
        if (!AI)
        {
            if (temp == WindowGame.Cards.W_ARCHER)
            {
                Global.window_game.archerCollectedFromBuilding();
                Global.window_game.troopCollectedFromBuilding();
            }
            else if (temp == WindowGame.Cards.W_INFANTRY || temp == WindowGame.Cards.W_CAVALRY)
            {
                Global.window_game.troopCollectedFromBuilding();
            }
        }
		//return card to Window Game here
		return temp;
	}

	/// <summary>
	/// Relies on type being set first: barracks types get 7 buttons, all others 8.
	/// </summary>
	protected void initCardMenu()
	{
        if ((int)type >= (int)WindowGame.Buildings.BARRACKS1 &&
            (int)type <= (int)WindowGame.Buildings.BARRACKS3)
        {
            cardButtons = new CardButton[7];
        }
        else
        {
            cardButtons = new CardButton[8];
        }
        cardButtons[0] = new CardButton(faction, WindowGame.Cards.HIDDEN, 0, type);
        for (int i = 1; i < cardButtons.Length; i++)
		{
            cardButtons[i] = new CardButton(faction, WindowGame.Cards.EMPTY, i, type);
		}
	}
    //add method cleans up the queue appropriately - this is called by the processInput...()
    protected void addToQueue(WindowGame.Cards selCard)
    {
        // A full queue drops its head and appends the new card at the back: A, B, C, D plus E
        // gives B, C, D, E. The repeat length is recounted afterwards, so a card added during
        // repeat joins the cycle.
        CardQueue [] queue = queueCards[0];
        int pos = 0;
        bool bAdded = false;
        while (pos < queue.Length && !bAdded)
        {
            if (queue[pos].type == WindowGame.Cards.EMPTY)
            {
                queue[pos] = new CardQueue(faction, selCard, pos + 1);
                bAdded = true;
            }
            else
            {
                pos++;
            }
        }
        //no card in soon-to-be produced - shift production to next card
        if (pos == queue.Length)
        {
            for (int i = 0; i < queue.Length - 1; i++)
            {
                queue[i] = new CardQueue(faction, queue[i + 1].type, i + 1);
            }
            queue[queue.Length - 1] = new CardQueue(faction, selCard, queue.Length);
        }
        updateQueueLength();
    }
    //so the AI can just call produceCard with arg = false
    protected void produceCard(bool bShiftQueue)
    {
        //don't shift the queue if being called for the first time.
        //slow down cards when player resets the queue
        currentCards[0] = new CardQueue(faction, queueCards[0][0].getCardType(), 0);
        // The head is read before the shift, so with repeat on it is rotated to the back rather
        // than lost.
        if (bShiftQueue)
        {
           shiftQueue(); //will shift the "active card"
        }
        WindowGame.Cards type = currentCards[0].type;
        bWasRandom = false;
        // For the human player, HIDDEN is a uniform pick, with Random.Range returning an index
        // from 0 to Count - 1. An EMPTY head, or any hidden or empty head for the AI, uses the
        // weighted pick. currentCards[0] is then rebuilt to show the chosen card.
        if (type == WindowGame.Cards.HIDDEN  || type == WindowGame.Cards.EMPTY)
        {
            if (player == WindowGame.Players.PLAYER)
            {
                bWasRandom = true;
                if (type == WindowGame.Cards.HIDDEN)
                {
                    int pos = UnityEngine.Random.Range(0, cardOdds.Count);
                    card = cardOdds[pos].type;
                }
                else
                {
                    spawnWeightedRandomCard();
                }
                //make another card
                currentCards[0] = new CardQueue(faction, card, 0);

            }
            else
            {
                spawnWeightedRandomCard();
                //make another card
                currentCards[0] = new CardQueue(faction, card, 0);
            }
        }
        else
        {
            card = type;
        }
        //distribute remaining time left 
        float oldBuildTime = buildTime;
        // Elapsed time carries over: with buildTime 30 and 10 left, 20 seconds have elapsed, so
        // switching to a 35-second card leaves 15. A result below 0 finishes the card on the next
        // processData. A timer at exactly 0 means nothing is in progress, so the full time is
        // used.
        buildTime = productionTime[(int)card] * (1 - buildTimeDiscount);
        if (currentTime == 0) //first time
        {
            currentTime = buildTime;
        }
        else
        {
            currentTime = buildTime - (oldBuildTime - currentTime);
        }
        
        //tutorial option
        if (bFirstRound)
        {
            // The building's first card starts with 80% of the infantry time already done: with no
            // discount and a 30-second infantry card, 6 seconds remain.
            currentTime = buildTime - productionTime[(int)WindowGame.Cards.W_INFANTRY] * 0.8f;
            bFirstRound = false;
        }
    }
	/// <summary>
	/// Each weight is divided by aggregateOdds so they sum to 1, then the cumulative range holding
	/// rand wins: weights 2, 1, 1 become 0.5, 0.25, 0.25, and rand 0.6 falls in [0.5, 0.75), the
	/// second card. If no range holds rand, card keeps its earlier value and updatedPos ends at
	/// Count.
	/// </summary>
	protected void spawnWeightedRandomCard()
	{
        updateAggregateOdds();
		//find percentage
		float previous = 0.0f;
		float rand = UnityEngine.Random.value;
		int updatedPos = 0;
		//update first card
		for(; updatedPos < cardOdds.Count; updatedPos++)
		{
			CardOdds odd = cardOdds[updatedPos];
            float adjPercentage = odd.getPercentage()/aggregateOdds;
            odd.adjustedPercentage = adjPercentage;
            if (rand >= previous  && rand < previous + odd.adjustedPercentage)
            {
                card = odd.type;
                break;
            }
            else
            {
                previous += odd.adjustedPercentage;
            }
		}
		//update dynamic card odds only if length > 1
		if (cardOdds.Count > 1)
		{
			// With more than one entry, the chosen one is updated with 1 and every other one with
			// 0, passing the owner along.
			for (int i = 0; i < cardOdds.Count; i++)
			{
				if (i == updatedPos)
				{
					cardOdds[i].update(1, player);
				}
				else
				{
					cardOdds[i].update(0, player);
				}
			}
		}
	}
    /// <summary>
    /// Rebuilt from zero on each call; an empty list leaves the sum at 0.
    /// </summary>
    protected void updateAggregateOdds()
    {
        aggregateOdds = 0.0f;
        //find aggregateOdds
		for (int i = 0; i < cardOdds.Count; i++)
		{
			CardOdds odd = cardOdds[i];
            aggregateOdds += odd.getPercentage();
        }
    }
    /// <summary>
    /// Sums base weights, not the current percentages that updateAggregateOdds uses.
    /// </summary>
    protected void updateTotalOdds()
    {
        totalOdds = 0.0f;
        //find totalOdds
        for (int i = 0; i < cardOdds.Count; i++)
        {
            CardOdds odd = cardOdds[i];
            totalOdds += odd.basePercentage;
        }
    }
}
