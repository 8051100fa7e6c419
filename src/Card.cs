/*
 * Base for the cards held in the battle hand. A card keeps its slot position, its faction-specific
 * texture name and one flag per upgrade type. combineCards maps which card type fills which
 * upgrade, and allowsCombining and Combine check and apply that. render draws the card in its slot
 * with upgrade icons, dimming it while another selected card can't combine with it, or plays a
 * short fly-in after collectFromLocation. initCardTexture builds the texture name from type and
 * faction, so it has to run after type is set.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Card{
    public enum UpgradeType:int {
        ABILITY = 0,
        ATTACK = 1,
        DEFENSE = 2,
        AGILITY = 3,
        UPGRADE_NO
    }

    public enum SkillBranch{
        NONE = 0,
        MIGHT = 1,
        MAGIC = 2,
        MARTIAL = 3,
        SKILL_BRANCH_NO
    }

    protected int pos;
    protected WindowGame.Cards type;
    protected SkillBranch category;
    protected List<CardCombo> combineCards;
    protected int tier;
    protected Player.Factions faction;
    protected string textureName;
    public bool[] upgrade;
    public bool bAnim;

    float animScale, scaleChange;
    Vector2 moveStep, animLocation;
    float collectAnimationTime;

    public Card(int _pos, Player.Factions _faction): this(_pos, _faction, new Vector2(), 0)
    {

    }

    public Card(int _pos, Player.Factions _faction, Vector2 collectLocation, float initialScale)
    {
        pos = _pos;
        combineCards = new List<CardCombo>();
        faction = _faction;
        category = SkillBranch.NONE;

        // There is one flag per UpgradeType before UPGRADE_NO, four in all, each starting false.
        upgrade = new bool[(int)UpgradeType.UPGRADE_NO];

        for(int i = 0; i < upgrade.Length; i ++){
            upgrade[i] = false;
        }

        collectAnimationTime = 0.25f;

        // An initial scale of 0 means no fly-in, and any other value starts the collect animation
        // from collectLocation.
        if(initialScale != 0){
            collectFromLocation(collectLocation, initialScale);
        }

        tier = 1;
    }

    protected void initCardTexture()
    {
        textureName = getTextureName(type, faction);
    }

    public WindowGame.Cards getType()
    {
        return type;
    }

    public static string getTextureName(WindowGame.Cards cardType, Player.Factions ownerFaction)
    {
        // Unit, tower and spirit cards get a faction suffix. For example, W_ARCHER for
        // SAMURAI_DOGS gives "card_w_archer_samurai", and any other faction gets "_ninja".
        string texture = "card_" + cardType.ToString().ToLower();

        if (cardType == WindowGame.Cards.W_INFANTRY || cardType == WindowGame.Cards.W_ARCHER || cardType == WindowGame.Cards.W_CAVALRY
            || cardType == WindowGame.Cards.W_TOWER || cardType == WindowGame.Cards.W_TOWER2
            || cardType == WindowGame.Cards.M_SPIRIT)
        {
            if(ownerFaction == Player.Factions.SAMURAI_DOGS){
                texture = texture + "_samurai";
            }
            else{
                texture = texture + "_ninja";
            }
        }

        return texture;
    }

    public static string getTextureCategory(WindowGame.Cards cardType)
    {
        // This relies on enum order. Values from W_INFANTRY up to K_TRAINING_INFANTRY are might,
        // values up to M_ABSORPTION are martial, and everything else, including values below
        // W_INFANTRY, is magic.
        if(cardType >= WindowGame.Cards.W_INFANTRY && cardType < WindowGame.Cards.K_TRAINING_INFANTRY){
            return "card_might";
        }
        else if(cardType >= WindowGame.Cards.K_TRAINING_INFANTRY && cardType < WindowGame.Cards.M_ABSORPTION){
            return "card_martial";
        }
        else{
            return "card_magic";
        }
    }

    public void collectFromLocation(Vector2 startLocation, float initialScale)
    {
        // Cards at position −1 have no slot and never animate.
        if(pos != -1){
            bAnim = true;
            animLocation = startLocation;
            animScale = initialScale;

            // Rates are per second, so the card reaches the slot scale of 30 reference units and
            // its slot centre in 0.25 s. For example, with ratio 1 and a start y of 200,
            // moveStep.y = (28 − 200) / 0.25 = −688 per second.
            scaleChange = (30 * Global.INTERFACE_SCALE_RATIO - initialScale)/collectAnimationTime;

            Vector2 finalLocation = new Vector2();
            finalLocation.x = Global.BATTLE_CELL_WIDTH * pos + Global.BATTLE_CELL_HALF_WIDTH;
            finalLocation.y = 28 * Global.INTERFACE_SCALE_RATIO;

            moveStep = finalLocation - animLocation;
            moveStep.x = moveStep.x / collectAnimationTime;
            moveStep.y = moveStep.y / collectAnimationTime;
        }
    }

    protected void collectAnimation()
    {
        animLocation += moveStep * Time.deltaTime;
        animScale += scaleChange * Time.deltaTime;

        // The animation ends when the card comes within 10 reference units above the slot's y, and
        // this frame's step is then backed out. Only y is checked.
        if(animLocation.y - 28 * Global.INTERFACE_SCALE_RATIO <= 10 * Global.INTERFACE_SCALE_RATIO){
            animLocation -= moveStep * Time.deltaTime;
            bAnim = false;
        }

        OpenGLUtils.push();
        OpenGLUtils.translate(animLocation.x, animLocation.y, 0);
        OpenGLUtils.scale(animScale, animScale, 1);
        Global.graphics.renderObject(textureName);
        OpenGLUtils.pop();
    }

    public void render()
    {
        if(bAnim){
            collectAnimation();
        }
        else{
            // Empty slots and cards whose type was never set draw nothing.
            if(type == default(WindowGame.Cards) || type == WindowGame.Cards.EMPTY){
                return;
            }

            bool ineligibleCard = false;
            // While a card is selected for combining, every other card that can't take it is
            // darkened with a 0.15 modulate, which is reset to replace mode after drawing.
            if(Global.window_game.getSelectMode() == WindowGame.SelectType.CARD){
                Card selCard = Global.window_game.getSelectedCard();

                if(selCard != this){
                    if(!allowsCombining(selCard.getType())){
                        OpenGLUtils.blendModeModulate(0.15f, 0.15f, 0.15f, 1f);
                        ineligibleCard = true;
                    }
                }
            }

            OpenGLUtils.push();
            OpenGLUtils.translate(Global.BATTLE_CELL_WIDTH * pos + Global.BATTLE_CELL_HALF_WIDTH, 28 * Global.INTERFACE_SCALE_RATIO, 0);
            OpenGLUtils.scale(30 * Global.INTERFACE_SCALE_RATIO, 30 * Global.INTERFACE_SCALE_RATIO, 1);
            Global.graphics.renderObject(textureName);
            OpenGLUtils.pop();

            bool elligibleAllUpgrade = true;

            // The loop starts at 1, so the ability flag doesn't count: attack, defense and agility
            // all set makes the card eligible for the hero icon.
            for(int i = 1; i < (int)UpgradeType.UPGRADE_NO;i ++){
                if(!upgrade[i]){
                    elligibleAllUpgrade = false;
                    break;
                }
            }

            // Inside a chapter whose mode isn't BATTLE, a zero value for the player's ability 35
            // blocks the hero icon.
            if(Global.player.getAbility(35) == 0 && Global.currentChapter != null && Global.currentChapter.getGameType() != WindowGame.GameMode.BATTLE){
                elligibleAllUpgrade = false;
            }

            foreach(UpgradeType index in System.Enum.GetValues(typeof(UpgradeType))){
                if(index != UpgradeType.UPGRADE_NO){
                    // When the card is eligible, the three stat icons are replaced by one larger
                    // hero icon drawn on the ATTACK pass, and the ability icon is still drawn.
                    if(elligibleAllUpgrade && index >= UpgradeType.ATTACK){
                        if(index == UpgradeType.ATTACK){
                            float offsetX = 50 * Global.INTERFACE_SCALE_RATIO;
                            float offsetY = 17 * Global.INTERFACE_SCALE_RATIO;

                            OpenGLUtils.push();
                            OpenGLUtils.translate(Global.BATTLE_CELL_WIDTH * pos + offsetX, offsetY, 0);
                            OpenGLUtils.scale(Global.BATTLE_CELL_WIDTH * 0.15f, Global.BATTLE_CELL_WIDTH * 0.15f, 1);
                            Global.graphics.renderObject("hero_icon");
                            OpenGLUtils.pop();
                        }
                        continue;
                    }

                    if(upgrade[(int)index]){
                        // The ability icon sits at (27, 37), and the stat icons run along y 17 at
                        // x 27, 37 and 47 for attack, defense and agility. Icon names come from
                        // the enum, for example "defense_icon".
                        float offsetX = index == UpgradeType.ABILITY ? 27 * Global.INTERFACE_SCALE_RATIO : (27 +  10 * ((int)index-1)) * Global.INTERFACE_SCALE_RATIO;
                        float offsetY = index == UpgradeType.ABILITY ? 37 * Global.INTERFACE_SCALE_RATIO : 17 * Global.INTERFACE_SCALE_RATIO;

                        OpenGLUtils.push();
                        OpenGLUtils.translate(Global.BATTLE_CELL_WIDTH * pos + offsetX, offsetY, 0);
                        OpenGLUtils.scale(Global.BATTLE_CELL_WIDTH * 0.1f, Global.BATTLE_CELL_WIDTH * 0.1f, 1);
                        Global.graphics.renderObject(index.ToString().ToLower() + "_icon");
                        OpenGLUtils.pop();
                    }
                }
            }

            if(ineligibleCard){
                OpenGLUtils.blendModeReplace();
            }
        }
    }

    public bool allowsCombining(WindowGame.Cards inputCard)
    {
        for(int i = 0; i < combineCards.Count; i ++){
            CardCombo c = combineCards[i];

            // Returns true when any combo for that card type still has its upgrade slot free.
            if(inputCard == c.combineCard && !upgrade[(int)c.upgrade]){
                return true;
            }
        }

        return false;
    }

    public bool Combine(WindowGame.Cards inputCard)
    {
        // Unlike allowsCombining, only the first combo matching the card type is tried. If its
        // slot is taken, this returns false without looking at later entries.
        for(int i = 0; i < combineCards.Count; i ++){
            CardCombo c = combineCards[i];

            if(inputCard == c.combineCard){
                if(!upgrade[(int)c.upgrade]){
                    upgrade[(int)c.upgrade] = true;
                    return true;
                }
                else{
                    return false;
                }
            }
        }

        return false;
    }

    public SkillBranch getCategory()
    {
        return category;
    }

    public int getTier()
    {
        return tier;
    }
}
