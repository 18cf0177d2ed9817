using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Greys out a button by giving its images and text a single disabled color and making it
/// non-interactable, then puts back the colors saved by Init.
/// </summary>
public class EnableDisableButton : MonoBehaviour {

	public Color disabledColor;
	public Image[] images;
	public Text text;
	public Button button;

	Color[] normalColors;
	Color normalTextColor;

	// Use this for initialization
	void Start () {	}
	
	public void Init()
	{
		// Init must run before Enable(true), and whatever colors show at that moment are the ones
		// restored later.
		normalTextColor = text.color;

		normalColors = new Color[images.Length];
		for (int i = 0; i < images.Length; i++) {
			normalColors[i] = images[i].color;
		}
	}

	public void Enable(bool enable)
	{
		if (enable) {
			for (int i = 0; i < images.Length; i++) {
				images[i].color = normalColors[i];
			}
			
			text.color = normalTextColor;
		}
		else {

			for (int i = 0; i < images.Length; i++) {
				images[i].color = disabledColor;
			}
			
			text.color = disabledColor;
		}
		
		// Interactability follows the same flag as the colors.
		button.interactable = enable;
	}
}
