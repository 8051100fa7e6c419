/*
 * Loads animation and sprite metadata from text resources under data/animation_data and scales it
 * for the current texture quality. Each AnimationData holds one file's unit scale and two
 * dictionaries of per-animation records keyed by name, one normal and one mirrored. AnimData is
 * that record: duration, notifier time, offset, centre and sprite names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class AnimationData
{
	//name of animation file
	public string animationFile;
	
	//name,time
	public Dictionary<string,AnimData> normal_animations;
	/// <summary>
	/// Holds the same keys as normal_animations. An animation without a MIRRORED section is stored
	/// as the same AnimData object in both dictionaries.
	/// </summary>
	public Dictionary<string,AnimData> mirrored_animations;
	
	//scaling value
	public float unitHeight;

	public AnimationData(string _animationFile,float animSize)
	{
		animationFile = _animationFile;

		normal_animations = new Dictionary<string, AnimData>();
		mirrored_animations = new Dictionary<string, AnimData>();

		try
		{
			// Only IOException is caught. A missing resource, a malformed number or a repeated
			// animation name (Dictionary.Add throws on duplicate keys) escapes this constructor.
			TextAsset txtAsset = (TextAsset)Resources.Load("data/animation_data/" + animationFile, typeof(TextAsset));
			StringReader reader = new StringReader(txtAsset.text);
			
			//process the text line by line
			string line,name;
			int anim_length,notifier;
			float animation_time,animation_notifier;
			bool bDone = false;
			
			//first line is the unit height
			line = reader.ReadLine();
			
			// Medium quality halves the file's height and low quality quarters it before it
			// becomes a scale factor. Example: height 200 with animSize 100 gives 0.5 at high
			// quality and 1.0 at medium.
			unitHeight = float.Parse(line);
			
			//if medium then scale down the animation data
			if (Global.GRAPHICS_QUALITY == GameController.TextureDetail.MEDIUM_QUALITY)
			{
				unitHeight *= 0.5f;
			}			
			else if (Global.GRAPHICS_QUALITY == GameController.TextureDetail.LOW_QUALITY)
			{
				unitHeight *= 0.25f;
			}
			
			unitHeight = animSize/unitHeight;

			while (!bDone)
			{
				//optionally read in the name,anim_length and notifier time
				string length_line = reader.ReadLine();
				if (length_line == null)
				{
					break;
				}
				string[] tokens = length_line.Split(' ');
				
				name = tokens[0];
				
				anim_length = -1;
				if (tokens.Length >= 2)
				{
					anim_length = int.Parse(tokens[1]);
				}
				
				notifier = -1;
				if (tokens.Length >= 3)
				{
					notifier = int.Parse(tokens[2]);
				}
				
				//read in the animation offset
				string offset_line = reader.ReadLine();
				tokens = offset_line.Split(' ');
				Vector2 animOffset = new Vector2(float.Parse(tokens[0]),float.Parse(tokens[1]));
				//if medium then scale down the animation data
				if (Global.GRAPHICS_QUALITY == GameController.TextureDetail.MEDIUM_QUALITY)
				{
					animOffset *= 0.5f;
				}			
				else if (Global.GRAPHICS_QUALITY == GameController.TextureDetail.LOW_QUALITY)
				{
					animOffset *= 0.25f;
				}
				
				string center_line = reader.ReadLine();
				tokens = center_line.Split(' ');
				Vector2 animCenter = new Vector2(float.Parse(tokens[0]),float.Parse(tokens[1]));
				//if medium then scale down the animation data
				if (Global.GRAPHICS_QUALITY == GameController.TextureDetail.MEDIUM_QUALITY)
				{
					animCenter *= 0.5f;
				}			
				else if (Global.GRAPHICS_QUALITY == GameController.TextureDetail.LOW_QUALITY)
				{
					animCenter *= 0.25f;
				}
			
				
				//read in frames
				List<string> sprites = new List<string>();
				line = reader.ReadLine();
				// Frames stop at end of input, a blank line, EOA or MIRRORED, and the stopping
				// line decides what follows.
				while ((line != null) && (line != string.Empty) && (line != "EOA") && (line != "MIRRORED"))
				{
					sprites.Add(line);
					line = reader.ReadLine();
				}
				
				// With a length, the time is the frame count divided by it: 12 frames with length
				// 24 give 0.5. The notifier is that fraction of the time: frame 6 of 12 gives
				// 0.25.
				animation_time = 0.5f;//arbitrary default
				if (anim_length != -1)
				{
					//average time for the animation
					animation_time = (float)sprites.Count/(float)anim_length;
				}
				
				animation_notifier = 0.0f;
				if (notifier != -1)
				{
					//time at which the notifier should be called
					animation_notifier = ((float)notifier/(float)sprites.Count) * animation_time;
				}

				AnimData anim = new AnimData(animation_time,animation_notifier,animOffset,animCenter,sprites);
				normal_animations.Add(name,anim);
				
				//if there's a mirrored animation, else just duplicate animation
				if ((line != null) && (line == "MIRRORED"))
				{
					// The mirrored frames reuse the normal animation's timing, offset and centre.
					List<string> mirror_sprites = new List<string>();
					line = reader.ReadLine();
					while ((line != "EOA") && (line != null) && (line != string.Empty))
					{
						mirror_sprites.Add(line);
						line = reader.ReadLine();
					}
					AnimData mirror_anim = new AnimData(animation_time,animation_notifier,animOffset,animCenter,mirror_sprites);
					mirrored_animations.Add(name,mirror_anim);
				} else 
				{
					mirrored_animations.Add(name,anim);
				}
				
				//done if no more animations
				if ((line == null) || (line == string.Empty))
				{
					// A blank line or end of input after a block ends parsing; EOA moves on to the
					// next header.
					bDone = true;
				}
			}
		}
		catch (IOException e)
		{
			Utilities.LogError("ANIMATION FILE READ ERROR!" + e.Message);
		}
	}
	
	/// <summary>
	/// Reads a sprite sheet description: the first line holds two sizes, scaled by quality. Each
	/// later line, up to the first blank line or end of input, must split into exactly five
	/// space-separated tokens; otherwise an error is logged and reading stops.
	/// </summary>
	public static Dictionary<string,SpriteData> getSpriteData(string spriteFile)
	{
		Dictionary<string,SpriteData> x = new Dictionary<string, SpriteData>();
		
		try
		{
			Utilities.Log("READING SPRITE SHEET " + spriteFile);
			
			TextAsset txtAsset = (TextAsset)Resources.Load("data/animation_data/" + spriteFile, typeof(TextAsset));
			StringReader reader = new StringReader(txtAsset.text);
			
			//process the text line by line
			string line;
			bool bDone = false;
			
			//first line is the size of each sprite
			line = reader.ReadLine();
			string[] tokens = line.Split(' ');
			Vector2 spriteSize = new Vector2(float.Parse(tokens[0]),float.Parse(tokens[1]));
			//if medium then scale down the animation data
			if (Global.GRAPHICS_QUALITY == GameController.TextureDetail.MEDIUM_QUALITY)
			{
				spriteSize *= 0.5f;
			}			
			else if (Global.GRAPHICS_QUALITY == GameController.TextureDetail.LOW_QUALITY)
			{
				spriteSize *= 0.25f;
			}
			
			while (!bDone)
			{
				line = reader.ReadLine();
				

				if (line != null && line != string.Empty)
				{

					tokens = line.Split(' ');

					if (tokens.Length != 5)
					{
						Utilities.LogError("Incorrect number of tokens found!");
						throw (new IOException());
					}
				}
				else
				{
					bDone = true;
				}
			}
		}
		catch (IOException e)
		{
			Utilities.LogError("SPRITE SHEET READ ERROR!" + e.Message);
		}
		
		
		return x;
	}
	
	public Dictionary<string,AnimData> getAnimData(bool mirrored)
	{
		if (mirrored)
		{
			return mirrored_animations;
		}
		else
		{
			return normal_animations;
		}
	}
}

public class AnimData
{
	public float animation_time;
	public float animation_notifier;
	public List<string> animation_sprites;
	public Vector2 animOffset;
	public Vector2 animCenter;
	
	/// <summary>
	/// animCenter is left at its default zero vector.
	/// </summary>
	public AnimData()
	{
		animation_time = 0.5f;
		animation_notifier = 0.0f;
		animation_sprites = new List<string>();
		animOffset = new Vector2();
	}
	
	public AnimData(float _time,float _notifier,Vector2 _animOffset,Vector2 _animCenter, List<string>_animation_sprites)
	{
		animation_time = _time;
		animation_notifier = _notifier;
		animation_sprites = _animation_sprites;
		animOffset = _animOffset;
		animCenter = _animCenter;
	}
}
