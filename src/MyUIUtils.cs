/*
 * Shows and hides uGUI controls found by hierarchy name, with each Show method paired with a Hide
 * method that reverses it. Show enables the component, sets a CanvasRenderer alpha to 1 and
 * recolours any text. Hide disables the component, sets the alpha to 0 and sets the text to
 * Color.clear. The GameObjects stay active throughout, so GameObject.Find can still reach a
 * control after it has been hidden. The name-based button methods return null when the object is
 * missing, but the other name-based methods use Find's result directly and throw on an unknown
 * name. The message box pair works on the box stored in MyGameObjectManagement, and
 * CalculateTextSize scales font sizes to the screen width.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public static class MyUIUtils {
	/// <summary>
	/// Style codes for CalculateTextSize. verySmallText is 4 although it is the smallest size, so
	/// the codes do not follow size order.
	/// </summary>
	public const int smallText = 0;
	public const int mediumText = 1;
	public const int largeText = 2;
	public const int veryLargeText = 3;
	public const int verySmallText = 4;

	/// <summary>
	/// Returns null and changes nothing if no active object has this name or the object has no
	/// Button. Otherwise it applies the overload below and returns the button.
	/// </summary>
	public static UnityEngine.UI.Button ShowButton(string name, UnityEngine.Color color) {
		GameObject buttonObject = GameObject.Find( name );
		if ( buttonObject == null ) { return null; }
		Button button = buttonObject.GetComponent<Button>();
		if ( button == null ) { return null; }
		ShowButton( button, color );
		return button;
	}
		
	public static void ShowButton(Button button, UnityEngine.Color color) {
		button.enabled = true;
		// GetComponentInChildren checks the button object itself before its children, so this
		// fades the first renderer found in that order.
		button.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(1.0f);

		// handle text and background button when in gameobject
		UnityEngine.UI.Text text = button.gameObject.GetComponentInChildren<UnityEngine.UI.Text>();
		// A button without a label is allowed here, but the Image lookups below are not checked
		// for null.
		if ( text != null ) {
			text.color = color;
		}
		// Both calls fetch the same first Image. Enabling it and its raycastTarget makes the
		// button visible and clickable again.
		button.gameObject.GetComponentInChildren<UnityEngine.UI.Image>().enabled = true;
		button.gameObject.GetComponentInChildren<UnityEngine.UI.Image>().raycastTarget = true;
	}
		
	public static UnityEngine.UI.Button HideButton(string name) {
		GameObject buttonObject = GameObject.Find( name );
		if ( buttonObject == null ) { return null; }
		Button button = buttonObject.GetComponent<Button>();
		if ( button == null ) { return null; }
		HideButton( button );
		return button;
	}

	public static void HideButton(Button button) {
		// Mirrors ShowButton step for step. Clearing raycastTarget below lets clicks pass through
		// the invisible button to whatever lies behind it.
		button.enabled = false;
		button.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(0.0f);

		// handle button's text
		UnityEngine.UI.Text text = button.gameObject.GetComponentInChildren<UnityEngine.UI.Text>();
		if ( text != null ) {
			text.color = Color.clear;
		}
		button.gameObject.GetComponentInChildren<UnityEngine.UI.Image>().enabled = false;
		button.gameObject.GetComponentInChildren<UnityEngine.UI.Image>().raycastTarget = false;

	}

	public static UnityEngine.UI.Text ShowText(string name, UnityEngine.Color color) {
		// Find's result is dereferenced directly, so an unknown name throws
		// NullReferenceException. The null check only covers an object that has no Text.
		UnityEngine.UI.Text text = GameObject.Find( name ).GetComponent<UnityEngine.UI.Text>();
		if ( text == null ) { return null; }
		text.enabled = true;
		text.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(1.0f);
		// The search starts on the object itself, so this recolours the same Text returned above.
		text.gameObject.GetComponentInChildren<UnityEngine.UI.Text>().color = color;
		return text;
	}

	public static UnityEngine.UI.Text HideText(string name) {
		UnityEngine.UI.Text text = GameObject.Find( name ).GetComponent<UnityEngine.UI.Text>();
		if ( text == null ) { return null; }
		text.enabled = false;
		text.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(0.0f);
		// The colour is left at Color.clear, so the text stays unreadable until ShowText is called
		// with a real colour.
		text.gameObject.GetComponentInChildren<UnityEngine.UI.Text>().color = Color.clear;
		return text;
	}

	public static UnityEngine.UI.InputField ShowInputField(string name, UnityEngine.Color color) {
		UnityEngine.UI.InputField input = GameObject.Find( name ).GetComponent<UnityEngine.UI.InputField>();
		if ( input == null ) { return null; }
		// Re-enabling the InputField component restores editing as well as display, since
		// HideInputField disabled it.
		input.enabled = true;
		input.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(1.0f);
		// Both the placeholder and the typed text are coloured, not just the first text found.
		foreach (UnityEngine.UI.Text text in input.gameObject.GetComponentsInChildren<UnityEngine.UI.Text>()) {
			text.color = color;
		}
		return input;
	}

	public static UnityEngine.UI.InputField HideInputField(string name) {
		UnityEngine.UI.InputField input = GameObject.Find( name ).GetComponent<UnityEngine.UI.InputField>();
		if ( input == null ) { return null; }
		input.enabled = false;
		input.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(0.0f);
		foreach (UnityEngine.UI.Text text in input.gameObject.GetComponentsInChildren<UnityEngine.UI.Text>()) {
			text.color = Color.clear;
		}
		return input;
	}

	public static UnityEngine.UI.RawImage ShowRawImage(string name) {
		// The RawImage and Image pairs only change renderer alpha. The component stays enabled, so
		// a hidden image can still catch raycasts.
		UnityEngine.UI.RawImage image = GameObject.Find( name ).GetComponent<UnityEngine.UI.RawImage>();
		if ( image == null ) { return null; }
		image.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(1.0f);
		return image;
	}

	public static UnityEngine.UI.RawImage HideRawImage(string name) {
		UnityEngine.UI.RawImage image = GameObject.Find( name ).GetComponent<UnityEngine.UI.RawImage>();
		if ( image == null ) { return null; }
		image.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(0.0f);
		return image;
	}

	public static UnityEngine.UI.Image ShowImage(string name) {
		UnityEngine.UI.Image image = GameObject.Find( name ).GetComponent<UnityEngine.UI.Image>();
		if ( image == null ) { return null; }
		image.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(1.0f);
		return image;
	}

	public static UnityEngine.UI.Image HideImage(string name) {
		// A missing Image is tolerated because the overload below checks for null, but a missing
		// object still throws on Find's result.
		UnityEngine.UI.Image image = GameObject.Find( name ).GetComponent<UnityEngine.UI.Image>();
		HideImage( image );
		return image;
	}
		
	/// <summary>
	/// Does nothing when given null, which lets HideMessageBox pass a lookup result straight in.
	/// </summary>
	public static void HideImage(UnityEngine.UI.Image image) {
		if ( image != null ) {
			image.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(0.0f);
		}
	}

	public static UnityEngine.UI.Toggle ShowToggle(string name, UnityEngine.Color color) {
		UnityEngine.UI.Toggle toggle = GameObject.Find( name ).GetComponent<UnityEngine.UI.Toggle>();
		if ( toggle == null ) { return null; }
		toggle.enabled = true;
		toggle.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(1.0f);
		// Only the first Text found is recoloured, unlike input fields, where every Text is.
		toggle.gameObject.GetComponentInChildren<UnityEngine.UI.Text>().color = color;
		// The checkmark has its own renderer, which the fade above does not reach; it shows as the
		// toggle stands.
		if ( toggle.graphic != null ) {
			// A ticked toggle gets its checkmark at alpha 1 and an unticked one at 0, so showing
			// never draws a tick the state doesn't have.
			toggle.graphic.GetComponent<UnityEngine.CanvasRenderer>().SetAlpha(toggle.isOn ? 1.0f : 0.0f);
		}
		return toggle;
	}

	public static UnityEngine.UI.Toggle HideToggle(string name) {
		UnityEngine.UI.Toggle toggle = GameObject.Find( name ).GetComponent<UnityEngine.UI.Toggle>();
		if ( toggle == null ) { return null; }
		toggle.enabled = false;
		toggle.gameObject.GetComponentInChildren<UnityEngine.CanvasRenderer>().SetAlpha(0.0f);
		toggle.gameObject.GetComponentInChildren<UnityEngine.UI.Text>().color = Color.clear;
		if ( toggle.graphic != null ) {
			// The checkmark is hidden whatever isOn is, because the whole toggle must vanish.
			toggle.graphic.GetComponent<UnityEngine.CanvasRenderer>().SetAlpha(0.0f);
		}
		return toggle;
	}

	public static UnityEngine.UI.Slider ShowSlider(string name) {
		UnityEngine.UI.Slider slider = GameObject.Find( name ).GetComponent<UnityEngine.UI.Slider>();
		if ( slider == null ) { return null; }
		slider.enabled = true;
		// A slider is drawn by several graphics below it, and fading only one renderer would leave
		// the rest visible. Every renderer found is therefore set.
		CanvasRenderer[] renderers = slider.gameObject.GetComponentsInChildren<UnityEngine.CanvasRenderer>();
		foreach (CanvasRenderer r in renderers) {
			r.SetAlpha(1.0f);
		}
		return slider;
	}

	public static UnityEngine.UI.Slider HideSlider(string name) {
		UnityEngine.UI.Slider slider = GameObject.Find( name ).GetComponent<UnityEngine.UI.Slider>();
		if ( slider == null ) { return null; }
		slider.enabled = false;
		CanvasRenderer[] renderers = slider.gameObject.GetComponentsInChildren<UnityEngine.CanvasRenderer>();
		foreach (CanvasRenderer r in renderers) {
			r.SetAlpha(0.0f);
		}
		return slider;
	}

	/// <summary>
	/// Activates the shared box, writes the message into its first Text and loads the icon sprite
	/// from a Resources path. Returns the game time at which the box appeared, for callers that
	/// time it.
	/// </summary>
	public static float ShowMessageBox(string message, string iconFile) {
		UnityEngine.UI.Button messageBox = MyGameObjectManagement.GetMessageBox();
		messageBox.gameObject.SetActive(true);
		UnityEngine.UI.Text text = messageBox.GetComponentInChildren<UnityEngine.UI.Text>();
		text.text = message;
		// ShowImage uses GameObject.Find, which skips inactive objects, so this lookup depends on
		// the box having been activated above.
		UnityEngine.UI.Image icon = MyUIUtils.ShowImage( "MessageBox/Icon" );
        // Resources.Load returns null for an unknown path, which leaves the icon without a sprite.
        icon.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>( iconFile );
		return Time.time;
	}

	public static void HideMessageBox() {
		// The icon is reached through the box, which finds it even when another script's timer has
		// already hidden the box; GameObject.Find would not.
		MyUIUtils.HideImage( MyGameObjectManagement.GetMessageBox().transform.Find( "Icon" ).GetComponent<UnityEngine.UI.Image>() );
		UnityEngine.UI.Button messageBox = MyGameObjectManagement.GetMessageBox();
		messageBox.gameObject.SetActive(false);
	}


	public static UnityEngine.GameObject FindGameObject(string name) {
		return GameObject.Find( name );
	}

	/// <summary>
	/// Turns a style code into a font size proportional to the screen width, and any unknown code
	/// gets 0.040. Example: mediumText on a 1080-pixel-wide screen gives 1080 × 0.035 = 37.8, which
	/// the cast truncates to 37.
	/// </summary>
	public static int CalculateTextSize(int style)
	{
		float ratio;
		switch (style ) {
		case verySmallText:
			ratio = 0.020f;
			break;
		case smallText: 
			ratio = 0.030f;
			break;
		case mediumText: 
			ratio = 0.035f;
			break;
		case largeText: 
			ratio = 0.045f;
			break;
		case veryLargeText: 
			ratio = 0.055f;
			break;
		default:
			ratio = 0.040f;
			break;
		}
		return (int)(Screen.width * ratio );
    }

}
