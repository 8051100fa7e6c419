using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// General text container.
/// </summary>
public class GeneralTextContainer{

	// private values
	private List<TextContainer> textContainers;

	/// <summary>
	/// Initializes a new instance of the <see cref="GeneralTextContainer"/> class.
	/// </summary>
	public GeneralTextContainer(){
		textContainers = new List<TextContainer> ();
	}

	/// <summary>
	/// Adds the text to the general textcontainer.
	/// </summary>
	/// <param name="_text">_text.</param>
	public void addText(TextContainer _text){
		textContainers.Add (_text);
	}

	/// <summary>
	/// Gets the text by its name.
	/// </summary>
	/// <returns>The text.</returns>
	/// <param name="name">Name.</param>
	public TextContainer getText(string name){
		// Lookup is a linear scan and the first match wins, so if two containers share an ID the
		// later one can never be returned.
		for (int i = 0; i < textContainers.Count; i++) {
			TextContainer text = textContainers[i];
			// The comparison ignores case, so "Intro" and "intro" name the same container.
			if(string.Compare(text.getID(),name,true) == 0){
				return text;
			}
		}
		// A missing name never returns null; callers get an empty placeholder with ID "N/A", whose
		// width is 0.
		return new TextContainer ("N/A",new List<string>());
	}
}

/// <summary>
/// Holds a named text and its lines.
/// </summary>
public class TextContainer{

	// ID is the name of the textcontainer. The description is the actual text that is shown.
	private string ID;
	private List<string> description;

	public TextContainer(string _ID,List<string> _description){
		this.ID = _ID;
		this.description = _description;
	}

	/// <summary>
	/// Gets the ID.
	/// </summary>
	/// <returns>The ID.</returns>
	public string getID(){
		return ID;
	}

	/// <summary>
	/// Gets the name of the container.
	/// </summary>
	/// <returns>The container name.</returns>
	public string getContainerName(){
		return ID;
	}

	public List<string> getDescription(){
		return description;
	}

	/// <summary>
	/// Gets the maximum width... Just the size of the longest string in the description. 
	/// The height is calculated elsewhere. This is purely for displaying a popup parchment behind a text.
	/// </summary>
	/// <returns>The maximum width.</returns>
	public float getMaximumWidth(){
		float _return = 0;
		int maxsize = 0;
		for (int i = 0; i < description.Count; i++) {
			if (description[i].Length > maxsize) {
				maxsize = description[i].Length;
			}
		}
		// Each character counts as half the font size, so 20 characters at font size 16 give 20 *
		// 16 * 0.5 = 160. This is only a rough width and ignores the real glyph widths.
		_return = maxsize * TextController.instance.getFontSize () * 0.5f;
		return _return;
	}
}
