/*
 * Hands the scene objects assigned in the Inspector to MyGameObjectManagement's static setters, so
 * other scripts can reach them without searching the scene. Registration happens in Awake so that
 * it finishes before Start methods, such as MyWindowManagement's, read the animators and masks
 * back. Fields are passed along as they stand, so an unassigned one is registered as null.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetupGameObjectManagement : MonoBehaviour {

	/// <summary>
	/// These public fields are assigned in the Inspector and read once, in Awake below.
	/// </summary>
	public GameObject pruneGO;
	public Button pruneBtn;
	public GameObject timescaleGO;
	public Button timescaleBtn;
	public GameObject wateringCanGO;
	public Button wateringCanBtn;
	public GameObject wateringCanPouringGO;
	public GameObject wateringCanModelGO;
	public Button closeSettingsBtn;
	public Button closePurchaseBtn;
	public GameObject screenshotGalleryGO;
  	public GameObject settingsPageGO;
	public GameObject slidePageGO;
	public Animator toolboxContentAnim;
	public Animator shareContentAnim;
	public Animator dataContentAnim;
	public Animator rangeContentAnim;
	public Slider barTransparencySlider;
	public InputField shareInputfield;
	public GameObject ARCanvasGO;
	public GameObject DSTPanelMaskGO;
	public Animator menuContentAnim;
	public GameObject menuPanelMaskGO;
	public Button screenshotImageBtn;
	public GameObject journalGO;
	public GameObject surveyGO;
	public GameObject purchaseGO;
	public GameObject greenhouseGO;
	public Button greenhouseBtn;
	public GameObject greenhouseOn;
	public GameObject greenhouseModel;
	public GameObject tarpGO;
	public Button tarpBtn;
	public GameObject tarpOn;
	public GameObject tarpModel;
	public GameObject fertilizerGO;
	public Button fertilizerBtn;
	public GameObject fertilizerSpreading;
	public GameObject fertilizerModel;
	public GameObject lightBulbGO;
	public Button lightBulbBtn;
	public GameObject lightBulbOn;
	public GameObject lightBulbModel;
	public GameObject microscopeGO;
	public Button microscopeBtn;
	public GameObject microscopeOn;
	public GameObject microscopeModel;
	public Button rainfallBtn;
	public Button sunshineBtn;
	public Button aqiBtn;
	public Button humidityBtn;
	public Button temperatureBtn;
	public Text fbCommentsText;
	public Text fbLikesText;
	public Image shareHighlight;
	public Image dataHighlight;
	public Image toolboxHighlight;
	public Button messageBox;
	public Button markerHelp;
  	public Toggle facebookToggle;
  	public Toggle userDefinedToggle;
  	public Toggle deviceDefaultToggle;
  	public InputField emailInputfield;
	
	// Use this for initialization
	void Awake () {
	    MyGameObjectManagement.SetTimescale( timescaleGO );
	    MyGameObjectManagement.SetTimescaleButton( timescaleBtn );
	    MyGameObjectManagement.SetPruneButton( pruneBtn );
	    MyGameObjectManagement.SetCloseSettingsButton( closeSettingsBtn );
		MyGameObjectManagement.SetScreenshotGallery ( screenshotGalleryGO );
	    MyGameObjectManagement.SetSettingsPage ( settingsPageGO );
	    MyGameObjectManagement.SetSlidePage ( slidePageGO );
	    // MyWindowManagement reads this back with GetToolboxAnimator and hides it through the
	    // "isHidden" bool, a different name from the other panels' bools.
	    MyGameObjectManagement.SetToolboxAnimator ( toolboxContentAnim );
	    MyGameObjectManagement.SetShareAnimator ( shareContentAnim );
	    // MyWindowManagement reads this with GetDataAnimator and hides it by setting
	    // "isHiddenData".
	    MyGameObjectManagement.SetDataAnimator ( dataContentAnim );
	    MyGameObjectManagement.SetBarTransparency ( barTransparencySlider );
	    MyGameObjectManagement.SetShareInputfield ( shareInputfield );
	    MyGameObjectManagement.SetARCanvas ( ARCanvasGO );
	    // MyWindowManagement reads this with GetDSTPanelMask and treats its active state as the
	    // sign that the right-side panels are showing, turning it off when another window opens.
	    MyGameObjectManagement.SetDSTPanelMask ( DSTPanelMaskGO);
	    // The menu animator and its mask are read by MyWindowManagement. The mask's active state
	    // decides whether the "isHiddenMenu" bool gets set.
	    MyGameObjectManagement.SetMenuAnimator ( menuContentAnim );
	    MyGameObjectManagement.SetMenuPanelMask ( menuPanelMaskGO );
	    MyGameObjectManagement.SetScreenshotImageButton ( screenshotImageBtn );
	    // Read back with GetRangeAnimator and hidden through "isHiddenRange".
	    MyGameObjectManagement.SetRangeAnimator ( rangeContentAnim );
		MyGameObjectManagement.SetJournalCanvas( journalGO );
		MyGameObjectManagement.SetSurveyCanvas( surveyGO );
	    MyGameObjectManagement.SetPurchasePage( purchaseGO );
	    MyGameObjectManagement.SetClosePurchaseButton ( closePurchaseBtn );
	    MyGameObjectManagement.SetWateringCan ( wateringCanGO );
	    MyGameObjectManagement.SetWateringCanButton ( wateringCanBtn );
	    MyGameObjectManagement.SetWateringCanPouring ( wateringCanPouringGO );
	    MyGameObjectManagement.SetWateringCanModel ( wateringCanModelGO );
		MyGameObjectManagement.SetGreenhouse ( greenhouseGO );
	    MyGameObjectManagement.SetGreenhouseButton ( greenhouseBtn );
	    MyGameObjectManagement.SetGreenhouseOn ( greenhouseOn );
	    MyGameObjectManagement.SetGreenhouseModel ( greenhouseModel );
		MyGameObjectManagement.SetTarp ( tarpGO );
	    MyGameObjectManagement.SetTarpButton ( tarpBtn );
	    MyGameObjectManagement.SetTarpOn ( tarpOn );
	    MyGameObjectManagement.SetTarpModel ( tarpModel );
		MyGameObjectManagement.SetLightBulb ( lightBulbGO );
	    MyGameObjectManagement.SetLightBulbButton ( lightBulbBtn );
	    MyGameObjectManagement.SetLightBulbOn ( lightBulbOn );
	    MyGameObjectManagement.SetLightBulbModel ( lightBulbModel );
		MyGameObjectManagement.SetFertilizer ( fertilizerGO );
	    MyGameObjectManagement.SetFertilizerButton ( fertilizerBtn );
	    // The spreading effect fills the "On" slot that the other tools fill with their own
	    // active-state objects.
	    MyGameObjectManagement.SetFertilizerOn ( fertilizerSpreading );
	    MyGameObjectManagement.SetFertilizerModel ( fertilizerModel );
		MyGameObjectManagement.SetMicroscope ( microscopeGO );
	    MyGameObjectManagement.SetMicroscopeButton ( microscopeBtn );
	    MyGameObjectManagement.SetMicroscopeOn ( microscopeOn );
	    MyGameObjectManagement.SetMicroscopeModel ( microscopeModel );
	    MyGameObjectManagement.SetRainfallButton ( rainfallBtn );
	    MyGameObjectManagement.SetSunshineButton ( sunshineBtn );
	    MyGameObjectManagement.SetAQIButton ( aqiBtn );
	    MyGameObjectManagement.SetHumidityButton ( humidityBtn );
	    MyGameObjectManagement.SetTemperatureButton ( temperatureBtn );
	    MyGameObjectManagement.SetFbCommentsText ( fbCommentsText );
	    MyGameObjectManagement.SetFbLikesText ( fbLikesText );
	    MyGameObjectManagement.SetToolboxHighlightImage ( toolboxHighlight );
	    MyGameObjectManagement.SetDataHighlightImage ( dataHighlight );
	    MyGameObjectManagement.SetShareHighlightImage ( shareHighlight );
	    // MyUIUtils' message box methods fetch the box through
	    // MyGameObjectManagement.GetMessageBox, then activate it, deactivate it and find its
	    // "Icon" child.
	    MyGameObjectManagement.SetMessageBox ( messageBox );
	    MyGameObjectManagement.SetMarkerHelp ( markerHelp );
	    MyGameObjectManagement.SetFacebookToggle( facebookToggle );
	    MyGameObjectManagement.SetUserDefinedToggle( userDefinedToggle );
	    MyGameObjectManagement.SetDeviceDefaultToggle( deviceDefaultToggle );
	    MyGameObjectManagement.SetEmailInputfield( emailInputfield );
	}
}
