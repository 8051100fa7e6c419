/*
 * Spawns, animates and pays out battlefield pickups. CollectableSystem.generateLoot rolls what a
 * kill drops and queues Treasure objects, while collectUnit and collectSpirit queue cards and may
 * collect them at once. Each frame, CollectableSystem.render draws every queued Treasure and drops
 * any that are finished or whose lifetime ran out; traceLoot turns a touch position into a collect
 * call. A Treasure first flies along a curve, then pulses until it is collected or expires. Each
 * subclass's collect credits the reward, after which the base collect animation runs until it sets
 * the finished flag that render checks.
 */
using System.Collections.Generic;
using UnityEngine;
using Echo17.EndGame;

/* ***********************************
 Class name:    CollectableSystem
 ************************************ */
public class CollectableSystem
{
    //VS mode is 20% of player, skirmish is 50%
    //force player to have to fight a certain percentage of battles, so it's not just kill, kill, kill, powerful
    private readonly float versusPercentage = 0.2f;
    /// <summary>
    /// With threshold this is 0.5, so roughly half of the kills in modes other than versus and
    /// siege drop a resource.
    /// </summary>
    private readonly float skirmishPercentage = 0.5f;

    public enum ECollectables
    {
        NONE = 0,
        GOLD,
        KNOWLEDGE,
        MANA,
        CARD,
        SPIRIT_CARD,
        INFATRY_CARD,
        ARCHER_CARD,
        CAVALRY_CARD,
        MIGHT_ORB,
        MAGIC_ORB,
        KNOWLEDGE_ORB
    };

    public enum EAttackType
    {
        MIGHT_PHYSICAL = 0,
        MIGHT_RANGED,
        MIGHT_SPECIAL,
        MAGIC_CLASS1,
        MAGIC_CLASS2,
        KNOWLEDGE_CLASS1,
        KNOWLEDGE_CLASS2,
        MIGHT_AND_MAGIC,
        MIGHT_AND_KNOWLEDGE,
        MAGIC_AND_KNOWLEDGE,
        BATTLEFIELD_END,
        SURVIVAL_BANNER,
        OTHER_CAUSE
    }

    /// <summary>
    /// Live pickups in spawn order; only render removes entries, while traceLoot and the collect
    /// helpers read or append to it.
    /// </summary>
    List<Treasure> treasures;
    Card.SkillBranch survivalType;

    /// <summary>
    /// Chance, from 0 to 1, that a kill drops gold or knowledge; set once from the game mode in the
    /// constructor.
    /// </summary>
    readonly float threshold;
    /// <summary>
    /// Added to the drop category, which TreasureBox.collect turns into a payout; both constructor
    /// branches set it to 0.
    /// </summary>
    readonly int categoryBonus;

    /// <summary>
    /// Flag held only through setTriggerState and getTriggerState; nothing else in this class reads
    /// it.
    /// </summary>
    bool bTriggerSlide;

    public CollectableSystem()
    {
        treasures = new List<Treasure>();
        // Versus and siege get the lower 0.2 chance; every other mode, battle and survival
        // included, gets 0.5.
        if (Global.currentChapter.getGameType() == WindowGame.GameMode.VERSUS || Global.currentChapter.getGameType() == WindowGame.GameMode.SIEGE)
        {
            threshold = versusPercentage;
            categoryBonus = 0;
        }
        else
        {
            threshold = skirmishPercentage;
            categoryBonus = 0;
        }
    }

    public void render()
    {
        // The index only advances when nothing was removed, because RemoveAt shifts the next item
        // into slot i; expired or finished items are dropped before they would be drawn.
        for (int i = 0; i < treasures.Count; )
        {
            Treasure temp = treasures[i];
            if (temp.getFinished() || temp.getLifeTime() <= 0.0f)
            {
                treasures.RemoveAt(i);
            }
            else
            {
                treasures[i].render();
                ++i;
            }
        }
    }

    /// <summary>
    /// Collects the first pickup lying within 40 units of the point on both axes, an 80 by 80
    /// square, that is not already playing its collect animation; returns false when none matches.
    /// Example: a pickup at (300, 200) is hit by (330, 170) but not by (340, 200).
    /// </summary>
    public bool traceLoot(float posX, float posY)
    {
        for (int i = 0; i < treasures.Count; ++i)
        {
            Treasure temp = treasures[i];
            Vector2 loc = temp.getLocation();
            if (Mathf.Abs(loc.x - posX) < 40.0f && Mathf.Abs(loc.y - posY) < 40.0f && temp.getCurrentCollectTime() <= 0.0f)
            {
                temp.collect();
                return true;
            }
        }
        return false;
    }

    /// \brief generates a number of collectables
    /// \param player Player that has killed a unit
    /// \param location Location /loot will spawn
    /// \param finalBlow Type of damage dealth BASED on unit type: Played/skirmish/versus mode gets different things
    public void generateLoot(WindowGame.Players player, Vector2 location, EAttackType finalBlow)
    {
        // NONE means nothing of that kind drops; the switch fills at most one treasure and one
        // orb, and attack types without a case leave both NONE.
        ECollectables treasure = ECollectables.NONE;
        int category = 0;
        ECollectables orb = ECollectables.NONE;

        switch (finalBlow)
        {
            #region Might
            case EAttackType.MIGHT_PHYSICAL:
                {
                    // Random.value lies in [0, 1], so with threshold 0.5 about half of these kills
                    // drop gold at category 0, which pays 10.
                    if (Random.value <= threshold)
                    {
                        treasure = ECollectables.GOLD;
                        category = categoryBonus;
                    }
                    // The orb roll uses versusPercentage in every mode: 0.2 times 0.25 gives a 5%
                    // chance, rolled independently of the gold roll.
                    if (Random.value <= (versusPercentage * 0.25f))
                    {
                        // In battle mode this always gives a might orb; elsewhere a coin flip
                        // picks the orb or a card, and a card replaces any gold rolled above.
                        if (Random.Range(0, 2) == 0 || Global.currentChapter.getGameType() == WindowGame.GameMode.BATTLE)
                        {
                            orb = ECollectables.MIGHT_ORB;
                        }
                        else
                        {
                            treasure = ECollectables.CARD;
                        }
                    }
                    break;
                }
            // Ranged kills never give a card: gold at threshold and a might orb at the same 5%
            // chance.
            case EAttackType.MIGHT_RANGED:
                {
                    if (Random.value <= threshold)
                    {
                        treasure = ECollectables.GOLD;
                        category = categoryBonus;
                    }
                    if (Random.value <= (versusPercentage * 0.25f))
                    {
                        orb = ECollectables.MIGHT_ORB;
                    }
                    break;
                }
            case EAttackType.MIGHT_SPECIAL:
                {
                    if (Random.value <= threshold)
                    {
                        treasure = ECollectables.GOLD;
                        // Category 1 pays 25 in TreasureBox.collect instead of 10.
                        category = 1 + categoryBonus;
                    }
                    // 0.2 times 0.4 gives an 8% orb chance.
                    if (Random.value <= (versusPercentage * 0.4f))
                    {
                        orb = ECollectables.MIGHT_ORB;
                    }
                    break;
                }
            #endregion
            #region Knowledge
            case EAttackType.KNOWLEDGE_CLASS1:
                {
                    if (Random.value <= threshold)
                    {
                        treasure = ECollectables.KNOWLEDGE;
                        category = categoryBonus;
                    }
                    // 0.2 times 0.3 gives a 6% chance of a knowledge orb.
                    if (Random.value <= (versusPercentage * 0.3f))
                    {
                        orb = ECollectables.KNOWLEDGE_ORB;
                    }
                    break;
                }
            case EAttackType.KNOWLEDGE_CLASS2:
                {
                    if (Random.value <= threshold)
                    {
                        treasure = ECollectables.KNOWLEDGE;
                        category = 1 + categoryBonus;
                    }
                    // 0.2 times 0.5 gives a 10% chance.
                    if (Random.value <= (versusPercentage * 0.5f))
                    {
                        orb = ECollectables.KNOWLEDGE_ORB;
                    }
                    break;
                }
            #endregion
            //Mixed
            #region Survival Banner
            case EAttackType.SURVIVAL_BANNER:
                {
                    // The reward follows survivalType with no random roll, and category 2 pays 50;
                    // if survivalType matches none of the three branches, treasure stays NONE and
                    // only the category is set.
                    if (survivalType == Card.SkillBranch.MIGHT)
                    {
                        treasure = ECollectables.GOLD;
                    }
                    else if (survivalType == Card.SkillBranch.MAGIC)
                    {
                        treasure = ECollectables.MANA;
                    }
                    else if (survivalType == Card.SkillBranch.MARTIAL)
                    {
                        treasure = ECollectables.KNOWLEDGE;
                    }

                    category = 2;
                    break;
                }
                #endregion
        }

        //don't generate loot in survival mode
        WindowGame.GameMode temp = Global.currentChapter.getGameType();
        // This runs after the switch, so in survival mode every case, the banner one included,
        // ends with nothing to spawn.
        if (temp == WindowGame.GameMode.SURVIVAL)
        {
            treasure = ECollectables.NONE;
            orb = ECollectables.NONE;
        }

        // Pickups are only created when the player argument is ENEMY; any other value leaves the
        // list unchanged.
        if (player == WindowGame.Players.ENEMY)
        {
            // A box or a card comes from treasure and an orb from orb, so one kill can spawn a box
            // plus an orb, but never a box plus a card.
            if (treasure == ECollectables.GOLD || treasure == ECollectables.MANA || treasure == ECollectables.KNOWLEDGE)
            {
                treasures.Add((Treasure)new TreasureBox(treasure, category, new Vector2(location.x, location.y)));
            }

            if (treasure == ECollectables.CARD)
            {
                treasures.Add((Treasure)new TreasureCard(treasure, new Vector2(location.x, location.y)));
            }
            // Each orb kind maps to its own subclass; NONE matches no case and adds nothing.
            switch (orb)
            {
                case ECollectables.MIGHT_ORB:
                    treasures.Add((Treasure)new TreasureMightOrb(orb, new Vector2(location.x, location.y)));
                    break;
                case ECollectables.MAGIC_ORB:
                    treasures.Add((Treasure)new TreasureMagicOrb(orb, new Vector2(location.x, location.y)));
                    break;
                case ECollectables.KNOWLEDGE_ORB:
                    treasures.Add((Treasure)new TreasureKnowledgeOrb(orb, new Vector2(location.x, location.y)));
                    break;
            }
        }
    }

    /// \brief collect a unit types card, spirit or type card collected in SURVIVAL mode
    /// \param location Location /loot will spawn
    /// \param type Unit type: infantry, archer, cavalry, spirit
    public void collectUnit(Vector2 location, WindowGame.Units type)
    {
        ECollectables card;
        // Unknown unit types fall back to an infantry card.
        switch (type)
        {
            case WindowGame.Units.INFANTRY:
                card = ECollectables.INFATRY_CARD;
                break;
            case WindowGame.Units.SPIRIT:
                card = ECollectables.SPIRIT_CARD;
                break;
            case WindowGame.Units.ARCHER:
                card = ECollectables.ARCHER_CARD;
                break;
            case WindowGame.Units.CAVALRY:
                card = ECollectables.CAVALRY_CARD;
                break;
            default:
                card = ECollectables.INFATRY_CARD;
                break;
        }
        // The card is always queued first; when getEmptyCardSlot returns anything but -1 it is
        // collected at once and, being finished, is dropped by the next render. With no free slot
        // it stays on the field for traceLoot.
        treasures.Add((Treasure)new TreasureCard(card, new Vector2(location.x, location.y)));
        if (Global.window_game.getEmptyCardSlot() != -1)
        {
            treasures[treasures.Count - 1].collect();
        }
    }

    /// \brief collect a collect a card, type spirit only collected on overworld
    /// \param location Location /loot will spawn
    public void collectSpirit(Vector2 location)
    {
        // Same queue-then-collect rule as collectUnit, always with a spirit card.
        treasures.Add((Treasure)new TreasureCard(ECollectables.SPIRIT_CARD, new Vector2(location.x, location.y)));
        if (Global.window_game.getEmptyCardSlot() != -1)
        {
            treasures[treasures.Count - 1].collect();
        }
    }

    public void setTriggerState(bool bNewState)
    {
        bTriggerSlide = bNewState;
    }

    public bool getTriggerState()
    {
        return bTriggerSlide;
    }
}

/* ***********************************
 Class name:    Treasure
 ************************************ */
public abstract class Treasure
{
    // v1 -start of the parabole
    // v2 -control point
    // v3 -end of parabole
    protected Vector2 v1, v2, v3;
    protected int mode;
    protected CollectableSystem.ECollectables type;
    protected int category;

    protected Vector2 location;
    protected float scale;
    /// <summary>
    /// Reward shown as text during the collect animation; subclasses set it in their collect.
    /// </summary>
    protected int amount;

    readonly protected float startAnimationTime = 0.5f;
    /// <summary>
    /// Counts down from startAnimationTime while the drop curve plays.
    /// </summary>
    float currentStartTime;

    protected float collectAnimationTime = 2.0f;
    /// <summary>
    /// Positive only while the collect animation runs; render and traceLoot both test it.
    /// </summary>
    protected float currentCollectTime;

    /// <summary>
    /// +1 drops to the right, -1 to the left; boxes and cards use 1 and orbs -1, so a box and an
    /// orb from one kill land on opposite sides.
    /// </summary>
    protected int dropDir;

    /// <summary>
    /// tScale pulses between about 0.8 and 1.0 after landing, and dir is the sign of its step.
    /// </summary>
    protected float tScale, dir;
    /// <summary>
    /// Key into Global.graphics.graphicsObjects; each subclass sets it because render indexes by
    /// it.
    /// </summary>
    protected string textureType;
    /// <summary>
    /// Seconds left before CollectableSystem.render discards an uncollected pickup.
    /// </summary>
    protected float lifeTime;

    protected bool bFinished;

    public Treasure(CollectableSystem.ECollectables _type, Vector2 _location, int _dropDir)
    {
        mode = 0;
        type = _type;
        location = _location;
        dropDir = _dropDir;
        // Every pickup starts its drop curve at once, with 7 s of life and a base size of 25
        // scaled units.
        scale = 25.0f * Global.INTERFACE_SCALE_RATIO;
        category = 0;

        currentStartTime = startAnimationTime;
        currentCollectTime = 0.0f;

        v1 = new Vector2(location.x, location.y);
        // Curve points: the pickup rises 15 units at a 10 unit offset, then lands 15 units below
        // the drop point at 25 units along dropDir.
        v2 = new Vector2(location.x + 10 * dropDir, location.y + 15.0f);
        v3 = new Vector2(location.x + 25 * dropDir, location.y - 15.0f);

        // Both points are held at x 700 scaled, so a drop near that edge lands no further right;
        // only the right side is limited.
        if (v2.x >= 700.0f * Global.INTERFACE_SCALE_RATIO)
        {
            v2.x = 700.0f * Global.INTERFACE_SCALE_RATIO;
        }
        if (v3.x >= 700.0f * Global.INTERFACE_SCALE_RATIO)
        {
            v3.x = 700.0f * Global.INTERFACE_SCALE_RATIO;
        }

        tScale = 1.0f;
        dir = 1.0f;
        bFinished = false;
        lifeTime = 7.0f;
    }

    protected virtual void collectAnimation()
    {
        // p falls from 1 to 0 as the collect time runs out, so the icon and amount fade while the
        // icon moves by up to BATTLE_MENU_HEIGHT from the pickup spot. Example: with 2 s in total
        // and 1 s left, p is 0.5, alpha is 0.5 and the offset is half the menu height.
        float p = currentCollectTime / collectAnimationTime;
        int loc = (int)(location.y + (1.0f - p) * Global.BATTLE_MENU_HEIGHT);

        OpenGLUtils.blendModeModulate(1.0f, 1.0f, 1.0f, p);
        OpenGLUtils.push();
        OpenGLUtils.translate(location.x, loc, 0.0f);
        OpenGLUtils.scale(TextController.instance.getFontSize() * 0.5f, TextController.instance.getFontSize() * 0.5f, 1.0f);
        // The icon keys here repeat the textures chosen in the subclasses; unlisted types show
        // gold.
        switch (type)
        {
            case CollectableSystem.ECollectables.GOLD:
                Global.graphics.renderObject("icon_gold");
                break;
            case CollectableSystem.ECollectables.MANA:
                Global.graphics.renderObject("icon_magic");
                break;
            case CollectableSystem.ECollectables.KNOWLEDGE:
                Global.graphics.renderObject("icon_cookie");
                break;
            case CollectableSystem.ECollectables.MIGHT_ORB:
                Global.graphics.renderObject("orb_might");
                break;
            case CollectableSystem.ECollectables.MAGIC_ORB:
                Global.graphics.renderObject("orb_magic");
                break;
            case CollectableSystem.ECollectables.KNOWLEDGE_ORB:
                Global.graphics.renderObject("orb_martial");
                break;
            default:
                Global.graphics.renderObject("icon_gold");
                break;
        }
        OpenGLUtils.pop();
        OpenGLUtils.blendModeReplace();

        //use this for a global alpha 
        TextController.instance.enableCustomColor(0.0f, 1.0f, 0.0f, p);
        TextController.instance.print(location.x + TextController.instance.getFontSize() * 0.5f, loc + 12.5f * Global.INTERFACE_SCALE_RATIO, amount.ToString());
        TextController.instance.resetProperties();

        // Setting bFinished once the timer runs out is what lets CollectableSystem.render remove
        // the pickup.
        currentCollectTime -= Time.deltaTime;
        if (currentCollectTime <= 0.0f)
        {
            bFinished = true;
        }
    }

    public void render()
    {
        // While collecting, only the collect animation is drawn and lifetime does not count down;
        // lifetime also stops while the game is paused.
        if (currentCollectTime > 0.0f)
        {
            collectAnimation();
            return;
        }
        else if (lifeTime > 0.0f && !Global.PAUSE_GAME)
        {
            lifeTime -= Time.deltaTime;
        }

        //do the start animation
        if (currentStartTime > 0.0f)
        {
            // t runs from 0 to 1 over the half second, giving a quadratic Bezier through v1, v2
            // and v3. Example: a drop at (100, 200) with dropDir 1 at t 0.5 gives x = 0.25*100 +
            // 0.5*110 + 0.25*125 = 111.25 and y = 203.75.
            float t = 1.0f - (currentStartTime / startAnimationTime);
            location.x = (1.0f - t) * (1.0f - t) * v1.x + 2.0f * (1.0f - t) * t * v2.x + t * t * v3.x;
            location.y = (1.0f - t) * (1.0f - t) * v1.y + 2.0f * (1.0f - t) * t * v2.y + t * t * v3.y;
            currentStartTime -= Time.deltaTime;
        }
        //if that animation is finished go into jumpy animation
        else
        {
            // Steps of 0.01 per render; the sign flips at 0.8 and 1.0, so the scale bounces
            // between those limits.
            tScale += 0.01f * dir;
            if (tScale <= 0.8f)
            {
                dir = 1.0f;
            }
            if (tScale >= 1.0f)
            {
                dir = -1.0f;
            }
        }

        OpenGLUtils.push();
        OpenGLUtils.translate(location.x, location.y, 0.0f);
        OpenGLUtils.scale(scale * tScale, scale * tScale, 1.0f);

        Global.graphics.graphicsObjects[textureType].render();

        OpenGLUtils.pop();
    }

    //state changers
    public virtual void collect()
    {
        // Base step shared by the box and orb subclasses, which call it after crediting the
        // reward; TreasureCard does not call it.
        currentCollectTime = collectAnimationTime;
    }

    //gets
    public Vector2 getLocation() { return location; }
    public bool getFinished() { return bFinished; }
    public float getLifeTime() { return lifeTime; }
    public float getCurrentCollectTime() { return currentCollectTime; }
}

/* ***********************************
 Class name:    TreasureBox
 ************************************ */
public class TreasureBox : Treasure
{
    /// <summary>
    /// Stores the category used for the payout and picks the field icon; types other than gold,
    /// mana or knowledge show gold.
    /// </summary>
    public TreasureBox(CollectableSystem.ECollectables type, int _category, Vector2 location) : base(type, location, 1)
    {
        category = _category;

        switch (type)
        {
            case CollectableSystem.ECollectables.GOLD:
                textureType = "icon_gold";
                break;
            case CollectableSystem.ECollectables.MANA:
                textureType = "icon_magic";
                break;
            case CollectableSystem.ECollectables.KNOWLEDGE:
                textureType = "icon_cookie";
                break;
            default:
                textureType = "icon_gold";
                break;
        }
    }

    public override void collect()
    {
        AudioController.instance.QueueEvent(new AudioEvent("UI_IG_PickupTreasureBox", AUDIOEVENTACTION.Play));
        // Category 0 pays 10, 1 pays 25 and anything else 50, so with a bonus of 0 a physical kill
        // pays 10 and the banner pays 50.
        switch (category)
        {
            case 0:
                amount = 10;
                break;
            case 1:
                amount = 25;
                break;
            default:
                amount = 50;
                break;
        }

        // Types other than the three resources credit nothing but still play the animation.
        switch (type)
        {
            case CollectableSystem.ECollectables.GOLD:
                Global.window_game.addGold(amount);
                break;
            case CollectableSystem.ECollectables.KNOWLEDGE:
                Global.window_game.addResearch(amount);
                break;
            case CollectableSystem.ECollectables.MANA:
                Global.window_game.addMana(amount);
                break;
            default:
                break;
        }


        base.collect();
    }
}

/* ***********************************
 Class name:    TreasureMightOrb
 ************************************ */
public class TreasureMightOrb : Treasure
{
    /// <summary>
    /// Orbs drop with dropDir -1, to the left of the kill.
    /// </summary>
    public TreasureMightOrb(CollectableSystem.ECollectables type, Vector2 location) : base(type, location, -1)
    {
        textureType = "orb_might";

    }

    public override void collect()
    {
        AudioController.instance.QueueEvent(new AudioEvent("UI_IG_PickupMightOrb", AUDIOEVENTACTION.Play));
        // Each orb pickup adds exactly one orb of its kind.
        amount = 1;
        Global.player.addMightOrbs(amount);
        base.collect();
    }
}

/* ***********************************
 Class name:    TreasureMagicOrb
 ************************************ */
public class TreasureMagicOrb : Treasure
{
    public TreasureMagicOrb(CollectableSystem.ECollectables type, Vector2 location) : base(type, location, -1)
    {
        textureType = "orb_magic";
    }

    public override void collect()
    {
        AudioController.instance.QueueEvent(new AudioEvent("UI_IG_PickupMagicOrb", AUDIOEVENTACTION.Play));
        amount = 1;
        Global.player.addMagicOrbs(amount);
        base.collect();
    }
}

/* ***********************************
 Class name:    TreasureKnowledgeOrb
 ************************************ */
public class TreasureKnowledgeOrb : Treasure
{
    public TreasureKnowledgeOrb(CollectableSystem.ECollectables type, Vector2 location) : base(type, location, -1)
    {
        textureType = "orb_martial";
    }

    public override void collect()
    {
        AudioController.instance.QueueEvent(new AudioEvent("UI_IG_PickupKnowledgeOrb", AUDIOEVENTACTION.Play));
        amount = 1;
        Global.player.addKnowledgeOrbs(amount);
        base.collect();
    }
}

/* ***********************************
 Class name:    TreasureCard
 ************************************ */
public class TreasureCard : Treasure
{
    WindowGame.Cards cardType;
    string textureCard;
    float scaleChange;
    Vector2 moveStep;

    /// <summary>
    /// Named unit card types map to a fixed card whose face is shown on the field. Any other type,
    /// such as CARD, rolls infantry, archer or cavalry with equal odds right here and shows the
    /// hidden card face until it is collected.
    /// </summary>
    public TreasureCard(CollectableSystem.ECollectables type, Vector2 location) : base(type, location, 1)
    {
        if (type == CollectableSystem.ECollectables.SPIRIT_CARD)
        {
            cardType = WindowGame.Cards.M_SPIRIT;
            textureType = Card.getTextureName(cardType, Global.player.getFaction());
            textureCard = textureType;
        }
        else if (type == CollectableSystem.ECollectables.INFATRY_CARD)
        {
            cardType = WindowGame.Cards.W_INFANTRY;
            textureType = Card.getTextureName(cardType, Global.player.getFaction());
            textureCard = textureType;
        }
        else if (type == CollectableSystem.ECollectables.ARCHER_CARD)
        {
            cardType = WindowGame.Cards.W_ARCHER;
            textureType = Card.getTextureName(cardType, Global.player.getFaction());
            textureCard = textureType;
        }
        else if (type == CollectableSystem.ECollectables.CAVALRY_CARD)
        {
            cardType = WindowGame.Cards.W_CAVALRY;
            textureType = Card.getTextureName(cardType, Global.player.getFaction());
            textureCard = textureType;
        }
        else
        {
            textureType = "card_hidden";
            // Random.Range with ints excludes the upper bound, so only 0, 1 and 2 occur.
            int random = Random.Range(0, 3);
            switch (random)
            {
                case 0:
                    cardType = WindowGame.Cards.W_INFANTRY;
                    break;
                case 1:
                    cardType = WindowGame.Cards.W_ARCHER;
                    break;
                case 2:
                    cardType = WindowGame.Cards.W_CAVALRY;
                    break;
                default:
                    cardType = WindowGame.Cards.W_INFANTRY;
                    break;
            }
            textureCard = Card.getTextureName(cardType, Global.player.getFaction());
        }

        collectAnimationTime = 0.5f;
    }

    public override void collect()
    {
        AudioController.instance.QueueEvent(new AudioEvent("UI_IG_PickupTreasureCard", AUDIOEVENTACTION.Play));
        // Hands the card over with its current position and pulsing scale; finishing at once means
        // no collect animation plays and the next render removes it.
        Global.window_game.addCard(cardType, location, scale * tScale);
        currentCollectTime = 0.0f;
        bFinished = true;
    }

    /// <summary>
    /// Empty: collect keeps the timer at 0 for cards, so render never reaches this.
    /// </summary>
    protected override void collectAnimation()
    {
    }
}
