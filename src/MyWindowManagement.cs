/*
 * Keeps only one window or panel open at a time. Start caches the window scripts, found by fixed
 * object names, and the animators and masks from MyGameObjectManagement into static fields.
 * CloseAllOpenWindows is static but only works after some instance's Start has filled those
 * fields. Given the window about to open, it closes every other open one. Left-side windows are
 * closed through their own close methods or the menu animator. Right-side panels are closed by
 * setting their animator bools while the shared DST mask is active.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class MyWindowManagement : MonoBehaviour {
	
	/// <summary>
	/// Static fields are shared across instances, so another instance's Start would overwrite them.
	/// </summary>
	private static OpenPurchase purchase;
	private static ShowScreenshots screenshot;
	private static OpenSettings settings;
	private static OpenJournal journal;
	private static Animator menu;
	private static GameObject  menuMask;
   	private static Animator liveData;
	private static GameObject DSTMask;
   	private static Animator share;
   	private static Animator toolbox;
   	private static Animator range;
	private static OpenSlide slide;
	private static OpenSurvey survey;

	// Enum
	public enum myWindow { menu = 0, settings = 1, journal = 2, purchase = 3, album = 4, liveData = 5, range = 6, share = 7, toolbox = 8, slide = 9, survey = 10, noWindow = 11 };
	/// <summary>
	/// In this class, only the menu, liveData, range, share and toolbox flags are written.
	/// </summary>
	public static bool menuOpen = false;
	public static bool settingsOpen = false;
	public static bool journalOpen = false;
	public static bool purchaseOpen = false;
	public static bool albumOpen = false;
	public static bool liveDataOpen = false;
	public static bool shareOpen = false;
	public static bool toolboxOpen = false;
	public static bool rangeOpen = false;
	public static bool slideOpen = false;
	public static bool surveyOpen = false;

	void Start () {
		purchase = GameObject.Find("PurchasePlaceholder").GetComponent<OpenPurchase>();
		screenshot = GameObject.Find("ScreenshotPlaceholder").GetComponent<ShowScreenshots>();
		settings = GameObject.Find("Settings").GetComponent<OpenSettings>();
		journal = GameObject.Find("JournalPlaceholder").GetComponent<OpenJournal>();
		slide = GameObject.Find("SlidePlaceHolder").GetComponent<OpenSlide>();
		survey = GameObject.Find("SurveyPlaceHolder").GetComponent<OpenSurvey>();

		// These getters read what SetupGameObjectManagement registered in Awake. Unity runs the
		// scene's Awake calls before any Start, so the values are set by the time this runs.
		menu = MyGameObjectManagement.GetMenuAnimator();
		menuMask = MyGameObjectManagement.GetMenuPanelMask();
		liveData = MyGameObjectManagement.GetDataAnimator();
		DSTMask = MyGameObjectManagement.GetDSTPanelMask();
		share = MyGameObjectManagement.GetShareAnimator();
		toolbox = MyGameObjectManagement.GetToolboxAnimator();
		range = MyGameObjectManagement.GetRangeAnimator();
	}

	public static void CloseAllOpenWindows( myWindow win ) {

		// close all the open tops from the left of the screen
		if ( win != myWindow.menu ) {
			// An active menu mask is taken to mean the menu is showing. Only the animator bool
			// changes here, and the mask itself stays on.
			if ( menuMask.activeSelf ) {
				menu.SetBool("isHiddenMenu", true);
				menuOpen = false;
			}
		}
		
		if ( win != myWindow.settings ) {
			if ( settings.AreSettingsOpen() ) {
				settings.OnCloseSettings();
			}
		}
		if ( win != myWindow.journal ) {
			if ( journal.IsJournalOpen() ) {
				journal.OnButtonClose();
			}
		}
		if ( win != myWindow.survey ) {
			if ( survey.IsSurveyOpen() ) {
				survey.OnButtonClose();
			}
		}
		if ( win != myWindow.purchase ) {
			if ( purchase.IsPurchaseOpen() ) {
				purchase.OnClosePurchase();
			}
		}
		if ( win != myWindow.slide ) {
			if ( slide.IsSlideOpen() ) {
				slide.OnCloseSlide();
			}
		}
		if ( win != myWindow.album ) {
			if ( screenshot.IsAlbumOpen() ) {
				screenshot.OnCloseButtonPress();
			}
		}

		// close all the open tops series from the right of the screen (and the background)
		if ( win != myWindow.liveData ) {
			// All four right-side panels test the same DSTMask. While it is active, each panel
			// other than the kept one is told to hide, even if it was already hidden.
			if ( DSTMask.activeSelf ) {
				liveData.SetBool("isHiddenData", true);
				liveDataOpen = false;
			}
		}
		if ( win != myWindow.range ) {
			if ( DSTMask.activeSelf ) {
				range.SetBool("isHiddenRange", true);
				rangeOpen = false;
			}
		}
		if ( win != myWindow.share ) {
			if ( DSTMask.activeSelf ) {
				share.SetBool("isHiddenShare", true);
				shareOpen = false;
			}
		}
		if ( win != myWindow.toolbox ) {
			if ( DSTMask.activeSelf ) {
				// The toolbox is looked up by name on every call. Its open tools are closed before
				// the panel's own animator hides it.
				GameObject toolBoxHolder = GameObject.Find( "ToolBoxPlaceHolder" );
				ToolBox toolBox = toolBoxHolder.GetComponent<ToolBox>();
				toolBox.CloseAnyOpenTools();
				toolbox.SetBool("isHidden", true);
				toolboxOpen = false;
			}
		}

		// The mask stays on when the kept window is a right-side panel, which needs it, or the
		// menu. Example: opening settings turns the mask off, while opening share keeps it on.
		if ( win != myWindow.liveData && win != myWindow.range && win != myWindow.share && win != myWindow.toolbox && win != myWindow.menu ){
			DSTMask.SetActive( false );
		}
	}


}
