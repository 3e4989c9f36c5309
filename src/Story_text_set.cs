/*
 * Shows a story: sets the background sprite for the chapter, makes the background visible and
 * loads the text asset at filepath from Resources. chapter must be a valid index into the sprite
 * array.
 */
using UnityEngine;
using UnityEngine.UI;

public class Story_text_set : MonoBehaviour
{
	public GameObject Story_background;
	public Image Story_background_image;
	public Sprite[] Story_background_splites;

	public Text Story_text;

	public void OnSelect(string filepath, int p, int chapter)
	{
		Story_background_image.sprite = Story_background_splites[chapter];
		Story_background.SetActive(true);
		TextAsset file = Resources.Load(filepath) as TextAsset;
		Story_text.text = file.text;
	}
}
