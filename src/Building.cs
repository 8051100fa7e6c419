/*
 * Base for a building that occupies one battle slot for the player or the opponent, covering its
 * sprite, payment, upgrades and animated construction and demolition. The constructor fixes owner,
 * faction, texture prefix and facing. It does not set type, resType or fullTexName, and render
 * draws animatedMesh, which exists only after initAnimMesh. initConstruction and initDestruction
 * switch render to layered or shaking drawing. updateConstruction and updateDestruction advance
 * those states by one Time.deltaTime step per call while their flags are set. Demolition ends by
 * calling kill, removing the building through the game window and optionally placing a banner in
 * the slot.
 */
using System;
using UnityEngine;
using Echo17.EndGame;

public abstract class Building
{
    public enum ResourceType
    {
        GOLD = 0,
        MANA,
        COOKIES,
        RESOURCE_TYPE_NO
    }

    protected WindowGame.Players player;
    protected Player.Factions faction;
    protected int level;
    protected int slot;
    protected WindowGame.Buildings type;
    protected ResourceType resType;

    protected String texName;
    protected String fullTexName;
    protected String factionPrefix;
    /// <summary>
    /// Production countdown; the base getCard resets it to buildTime when a card is taken.
    /// </summary>
    protected float currentTime;
    protected float buildTime;
    protected float buildTimeDiscount;
    protected Vector2 posOffset;
    protected float buildingScale;
    protected float tScale;
    protected float dir;
    protected float orientation;     //1 = right, -1 = left
    protected bool ready;
    /// <summary>
    /// getAIReady is true only when this is exactly zero.
    /// </summary>
    protected float AIDelay;
    protected WindowGame.Cards card;

    //Construction and destruction
    protected bool bConstruction;
    protected bool bDestruction;
    protected float constructionTime;
    protected float destructionTime;
    /// <summary>
    /// Integer step from 0 up to 5 derived in updateConstruction, and it selects which scaffold
    /// layers renderConstruction draws.
    /// </summary>
    protected int constructionStage;
    /// <summary>
    /// Sign of the shake speed during demolition: +1 or -1, flipped at each edge of the shake
    /// range.
    /// </summary>
    protected int quakeDir;
    /// <summary>
    /// Horizontal shake added to the x position in renderDestruction, kept within ±3 ×
    /// INTERFACE_SCALE_RATIO.
    /// </summary>
    protected float quakeOffset;
    private bool bSetBanner;

    protected AnimatedRectangle animatedMesh;
    /// <summary>
    /// Half the sprite's UV height; the visible window is this tall and slides by up to this amount
    /// during construction and demolition.
    /// </summary>
    protected float uvsHeight;
    /// <summary>
    /// Scale factors that keep the longer side of the visible UV window at 1 and shrink the other
    /// in proportion.
    /// </summary>
    protected Vector2 aspectRatio;
    /// <summary>
    /// UVs of the finished-state window, restored when construction completes and used as the base
    /// for every slide.
    /// </summary>
    protected Vector2[] originalUVs;

    public bool bUpgradeable;
    /// <summary>
    /// Tutorial flags: updateConstruction clears each and advances the tutorial the first time a
    /// farm or BARRACKS1 finishes while the flag is set.
    /// </summary>
    public static bool bFirstBell = false;
    public static bool bFirstDojo = false;
    /// <summary>
    /// Both durations are in seconds, since the update methods subtract Time.deltaTime from them.
    /// </summary>
    public static float CONSTRUCTION_TIME = 5;
    public static float DESTRUCTION_TIME = 2;

    public Building(WindowGame.Players _player, int _slot)
    {
        player = _player;
        posOffset = new Vector2();
        buildingScale = Global.BATTLE_CELL_HALF_WIDTH;

        // The opponent always gets the other faction: NINJA_CATS if the player is SAMURAI_DOGS,
        // otherwise SAMURAI_DOGS.
        if (player == WindowGame.Players.PLAYER)
            faction = Global.player.getFaction();
        else
            faction = Global.player.getFaction() == Player.Factions.SAMURAI_DOGS ? Player.Factions.NINJA_CATS : Player.Factions.SAMURAI_DOGS;

        //************************************************
        //Texture part
        texName = "building";
        // Any faction other than the two named ones falls back to the samurai texture prefix.
        switch (faction)
        {
            case Player.Factions.SAMURAI_DOGS: texName += "_samurai_"; factionPrefix = "samurai_"; break;
            case Player.Factions.NINJA_CATS:   texName += "_ninja_";   factionPrefix = "ninja_";   break;
            default:                           texName += "_samurai_"; factionPrefix = "samurai_"; break;
        }
        // Negative orientation mirrors every scale on x and flips posOffset.x, so the opponent's
        // buildings face the other way.
        orientation = player == WindowGame.Players.PLAYER ? 1f : -1f;

        slot = _slot;
        ready = false;
        tScale = 1;
        dir = 1;
        level = 0;
        bUpgradeable = false;
        card = WindowGame.Cards.EMPTY;

        buildTimeDiscount = 0;
    }

    /// <summary>
    /// Must run after fullTexName is set and before render or the construction and demolition
    /// updates, which all use animatedMesh and originalUVs.
    /// </summary>
    protected void initAnimMesh()
    {
        animatedMesh = new AnimatedRectangle();
        Vector2[] uv = Global.graphics.getObject(fullTexName).getMesh().uv;
        // The sprite's UV rectangle is halved vertically. Only its lower half, starting at
        // uv[1].y, is shown, and the other half is reached by sliding the window by uvsHeight.
        uvsHeight = (uv[0].y - uv[1].y) * 0.5f;
        uv[0].y = uv[1].y + uvsHeight;
        uv[3].y = uv[1].y + uvsHeight;

        float w = uv[3].x - uv[0].x;
        float h = uv[0].y - uv[1].y;
        // Ratio of the halved window; for example w = 0.5 and h = 0.25 give r = 2, so aspectRatio
        // becomes (1, 0.5).
        float r = w / h;
        if (r >= 1.0f)
        {
            aspectRatio.x = 1.0f;
            aspectRatio.y = 1.0f / r;
        }
        else
        {
            aspectRatio.x = r;
            aspectRatio.y = 1.0f;
        }

        originalUVs = uv;
        animatedMesh.updateTextures(uv);
    }
    /// <summary>
    /// Ready only when AIDelay is exactly zero.
    /// </summary>
    public bool getAIReady() { return AIDelay == 0 ? true : false; }
    public bool getCardProductionState() { return ready; }
    public WindowGame.Buildings getType() { return type; }
    public int getLevel() { return level; }
    public WindowGame.Players getPlayer() { return player; }
    public int getSlot() { return slot; }
    /// <summary>
    /// Base version hands out no card: it clears the ready flag and restarts the production
    /// countdown at buildTime.
    /// </summary>
    public virtual WindowGame.Cards getCard(bool AI) 
    {
        ready = false;
        currentTime = buildTime;
        return WindowGame.Cards.EMPTY;
    }
    /// <summary>
    /// Slot centre without posOffset. The x term puts player index 0 in the left column and index 1
    /// at SCREEN_WIDTH minus a half cell; for example, with width 800 and cell 100, index 1 gives
    /// 50 + 700 = 750.
    /// </summary>
    public Vector2 getCardLocation() { return new Vector2((float)(Global.BATTLE_CELL_HALF_WIDTH + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player), (float)(Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (slot * Global.BATTLE_CELL_HEIGHT))); }
    public float getCardScale() { return Global.BATTLE_CELL_HALF_WIDTH * 0.5f * tScale; }
    public bool getUpgradeable() { return bUpgradeable; }
    public abstract int getAbilityRequirement();
    public abstract void processData();

    //Builds and upgrades stuff
    public bool enoughResources() 
    {
        if (player == WindowGame.Players.PLAYER)
        {
            switch (resType)
            {
                case ResourceType.GOLD:    if (Global.window_game.getPlayerGold() >= WindowGame.BUILDING_PRICE)    return true; return false;
                case ResourceType.MANA:    if (Global.window_game.getPlayerMana() >= WindowGame.BUILDING_PRICE)    return true; return false;
                case ResourceType.COOKIES: if (Global.window_game.getPlayerCookies() >= WindowGame.BUILDING_PRICE) return true; return false;
            }
        }
        else
        {
            switch (resType)
            {
                case ResourceType.GOLD:    if (Global.window_game.getOpponentGold() >= WindowGame.BUILDING_PRICE * 2)    return true; return false;
                case ResourceType.MANA:    if (Global.window_game.getOpponentMana() >= WindowGame.BUILDING_PRICE * 2)    return true; return false;
                case ResourceType.COOKIES: if (Global.window_game.getOpponentCookies() >= WindowGame.BUILDING_PRICE * 2) return true; return false;
            }
        }

        return false;
    }

    public MessageSystem.WarningType resourceTypeWarning()
    {
        // COOKIES maps to the research warning; an unmatched type defaults to the gold warning.
        switch (resType)
        {
            case ResourceType.GOLD:    return MessageSystem.WarningType.INSUFFICIENT_GOLD;
            case ResourceType.MANA:    return MessageSystem.WarningType.INSUFFICIENT_MANA; 
            case ResourceType.COOKIES: return MessageSystem.WarningType.INSUFFICIENT_RESEARCH; 
        }
        return MessageSystem.WarningType.INSUFFICIENT_GOLD;
    }

    public virtual void upgrade()
    {
        // Nothing happens during construction or demolition.
        if (isActive())
        {
            processPayment();
            // Level is capped at 2, but payment above is taken even when the level is already at
            // the cap.
            if (level < 2)
                level++;

            // The lower-case type name loses its last character and gets level + 1 appended. For
            // example, BARRACKS1 upgraded from level 0 becomes texName + "barracks2".
            fullTexName = texName + type.ToString().ToLower().Substring(0, type.ToString().Length - 1) + (level + 1).ToString();
            // The mesh is rebuilt for the new sprite before initConstruction, because its first
            // updateConstruction call reads animatedMesh and originalUVs.
            initAnimMesh();
            initConstruction();
        }
    }

    public void processPayment()
    {
        // Only the player's payment spawns a floating change message, drawn at the slot's row in
        // the left column.
        if (player == WindowGame.Players.PLAYER)
        {
            switch (resType)
            {
                case ResourceType.GOLD:    Global.window_game.addGold(-WindowGame.BUILDING_PRICE); 
                    Global.window_game.warningSystem.triggerGoldChangeMessage(new Vector2((float)Global.BATTLE_CELL_HALF_WIDTH, 
                        (float)(Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (slot * Global.BATTLE_CELL_HEIGHT))), 2f, -WindowGame.BUILDING_PRICE);    break;
                case ResourceType.MANA:    Global.window_game.addMana(-WindowGame.BUILDING_PRICE); 
                    Global.window_game.warningSystem.triggerManaChangeMessage(new Vector2((float)Global.BATTLE_CELL_HALF_WIDTH, 
                        (float)(Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (slot * Global.BATTLE_CELL_HEIGHT))), 2f, -WindowGame.BUILDING_PRICE);  break;
                case ResourceType.COOKIES: Global.window_game.addResearch(-WindowGame.BUILDING_PRICE); 
                    Global.window_game.warningSystem.triggerCookiesChangeMessage(new Vector2((float)Global.BATTLE_CELL_HALF_WIDTH, 
                        (float)(Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (slot * Global.BATTLE_CELL_HEIGHT))), 2f, -WindowGame.BUILDING_PRICE);    break;
            }
        }
        else
        { 
            switch (resType)
            {
                case ResourceType.GOLD:    Global.window_game.addOpponentGold(-WindowGame.BUILDING_PRICE);    break;
                case ResourceType.MANA:    Global.window_game.addOpponentMana(-WindowGame.BUILDING_PRICE);    break;
                case ResourceType.COOKIES: Global.window_game.addOpponentResearch(-WindowGame.BUILDING_PRICE); break;
            }
        }
    }

    //Rendering and animating stuff
    public virtual void render()
    {
        // Construction and demolition take over drawing entirely while their flags are set.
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

        // Binds the texture sheet that holds fullTexName before drawing the mesh with the default
        // material.
        Global.defaultMaterial.SetTexture("_MainTex", Global.graphics.texture_sheets[Global.graphics.getObject(fullTexName).sheetName].textureID);
        Global.defaultMaterial.SetPass(0);

        OpenGLUtils.translate((float)(Global.BATTLE_CELL_HALF_WIDTH + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player) + posOffset.x * orientation,
                              (float)(Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (slot * Global.BATTLE_CELL_HEIGHT)) + posOffset.y, 0.0f);
        OpenGLUtils.scale(buildingScale * orientation, buildingScale, 1.0f);
        // Second scale applies the aspect ratio so the unit mesh keeps the proportions of the
        // visible UV window.
        OpenGLUtils.scale(aspectRatio.x, aspectRatio.y, 1.0f);

        animatedMesh.draw();

        OpenGLUtils.pop();
    }



    public bool isActive()
    {
        if (bConstruction || bDestruction)
            return false;

        return true;
    }

    /// <summary>
    /// Banners never animate, and a second call during construction is ignored. The immediate
    /// updateConstruction sets the first stage and UV slide before the next frame draws.
    /// </summary>
    public void initConstruction()
    {
        if (type == WindowGame.Buildings.BANNER || bConstruction) return;

        bConstruction = true;
        constructionTime = CONSTRUCTION_TIME;
        updateConstruction();
        AudioController.instance.QueueEvent(new AudioEvent("BUILDING_CONSTRUCTION", AUDIOEVENTACTION.Play));
    }

    public void initDestruction(bool _bSetBanner)
    {
        if (type == WindowGame.Buildings.BANNER || bDestruction) return;

        // Demolition cancels any construction still in progress.
        if (bConstruction)
        {
            bConstruction = false;
            constructionTime = 0;
        }

        Global.animatedEffects.Add(new AnimatedEffect(AnimatedEffect.EffectType.EFFECT_DEMOLITION,
                                   new Vector2((float)Global.BATTLE_CELL_HALF_WIDTH + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player + posOffset.x * orientation,
                                   (float)Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (slot * Global.BATTLE_CELL_HEIGHT) + posOffset.y), 0, 0));
        
        // Remembered until updateDestruction finishes, when it decides whether a banner replaces
        // the building.
        bSetBanner = _bSetBanner;
        // The shake starts moving toward the building's facing side.
        quakeDir = (int)(1f * orientation);
        bDestruction = true;
        destructionTime = DESTRUCTION_TIME;
        updateDestruction();

        AudioController.instance.QueueEvent(new AudioEvent("BUILDING_DESTRUCTION", AUDIOEVENTACTION.Play));
    }

    /// <summary>
    /// Draws in depth order: back scaffold layers for stages 0, 1 and 3, then the sliding building
    /// mesh, then front layers for stages 2 and 4, then a sign with a small copy of the building
    /// sprite near the cell corner.
    /// </summary>
    protected void renderConstruction()
    {
        float constructionScale = 60 * Global.INTERFACE_SCALE_RATIO;

        if (constructionStage >= 0)
        {
            OpenGLUtils.push();

            OpenGLUtils.translate(Global.BATTLE_CELL_HALF_WIDTH + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player,
                                  Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT, 0.0f);
            OpenGLUtils.scale(constructionScale * orientation, constructionScale, 1.0f);

            Global.graphics.renderObject("building_construction01");

            OpenGLUtils.pop();
        }

        if (constructionStage >= 1)
        {
            OpenGLUtils.push();

            OpenGLUtils.translate(Global.BATTLE_CELL_HALF_WIDTH + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player,
                                  Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT, 0.0f);
            OpenGLUtils.scale(constructionScale * orientation, constructionScale, 1.0f);

            Global.graphics.renderObject("building_construction02_back");

            OpenGLUtils.pop();
        }

        if (constructionStage >= 3)
        {
            OpenGLUtils.push();

            OpenGLUtils.translate(Global.BATTLE_CELL_HALF_WIDTH + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player,
                                  Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT, 0.0f);
            OpenGLUtils.scale(constructionScale * orientation, constructionScale, 1.0f);

            Global.graphics.renderObject("building_construction03_back");

            OpenGLUtils.pop();
        }


        OpenGLUtils.push();

        Global.defaultMaterial.SetTexture("_MainTex", Global.graphics.texture_sheets[Global.graphics.getObject(fullTexName).sheetName].textureID);
        Global.defaultMaterial.SetPass(0);

        OpenGLUtils.translate((float)(Global.BATTLE_CELL_HALF_WIDTH + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player) + posOffset.x * orientation,
                              (float)(Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (slot * Global.BATTLE_CELL_HEIGHT)) + posOffset.y, 0.0f);
        OpenGLUtils.scale(buildingScale * orientation, buildingScale, 1.0f);
        OpenGLUtils.scale(aspectRatio.x, aspectRatio.y, 1.0f);

        animatedMesh.draw();

        OpenGLUtils.pop();

        if (constructionStage >= 2)
        {
            OpenGLUtils.push();

            OpenGLUtils.translate(Global.BATTLE_CELL_HALF_WIDTH + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player,
                                      Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT, 0.0f);
            OpenGLUtils.scale(constructionScale * orientation, constructionScale, 1.0f);

            // The stage-2 front layer is the only one chosen by faction.
            if (faction == Player.Factions.SAMURAI_DOGS)
                Global.graphics.renderObject("building_construction02_front_samurai");
            else
                Global.graphics.renderObject("building_construction02_front_ninja");

            OpenGLUtils.pop();
        }

        if (constructionStage >= 4)
        {
            OpenGLUtils.push();

            OpenGLUtils.translate(Global.BATTLE_CELL_HALF_WIDTH + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player,
                                      Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + slot * Global.BATTLE_CELL_HEIGHT, 0.0f);
            OpenGLUtils.scale(constructionScale * orientation, constructionScale, 1.0f);

            Global.graphics.renderObject("building_construction03_front");

            OpenGLUtils.pop();
        }

        OpenGLUtils.push();

        // The sign and the small sprite are stacked 5 × INTERFACE_SCALE_RATIO below and above
        // BATTLE_CARD_HEIGHT at a fixed x of 25 × INTERFACE_SCALE_RATIO within the column.
        OpenGLUtils.translate(25 * Global.INTERFACE_SCALE_RATIO + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player, 
                              Global.BATTLE_CARD_HEIGHT - 5 * Global.INTERFACE_SCALE_RATIO + (slot * Global.BATTLE_CELL_HEIGHT), 0.0f);
        OpenGLUtils.scale(20 * Global.INTERFACE_SCALE_RATIO * orientation, 20 * Global.INTERFACE_SCALE_RATIO, 1.0f);

        Global.graphics.renderObject("construction_sign");

        OpenGLUtils.pop();

        OpenGLUtils.push();

        OpenGLUtils.translate(25 * Global.INTERFACE_SCALE_RATIO + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player,
                              Global.BATTLE_CARD_HEIGHT + 5 * Global.INTERFACE_SCALE_RATIO + (slot * Global.BATTLE_CELL_HEIGHT), 0.0f);
        OpenGLUtils.scale(20 * Global.INTERFACE_SCALE_RATIO * orientation, 20 * Global.INTERFACE_SCALE_RATIO, 1.0f);

        Global.graphics.renderObject(fullTexName);

        OpenGLUtils.pop();
    }

    protected void renderDestruction()
    {
        OpenGLUtils.push();

        Global.defaultMaterial.SetTexture("_MainTex", Global.graphics.texture_sheets[Global.graphics.getObject(fullTexName).sheetName].textureID);
        Global.defaultMaterial.SetPass(0);

        // Same placement as render plus quakeOffset. quakeOffset is not multiplied by orientation,
        // so the shake is in screen space.
        OpenGLUtils.translate((float)(Global.BATTLE_CELL_HALF_WIDTH + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player) + posOffset.x * orientation + quakeOffset,
                              (float)(Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (slot * Global.BATTLE_CELL_HEIGHT)) + posOffset.y, 0.0f);
        OpenGLUtils.scale(buildingScale * orientation, buildingScale, 1.0f);
        OpenGLUtils.scale(aspectRatio.x, aspectRatio.y, 1.0f);

        animatedMesh.draw();

        OpenGLUtils.pop();
    }

    protected void updateConstruction()
    {
        constructionTime -= Time.deltaTime;
        // Fraction of construction elapsed. For example, CONSTRUCTION_TIME 5 with 2 seconds left
        // gives value 0.6 and constructionStage 3.
        float value = (Building.CONSTRUCTION_TIME - constructionTime) / Building.CONSTRUCTION_TIME;
        constructionStage = (int)(value * 5);

        Vector2[] uvs = animatedMesh.uvs;
        for (int i = 0; i < uvs.Length; i++)
        {
            float finalValue = 0;
            // Stages 0 and 1 keep the window fully slid by uvsHeight. From stage 2 the slide
            // shrinks with value, e.g. 0.6 leaves 0.4 × uvsHeight.
            if (constructionStage >= 2)
                finalValue = value;

            uvs[i].y = originalUVs[i].y + uvsHeight * (1 - finalValue);
        }

        animatedMesh.updateTextures(uvs);

        if (constructionTime <= 0)
        {
            // Restores the exact finished UVs rather than relying on the last slide reaching zero.
            animatedMesh.updateTextures(originalUVs);
            constructionTime = 0;
            bConstruction = false;

            // Tutorial hooks fire once, on the first completed farm or first barracks, while
            // their flags are set.
            if (bFirstBell && type == WindowGame.Buildings.FARM)
            {
                bFirstBell = false;
                Global.window_game.getTutorialSystem().nextSlide();
            }

            if (bFirstDojo && type == WindowGame.Buildings.BARRACKS1)
            {
                bFirstDojo = false;
                Global.window_game.getTutorialSystem().nextSlide();
            }
        }
    }

    protected void updateDestruction()
    {
        destructionTime -= Time.deltaTime;

        // Shake moves at 80 × INTERFACE_SCALE_RATIO per second and bounces between ±3 ×
        // INTERFACE_SCALE_RATIO by clamping and reversing quakeDir.
        quakeOffset += 80 * Global.INTERFACE_SCALE_RATIO * Time.deltaTime * quakeDir;
        if (quakeOffset > 3 * Global.INTERFACE_SCALE_RATIO)
        {
            quakeOffset = 3 * Global.INTERFACE_SCALE_RATIO;
            quakeDir = -1;
        }
        else if (quakeOffset < -3 * Global.INTERFACE_SCALE_RATIO)
        {
            quakeOffset = -3 * Global.INTERFACE_SCALE_RATIO;
            quakeDir = 1;
        }

        // Local fraction of demolition elapsed, 0 to 1; it shadows the constructionStage field,
        // which stays unchanged here.
        float constructionStage = (DESTRUCTION_TIME - destructionTime) / DESTRUCTION_TIME;
        if (constructionStage > 0.25f)
        {
            // For the first quarter of demolition only the shake shows. After that the window
            // slides by uvsHeight times the Utilities.map result for progress on 0.25–1 against
            // 0–1, the reverse direction of construction's slide.
            float value = Utilities.map(constructionStage, 0.25f, 1.0f, 0, 1.0f);

            Vector2[] uvs = animatedMesh.uvs;
            for (int i = 0; i < uvs.Length; i++)
            {
                uvs[i].y = originalUVs[i].y + uvsHeight * value;
            }

            animatedMesh.updateTextures(uvs);
        }

        if (destructionTime <= 0)
        {
            destructionTime = 0;
            bDestruction = false;
            // kill runs first, then the slot is cleared through the game window, and only then is
            // a banner set if initDestruction asked for one.
            kill();

            Global.window_game.terminateBuilding(player, slot);
            if (bSetBanner)
                Global.window_game.setBanner((int)player, slot);
        }
    }

    /// <summary>
    /// Empty hook called once when demolition finishes, before the building is removed from its
    /// slot.
    /// </summary>
    public virtual void kill()
    {
        
    }


}
