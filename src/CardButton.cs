/*
 * Builds one tappable bubble on a circular card wheel for a building menu, and handles its taps
 * and drawing. The constructor picks faction-themed sprite names and fixes a screen position from
 * the slot index. Slot 0 is the random card at the wheel's centre (260, 220), slot 1 sits 80 units
 * above it, and later slots step by a fixed angle around an 80-unit ring. processInput tests the
 * shared global cursor against the bubble and, on a hit, starts a half-second pop animation that
 * render then plays out frame by frame.
 */
using System;
using UnityEngine;

public class CardButton {
    /// <summary>
    /// Slot index on the wheel: 0 is the random-card slot and 1 is the top slot. It decides both
    /// the sprites and the position.
    /// </summary>
    private int wheelPos;
    private Vector2 pos;
    /// <summary>
    /// Half the side of the square tap area, and also the base draw scale of the background sprite.
    /// </summary>
    private float scale;
    /// <summary>
    /// Sprite names passed to Global.graphics.renderObject; a null name means that layer is skipped
    /// when drawing.
    /// </summary>
    private string cardName, background;
    /// <summary>
    /// Seconds left in the tap animation; zero or below means no animation is playing.
    /// </summary>
    private float currentAnimTime;
    private readonly float animTime = 0.5f;
    /// <summary>
    /// Card this button offers; EMPTY makes the button ignore taps.
    /// </summary>
    public readonly WindowGame.Cards type;

	public CardButton(Player.Factions faction, WindowGame.Cards _type, int _wheelPos, WindowGame.Buildings buildingType) {
        type = _type;
        wheelPos = _wheelPos;

        string factionThemePrefix;
        string factionThemeSuffix;

        // Unknown factions fall back to the samurai theme.
        switch(faction) {
            case Player.Factions.SAMURAI_DOGS:
                factionThemePrefix = "samurai_";
                factionThemeSuffix = "_samurai";
                break;
            case Player.Factions.NINJA_CATS:
                factionThemePrefix = "ninja_";
                factionThemeSuffix = "_ninja";
                break;
            default:
                factionThemePrefix = "samurai_";
                factionThemeSuffix = "_samurai";
                break;
        }

        background = factionThemePrefix + "bubble_empty";
        // Slot 0 shows only the faction's random bubble, with no card icon on top.
        if (wheelPos == 0) {
            background = factionThemePrefix + "bubble_random";
            cardName = null;
        } else {
            // The icon name comes from the enum name in lower case, e.g. W_ARCHER gives
            // bubble_w_archer. For a ninja faction the suffix below turns it into
            // bubble_w_archer_ninja.
            cardName = "bubble_" + type.ToString().ToLower();

            // Cards that aren't the same for both factions.
            if((type == WindowGame.Cards.W_INFANTRY) ||
                (type == WindowGame.Cards.W_ARCHER) ||
                (type == WindowGame.Cards.W_CAVALRY) ||
                (type == WindowGame.Cards.W_TOWER) ||
                (type == WindowGame.Cards.W_TOWER2)) {
                cardName = cardName + factionThemeSuffix;
            }

            // For EMPTY the computed name is bubble_empty, so the background becomes e.g.
            // ninja_bubble_empty and the icon layer is dropped.
            if (type == WindowGame.Cards.EMPTY) {
                background = factionThemePrefix + cardName;
                cardName = null;
            }
        }

        pos = new Vector2();

        int numSlots = 7;   //max number of slots for displaying cards
        scale = 25f*Global.INTERFACE_SCALE_RATIO;

        // Barracks menus use bigger bubbles and one fewer ring slot.
        if (buildingType == WindowGame.Buildings.BARRACKS1 || buildingType == WindowGame.Buildings.BARRACKS2 || buildingType == WindowGame.Buildings.BARRACKS3) {
            numSlots = 6;   //one of the slots is taken by the placeholder random card
            scale = 30f*Global.INTERFACE_SCALE_RATIO;
        }
        
        // The division is done in integers before the float conversion, so 7 slots give 51 degrees
        // and 6 slots give 60.
        float wheelDeltaAngle = 360 / numSlots;

        switch (wheelPos) {
            case 0:	//always on the same position bottom center
                scale = 30f*Global.INTERFACE_SCALE_RATIO;
                pos.x = 260f*Global.INTERFACE_SCALE_RATIO;
                pos.y = 220f*Global.INTERFACE_SCALE_RATIO;
                break;
            case 1: //always on the same position top center
                pos.x = 260f*Global.INTERFACE_SCALE_RATIO;
                pos.y = 300f*Global.INTERFACE_SCALE_RATIO;
                break;
            default:    //a ring around the center
                // Slot k sits at angle 90 - delta*(k-1) degrees on an 80-unit ring around (260,
                // 220). With 7 slots, slot 2 is at 39 degrees, about +62 in x and +50 in y before
                // scaling. Slot 1 would land at 90 degrees, the same point the case above
                // hard-codes.
                pos.x = (260f*Global.INTERFACE_SCALE_RATIO) + (80f*Global.INTERFACE_SCALE_RATIO) * Mathf.Cos((90f - (wheelDeltaAngle * (wheelPos-1))) * 3.14159f / 180);
                pos.y = (220f*Global.INTERFACE_SCALE_RATIO) + (80f*Global.INTERFACE_SCALE_RATIO) * Mathf.Sin((90f - (wheelDeltaAngle * (wheelPos-1))) * 3.14159f / 180);
                break;
        }
    } //end constructor

    /// <summary>
    /// Returns this button's card when a single or double tap lands inside its square, or EMPTY as
    /// the no-hit result. Input already flagged in Global.input_processed is ignored. The hit area
    /// is pos ± scale, including the low edges and excluding the high ones. A hit also restarts the
    /// pop animation.
    /// </summary>
    public WindowGame.Cards processInput() {
        
        if (!Global.input_processed) {
            if (Global.singleTap || Global.doubleTap) {
                if (Global.cursorX >= pos.x - scale && Global.cursorX < pos.x + scale && Global.cursorY >= pos.y - scale && Global.cursorY < pos.y + scale && type != WindowGame.Cards.EMPTY) {
                    currentAnimTime = animTime;
                    return this.type;
                }
            }
        }

        return WindowGame.Cards.EMPTY;
    } //end processInput()

	/// <summary>
	/// Draws the background at the given scale, then the card icon at 1.5 times that scale on top.
	/// Each layer is wrapped in push/pop so its translate and scale do not leak into the caller's
	/// transform.
	/// </summary>
	private void renderBubble(float _scale) {
		if (background != null) {
			OpenGLUtils.push();
			OpenGLUtils.translate (pos.x, pos.y, 0);
			OpenGLUtils.scale (_scale, _scale, 1);
			Global.graphics.renderObject(background);
			OpenGLUtils.pop();
		}

		if (cardName != null) {
			OpenGLUtils.push();
			OpenGLUtils.translate (pos.x, pos.y, 0);
			OpenGLUtils.scale (_scale*1.5f, _scale*1.5f, 1);
			Global.graphics.renderObject(cardName);
			OpenGLUtils.pop();
		}
	} //end renderBubble()

	/// <summary>
	/// Draws the bubble normally. While the tap animation runs, it also draws a fading copy that
	/// grows as the timer runs down.
	/// </summary>
	public void render() {
		renderBubble(scale);
		
		if (currentAnimTime > 0) {
			// At the start of the animation cardScale is 1.0 and alpha 0.9. With 0.25 s left they
			// are 1.25 and 0.45, and they reach 1.5 and 0 as the timer hits zero.
			float cardScale = 1.5f - (0.5f*(currentAnimTime / animTime));
			float alpha = 0.9f*(currentAnimTime / animTime);
			OpenGLUtils.blendModeModulate(1.0f, 1.0f, 1.0f, alpha);
			renderBubble(scale*cardScale);

            // Restores normal blending so later draws are not faded.
            OpenGLUtils.blendModeReplace();
			// The timer can drop below zero on the last frame, which simply ends the animation.
			currentAnimTime -= Time.deltaTime;
		}
    } //end render()

    /// <summary>
    /// Draws a resource icon with the cost at the bubble's top edge, and an hourglass with the time
    /// at its bottom edge. textOffset shifts only the numbers sideways. Nothing is drawn for the
    /// random slot or for EMPTY, since their cardName is null.
    /// </summary>
    public void renderDetails(float textOffset, int cost, int time, string resource) {
        if (cardName != null) 
        {
            //Render cost
            TextController.instance.enableCustomColor(0, 0, 0, 1);
            TextController.instance.enableCustomScale(0.75f);

            OpenGLUtils.push();
            OpenGLUtils.translate(pos.x - 10f*Global.INTERFACE_SCALE_RATIO, pos.y + scale - 0f*Global.INTERFACE_SCALE_RATIO, 0);
            OpenGLUtils.scale(10f*Global.INTERFACE_SCALE_RATIO, 10f*Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject(resource);
            OpenGLUtils.pop();

            TextController.instance.print(textOffset + pos.x + 0f*Global.INTERFACE_SCALE_RATIO, pos.y + scale + 10f*Global.INTERFACE_SCALE_RATIO, cost.ToString());

            //Render time
            OpenGLUtils.push();
            OpenGLUtils.translate(pos.x - 10f*Global.INTERFACE_SCALE_RATIO, pos.y - scale + 0f*Global.INTERFACE_SCALE_RATIO, 0);
            OpenGLUtils.scale(10f*Global.INTERFACE_SCALE_RATIO, 10f*Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("hourglass");
            OpenGLUtils.pop();

            TextController.instance.print(textOffset + pos.x + 0f*Global.INTERFACE_SCALE_RATIO, pos.y - scale + 10f*Global.INTERFACE_SCALE_RATIO, time.ToString());

            // Clears the black colour and 0.75 text scale set above so later text is unaffected.
            TextController.instance.resetProperties();
        }
    } //end renderDetails()

} //end class
