/*
 * Timed speech bubble for a character: the constructor maps an emotion value to up to three
 * localized text lines, a display time and an optional emoji icon. update first waits out a start
 * delay, then counts the display time down while advancing the icon and dropping it when its own
 * timer ends, and returns true once the bubble is done. render draws nothing during the delay,
 * sizes the bubble by the number of lines set, and draws the icon last.
 */
using UnityEngine;

public class SpeechBubble{
	/// <summary>
	/// Values with no case in initMessage (confident, scared, angry, portals, stunned, panic) show
	/// a one-line "..." bubble.
	/// </summary>
	public enum EmotionType{
		
		//tutorial
		E_TUT_ARCHER_HINT0 = 0,
		E_TUT_ARCHER_HINT1,
		E_TUT_ARCHER_HINT2,
		E_TUT_ARCHER_HINT3,
		E_TUT_ARCHER_HINT4,
		E_TUT_ARCHER_HINT5,
		E_TUT_ARCHER_HINT6,
		E_TUT_ARCHER_HINT7,
		E_TUT_ARCHER_HINT8,
		
		//ability
		E_ABILITY_HINT,
		
		//confidence
		E_CONFIDENT01,
		E_CONFIDENT02,
		E_CONFIDENT03,
		
		//scare
		E_SCARED01,
		
		//impressed
		E_IMPRESSED01,
		E_IMPRESSED02,
		E_IMPRESSED03,
		E_IMPRESSED04,
		E_IMPRESSED05,
		
		//player mistake
		E_PLAYER_MISTAKE01,
		E_PLAYER_MISTAKE02,
		E_PLAYER_MISTAKE03,

		//angry
		E_ANGRY01,
		E_ANGRY02,
		E_ANGRY03,
		
		//portals
		E_PORTALS01,
		E_PORTALS02,
		E_PORTALS03,

		E_STUNNED,
		E_DIZZY01,
		E_PANIC01,
		E_PANIC02,
		E_PANIC03,
	};
	
	EmotionType emotion;
	/// <summary>
	/// Optional; null for many emotions, and also once its own timer ends, which can be before the
	/// bubble's.
	/// </summary>
	Emoji icon;
	/// <summary>
	/// Which of these are null picks the layout in render: message2 null gives one line, message3
	/// null gives two, and otherwise three.
	/// </summary>
	string message1, message2, message3;
	/// <summary>
	/// Seconds before the bubble appears; update counts it down to exactly zero.
	/// </summary>
	float delay;
	float remainingTime;
	float maxTime;
	
	public SpeechBubble(EmotionType e, float _delay)
	{
		emotion = e;
		delay = _delay;
		initMessage();
	}
	
	//init emoji message
	private void initMessage()
	{
		// Defaults before the switch are no icon, no second line and five seconds; message3 is set
		// only by the cases that use it.
		icon = null;
		message2 = null;
		maxTime = 5f;
		switch(emotion)
		{
			//tutorial-----
			case EmotionType.E_TUT_ARCHER_HINT0:
				// Each line comes from Global.miscText by its own key; for example
				// E_TUT_ARCHER_HINT1 sets three lines, so it gets the largest bubble along with a
				// drifting icon.
				message1 = Global.miscText["text_bubble1line1"];
				message2 = Global.miscText["text_bubble1line2"];
				maxTime = 5f;
				break;
			case EmotionType.E_TUT_ARCHER_HINT1:
				message1 = Global.miscText["text_bubble2line1"];
				message2 = Global.miscText["text_bubble2line2"];
				message3 = Global.miscText["text_bubble2line3"];
				maxTime = 5f;
				icon = new EmojiTsukkomi();
				break;
			case EmotionType.E_TUT_ARCHER_HINT2:
				message1 = Global.miscText["text_bubble3line1"];
				message2 = Global.miscText["text_bubble3line2"];
				message3 = Global.miscText["text_bubble3line3"];
				maxTime = 5f;
				break;
			case EmotionType.E_TUT_ARCHER_HINT3:
				message1 = Global.miscText["text_bubble4line1"];
				message2 = Global.miscText["text_bubble4line2"];
				message3 = Global.miscText["text_bubble4line3"];
				maxTime = 5f;
				icon = new EmojiAnnoyed();
				break;
			case EmotionType.E_TUT_ARCHER_HINT4:
				message1 = Global.miscText["text_bubble5line1"];
				message2 = Global.miscText["text_bubble5line2"];
				message3 = Global.miscText["text_bubble5line3"];
				maxTime = 5f;
				icon = new EmojiAnnoyed();
				break;
			case EmotionType.E_TUT_ARCHER_HINT5:
				message1 = Global.miscText["text_bubble6line1"];
				message2 = Global.miscText["text_bubble6line2"];
				maxTime = 5f;
				icon = new EmojiTsukkomi();
				break;
			case EmotionType.E_TUT_ARCHER_HINT6:
				message1 = Global.miscText["text_bubble7line1"];
				message2 = Global.miscText["text_bubble7line2"];
				maxTime = 5f;
				icon = new EmojiAnnoyed();
				break;
			case EmotionType.E_TUT_ARCHER_HINT7:
				message1 = Global.miscText["text_bubble8line1"];
				message2 = Global.miscText["text_bubble8line2"];
				maxTime = 5f;
				icon = new EmojiTsukkomi();
				break;
			case EmotionType.E_TUT_ARCHER_HINT8:
				message1 = Global.miscText["text_bubble9line1"];
				message2 = Global.miscText["text_bubble9line2"];
				maxTime = 5f;
				break;
			
			
			//ability-----
			case EmotionType.E_ABILITY_HINT:
				message1 = Global.miscText["text_bubble10line1"];
				message2 = Global.miscText["text_bubble10line2"];
				message3 = Global.miscText["text_bubble10line3"];
				maxTime = 5f;
				break;
			
			
			//player interaction-----
			case EmotionType.E_PLAYER_MISTAKE01:
				message1 = Global.miscText["text_bubble11line1"];
				message2 = Global.miscText["text_bubble11line2"];
				maxTime = 5f;
				icon = new EmojiAnnoyed();
				break;
			case EmotionType.E_PLAYER_MISTAKE02:
				message1 = Global.miscText["text_bubble12line1"];
				message2 = Global.miscText["text_bubble12line2"];
				message3 = Global.miscText["text_bubble12line3"];
				maxTime = 5f;
				icon = new EmojiTsukkomi();
				break;
			case EmotionType.E_PLAYER_MISTAKE03:
				message1 = Global.miscText["text_bubble13line1"];
				message2 = Global.miscText["text_bubble13line2"];
				maxTime = 5f;
				icon = new EmojiAnnoyed();
				break;
			
			case EmotionType.E_IMPRESSED01:
				message1 = Global.miscText["text_bubble14line1"];
				message2 = Global.miscText["text_bubble14line2"];
				maxTime = 5f;
				break;
			case EmotionType.E_IMPRESSED02:
				message1 = Global.miscText["text_bubble15line1"];
				message2 = Global.miscText["text_bubble15line2"];
				maxTime = 5f;
				break;
			case EmotionType.E_IMPRESSED03:
				message1 = Global.miscText["text_bubble16line1"];
				maxTime = 5f;
				break;
			case EmotionType.E_IMPRESSED04:
				message1 = Global.miscText["text_bubble17line1"];
				message2 = Global.miscText["text_bubble17line2"];
				maxTime = 5f;
				break;
			case EmotionType.E_IMPRESSED05:
				message1 = Global.miscText["text_bubble18line1"];
				message2 = Global.miscText["text_bubble18line2"];
				message3 = Global.miscText["text_bubble18line3"];
				maxTime = 5f;
				break;
			case EmotionType.E_DIZZY01:
				message1 = Global.miscText["text_bubble19line1"];
				maxTime = 5f;
				break;
			// Unlisted emotions keep the default five seconds and no icon.
			default:
				message1 = "...";
				break;
		}
		remainingTime = maxTime;
	}
	
	public bool update()
	{
		//wait before start render
		if (delay > 0)
		{
			delay -= Time.deltaTime;
			// Clamped because render hides the bubble whenever delay is not exactly zero; 0.1 left
			// minus a 0.16 s frame would otherwise give -0.06 and hide it for good.
			if (delay < 0) delay = 0;
			// The frame that ends the delay still returns false and does not yet start the display
			// countdown.
			return false;
		}
		
		if (remainingTime > 0)
		{
			remainingTime -= Time.deltaTime;
			//update emoji icon
			if (icon != null)
			{
				// The icon advances only while the bubble shows; an annoyed (2 s) or drifting (3
				// s) icon is dropped before a 5 s bubble ends.
				if (icon.update()) icon = null;
			}
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// pos is the character anchor and orientation mirrors the layout: the bubble sits 40 scaled
	/// units toward orientation and 50 up, and the sprite's x scale is multiplied by orientation to
	/// flip it.
	/// </summary>
	public void render(Vector2 pos, int orientation)
	{
		if (delay != 0) return;
		
		Vector2 tempPos;
		
		//1 line message
		if (message2 == null)
		{
			// One line: bubble scale 30, text 5 scaled units above the bubble centre.
			tempPos = new Vector2(pos.x + 40f * Global.INTERFACE_SCALE_RATIO * orientation, pos.y + 50 * Global.INTERFACE_SCALE_RATIO);
			OpenGLUtils.push();
			OpenGLUtils.translate(tempPos.x, tempPos.y, 0);
			OpenGLUtils.scale(30 * Global.INTERFACE_SCALE_RATIO * orientation, 30 * Global.INTERFACE_SCALE_RATIO, 1);
			Global.graphics.renderObject("speech_bubble");
			OpenGLUtils.pop();
			// Alignment and scale are set for each bubble and reset after printing, so they do not
			// carry over to later prints.
			TextController.instance.centerAlignment();
			TextController.instance.enableCustomScale(0.5f);
			TextController.instance.print(tempPos.x, tempPos.y + 5 * Global.INTERFACE_SCALE_RATIO, message1);
			TextController.instance.resetProperties();
		}
		//2 line message
		else if (message3 == null)
		{
			// Two lines: scale 40, with lines at +15 and +5.
			tempPos = new Vector2(pos.x + 40f * Global.INTERFACE_SCALE_RATIO * orientation, pos.y + 50 * Global.INTERFACE_SCALE_RATIO);
			OpenGLUtils.push();
			OpenGLUtils.translate(tempPos.x, tempPos.y, 0);
			OpenGLUtils.scale(40 * Global.INTERFACE_SCALE_RATIO * orientation, 40 * Global.INTERFACE_SCALE_RATIO, 1);
			Global.graphics.renderObject("speech_bubble");
			OpenGLUtils.pop();
			TextController.instance.centerAlignment();
			TextController.instance.enableCustomScale(0.5f);
			TextController.instance.print(tempPos.x, tempPos.y + 15 * Global.INTERFACE_SCALE_RATIO, message1);
			TextController.instance.print(tempPos.x, tempPos.y + 5 * Global.INTERFACE_SCALE_RATIO, message2);
			TextController.instance.resetProperties();
		}
		//3 line message
		else
		{
			// Three lines: scale 50, with lines at +20, +10 and 0, 10 scaled units apart.
			tempPos = new Vector2(pos.x + 40f * Global.INTERFACE_SCALE_RATIO * orientation, pos.y + 50 * Global.INTERFACE_SCALE_RATIO);
			OpenGLUtils.push();
			OpenGLUtils.translate(tempPos.x, tempPos.y, 0);
			OpenGLUtils.scale(50 * Global.INTERFACE_SCALE_RATIO * orientation, 50 * Global.INTERFACE_SCALE_RATIO, 1);
			Global.graphics.renderObject("speech_bubble");
			OpenGLUtils.pop();
			TextController.instance.centerAlignment();
			TextController.instance.enableCustomScale(0.5f);
			TextController.instance.print(tempPos.x, tempPos.y + 20 * Global.INTERFACE_SCALE_RATIO, message1);
			TextController.instance.print(tempPos.x, tempPos.y + 10 * Global.INTERFACE_SCALE_RATIO, message2);
			TextController.instance.print(tempPos.x, tempPos.y + 0 * Global.INTERFACE_SCALE_RATIO, message3);
			TextController.instance.resetProperties();
		}
		
		//after message is rendered, render emoji emotion
		if (icon != null) icon.render(pos, orientation);
	}
}
