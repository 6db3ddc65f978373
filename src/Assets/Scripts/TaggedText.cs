/*
 * Asset holding a tag and a text; StateChangeButton uses the text as a localization key.
 */
using UnityEngine;

public class TaggedText : ScriptableObject {
	public string tag;
	public string text;
}
