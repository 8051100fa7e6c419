/*
 * Represents one card bubble in a row of up to five queued cards, and can send it flying off while
 * it fades. The constructor fixes the slot position and picks faction-themed sprites, with
 * separate looks for a hidden card and an empty slot. After changeVelocity gives it a non-zero
 * velocity, each render call moves, spins and fades it using the frame time. getAlpha exposes the
 * current fade and setAlpha overrides it.
 */
using System;
using UnityEngine;

public class CardQueue {
	/// <summary>
	/// Slot index in the queue. Values 0 to 4 map to x positions 410 to 610 in steps of 50; any
	/// other value leaves x at 0.
	/// </summary>
	private int queuePos;
	private Vector2 pos;
	/// <summary>
	/// scale is the base draw scale; the card icon is drawn at 1.5 times it.
	/// </summary>
	private float rotation, scale;
	private string cardName, background;
	/// <summary>
	/// Movement per second. While its magnitude is zero, render keeps the card still and does not
	/// fade it.
	/// </summary>
	private Vector2 velocity;
	private float alpha, angularVelocity;
	public readonly WindowGame.Cards type;

	public CardQueue(Player.Factions faction, WindowGame.Cards _type, int _queuePos) {
		type = _type;
		queuePos = _queuePos;

		pos = new Vector2();
        pos.y = 225f*Global.INTERFACE_SCALE_RATIO;
		switch (queuePos) {
			case 0: pos.x = 410f*Global.INTERFACE_SCALE_RATIO;
				break;
			case 1: pos.x = 460f*Global.INTERFACE_SCALE_RATIO;
				break;
			case 2: pos.x = 510f*Global.INTERFACE_SCALE_RATIO;
				break;
            case 3: pos.x = 560f*Global.INTERFACE_SCALE_RATIO;
                break;
            case 4: pos.x = 610f*Global.INTERFACE_SCALE_RATIO;
                break;
			default:
				break;
		}
		velocity = new Vector2();
		rotation = 0;
		scale = 22f*Global.INTERFACE_SCALE_RATIO;
		alpha = 1;

        string factionThemePrefix;
        string factionThemeSuffix;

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
        // A hidden card shows the faction's random bubble with no icon.
        if (type == WindowGame.Cards.HIDDEN) {
            background = factionThemePrefix + "bubble_random";
            cardName = null;
        }
        else if (type == WindowGame.Cards.EMPTY) {
            scale = 18f*Global.INTERFACE_SCALE_RATIO;
            background = "bubble_auto_generate";
            cardName = null;
        }
        else {
            // Uses the same naming as CardButton, e.g. W_TOWER for a samurai faction becomes
            // bubble_w_tower_samurai.
            cardName = "bubble_" + type.ToString().ToLower();

            // Cards that aren't the same for both factions.
            if((type == WindowGame.Cards.W_INFANTRY) ||
                (type == WindowGame.Cards.W_ARCHER) ||
                (type == WindowGame.Cards.W_CAVALRY) ||
                (type == WindowGame.Cards.W_TOWER) ||
                (type == WindowGame.Cards.W_TOWER2)) {
                cardName = cardName + factionThemeSuffix;
            }
        }
	} //end constructor

	private void renderBubble() {
	} //end renderBubble()

	public void render() {
		// Motion, spin and fade apply only once a velocity is set; with zero velocity the card is
		// still drawn every frame.
		if (velocity.magnitude > 0) {
			pos.x += velocity.x*Time.deltaTime;
			pos.y += velocity.y*Time.deltaTime;
			rotation += angularVelocity*Time.deltaTime;
			// Fades at 0.4 per second, clamped to 0..1, so a card starting at alpha 1 is fully
			// transparent after 2.5 seconds.
			alpha = Utilities.constrain(alpha - 0.4f*Time.deltaTime, 0.0f, 1.0f);
		}
        // The fade applies to both layers, and blending is set back to replace at the end.
        OpenGLUtils.blendModeModulate(1.0f, 1.0f, 1.0f, alpha);

        OpenGLUtils.push();
        OpenGLUtils.translate(pos.x, pos.y, 0);
        // Rotating after translating spins the card about its own centre, and both layers share
        // that transform.
        OpenGLUtils.rotate(rotation, 0.0f, 0.0f, 1.0f);
        if(background != null) {
            OpenGLUtils.push();
            OpenGLUtils.scale(scale, scale, 1);
            Global.graphics.renderObject(background);
            OpenGLUtils.pop();
        }

        if(cardName != null) {
            OpenGLUtils.push();
            OpenGLUtils.scale(scale*1.5f, scale*1.5f, 1);
            Global.graphics.renderObject(cardName);
            OpenGLUtils.pop();
        }
        OpenGLUtils.pop();

        OpenGLUtils.blendModeReplace();
	} //end render()

	public WindowGame.Cards getCardType() {
		return type;
	} //end getCardType()

	/// <summary>
	/// Starts or changes the card's motion. Passing a zero vector stops movement, spin and fading
	/// on later frames.
	/// </summary>
	public void changeVelocity(Vector2 newVelocity, float newAngularVelocity) {
		velocity = newVelocity;
		angularVelocity = newAngularVelocity;
	} //end changeVelocity()

	/// <summary>
	/// Sets the fade directly; render clamps it only while the card is moving.
	/// </summary>
	public void setAlpha(float _alpha) {
		alpha = _alpha;
	} //end setAlpha()

	public float getAlpha() {
		return alpha;
	} //end getAlpha()

} //end class
