/*
 * Keeps a single shared registry of scene references (tool objects and their models, UI buttons,
 * pages, canvases, animators, slider, toggles, input fields, texts and images) so scripts can
 * store a reference once and fetch it later without searching the scene. Each reference lives in
 * its own static field and has a setter that ignores null and a getter that returns whatever is
 * stored. A getter returns null until its setter has been called with a live object, so the script
 * that registers an object must run before any script that reads it. Because the fields are
 * static, the stored references outlive any one component, and a stored object that Unity later
 * destroys compares equal to null when read back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A static class has no instances, so every caller sees the same set of fields, and one script's
/// set call is visible to all others.
/// </summary>
public static class MyGameObjectManagement {

    /// <summary>
    /// The explicit null matches the default value of every other field here, so the timescale
    /// reference starts out unset like the rest.
    /// </summary>
    static GameObject timescale = null;

    /// <summary>
    /// The guard uses Unity's overloaded != on UnityEngine.Object, so a destroyed object is skipped
    /// just like a real null. The field can therefore be replaced but never cleared: the last
    /// non-null call wins and an earlier value stays in place.
    /// </summary>
    public static void SetTimescale(GameObject timescaleGO) {
        if (timescaleGO != null) {
            timescale = timescaleGO;
        }
    }

    /// <summary>
    /// Returns the stored reference unchanged and does no lookup, so the result is null until
    /// SetTimescale has run with a live object. Callers should check before use.
    /// </summary>
    public static GameObject GetTimescale() {
        return timescale;
    }

    /// <summary>
    /// Holds the Button component itself, not its GameObject, so callers reach listeners and the
    /// interactable state directly from the returned value.
    /// </summary>
    static Button timescaleButton;

    public static void SetTimescaleButton(Button timescaleBtn) {
        if (timescaleBtn != null) {
            timescaleButton = timescaleBtn;
        }
    }

    public static Button GetTimescaleButton() {
        return timescaleButton;
    }

    /// <summary>
    /// The prune tool follows the same pattern as timescale: one field for the GameObject and a
    /// separate field for its Button. The two are stored independently, so setting one does not set
    /// the other.
    /// </summary>
    static GameObject prune;
    
    public static void SetPrune(GameObject pruneGO) {
        if (pruneGO != null) {
            prune = pruneGO;
        }
    }
    
    public static GameObject GetPrune() {
        return prune;
    }
    
    static Button pruneButton;
    
    public static void SetPruneButton(Button pruneBtn) {
        if (pruneBtn != null) {
            pruneButton = pruneBtn;
        }
    }
    
    public static Button GetPruneButton() {
        return pruneButton;
    }

    /// <summary>
    /// The watering can is stored as four unrelated references: this object, its button, a pouring
    /// object and a model. Each needs its own set call.
    /// </summary>
    static GameObject wateringCan;
    
    public static void SetWateringCan(GameObject wateringCanGO) {
        if (wateringCanGO != null) {
            wateringCan = wateringCanGO;
        }
    }
    
    public static GameObject GetWateringCan() {
        return wateringCan;
    }
    
    static Button wateringCanButton;
    
    public static void SetWateringCanButton(Button wateringCanBtn) {
        if (wateringCanBtn != null) {
            wateringCanButton = wateringCanBtn;
        }
    }
    
    public static Button GetWateringCanButton() {
        return wateringCanButton;
    }

    /// <summary>
    /// The parameter shares its name with SetWateringCan's, yet this setter writes only the pouring
    /// field.
    /// </summary>
    static GameObject wateringCanPouring;
    
    public static void SetWateringCanPouring(GameObject wateringCanGO) {
        if (wateringCanGO != null) {
            wateringCanPouring = wateringCanGO;
        }
    }
    
    public static GameObject GetWateringCanPouring() {
        return wateringCanPouring;
    }

    /// <summary>
    /// The model is held apart from the base watering can object, so code can show or hide the
    /// model without touching the other reference.
    /// </summary>
    static GameObject wateringCanModel;
    
    public static void SetWateringCanModel(GameObject wateringCanGO) {
        if (wateringCanGO != null) {
            wateringCanModel = wateringCanGO;
        }
    }
    
    public static GameObject GetWateringCanModel() {
        return wateringCanModel;
    }

    /// <summary>
    /// Unlike every other field, this one and closeSettingsButton are public. Code can assign them
    /// directly, including null, without the setter's guard, so a getter can return null even after
    /// a set call has succeeded.
    /// </summary>
    public static Button closePurchaseButton;

    /// <summary>
    /// Direct writes to this public field and calls to SetCloseSettingsButton both replace the same
    /// reference.
    /// </summary>
    public static Button closeSettingsButton;

    /// <summary>
    /// The null guard covers only writes made through this method, not direct assignments to the
    /// public field.
    /// </summary>
    public static void SetCloseSettingsButton(Button closeSettingsBtn) {
        if (closeSettingsBtn != null) {
            closeSettingsButton = closeSettingsBtn;
        }
    }

    public static Button GetCloseSettingsButton() {
        return closeSettingsButton;
    }

    /// <summary>
    /// This setter and GetClosePurchaseButton appear after the settings accessors but operate on
    /// the field declared above them.
    /// </summary>
    public static void SetClosePurchaseButton(Button closePurchaseBtn) {
        if (closePurchaseBtn != null) {
            closePurchaseButton = closePurchaseBtn;
        }
    }

    public static Button GetClosePurchaseButton() {
        return closePurchaseButton;
    }

    /// <summary>
    /// Four page and gallery references are declared together; their accessors follow below in a
    /// different order, and each page needs its own set call.
    /// </summary>
    static GameObject purchasePage;
    static GameObject settingsPage;
    static GameObject slidePage;
    static GameObject screenshotGallery;

    /// <summary>
    /// A null or destroyed gallery object is ignored, so the last live gallery registered stays
    /// stored.
    /// </summary>
    public static void SetScreenshotGallery(GameObject screenshotGalleryGO) {
        if (screenshotGalleryGO != null) {
            screenshotGallery = screenshotGalleryGO;
        }
    }

    public static GameObject GetScreenshotGallery() {
        return screenshotGallery;
    }
    
    public static void SetSettingsPage(GameObject settingsPageGO) {
        if (settingsPageGO != null) {
            settingsPage = settingsPageGO;
        }
    }
    
    public static GameObject GetSettingsPage() {
        return settingsPage;
    }
    
    public static void SetPurchasePage(GameObject purchasePageGO) {
        if (purchasePageGO != null) {
            purchasePage = purchasePageGO;
        }
    }
    
    public static GameObject GetPurchasePage() {
        return purchasePage;
    }
    
    public static void SetSlidePage(GameObject slidePageGO) {
        if (slidePageGO != null) {
            slidePage = slidePageGO;
        }
    }

    public static GameObject GetSlidePage() {
        return slidePage;
    }
    
    /// <summary>
    /// The parameter is named contentPanel, but the field holds the Animator component, not the
    /// panel's GameObject. Callers drive animation states through it and must reach the panel
    /// through the Animator's own gameObject.
    /// </summary>
    static Animator toolboxContentPanel;
    
    public static void SetToolboxAnimator(Animator contentPanel) {
        if (contentPanel != null) {
            toolboxContentPanel = contentPanel;
        }
    }
    
    public static Animator GetToolboxAnimator() {
        return toolboxContentPanel;
    }
    
    /// <summary>
    /// The share, data, menu and range animators use the same pattern and are stored independently
    /// of the toolbox animator.
    /// </summary>
    static Animator shareContentPanel;
    
    public static void SetShareAnimator(Animator contentPanel) {
        if (contentPanel != null) {
            shareContentPanel = contentPanel;
        }
    }
    
    public static Animator GetShareAnimator() {
        return shareContentPanel;
    }

    static Animator dataContentPanel;

    public static void SetDataAnimator(Animator contentPanel) {
        if (contentPanel != null) {
            dataContentPanel = contentPanel;
        }
    }
    
    public static Animator GetDataAnimator() {
        return dataContentPanel;
    }

    /// <summary>
    /// Stores the Slider component, not a number, so reading its value through the getter gives the
    /// slider's current position at the time of the call.
    /// </summary>
    static Slider barTransparency;

    public static void SetBarTransparency(Slider barTransparencySlider) {
        if (barTransparencySlider != null) {
            barTransparency = barTransparencySlider;
        }
    }

    /// <summary>
    /// No value is cached: each call returns the same Slider object, and any change made through it
    /// is seen by every other caller.
    /// </summary>
    public static Slider GetBarTransparency() {
        return barTransparency;
    }

    /// <summary>
    /// Holds the InputField component. Text typed by the user is read from it at the time of the
    /// call, not captured when it is registered.
    /// </summary>
    static InputField shareInputField;

    public static void SetShareInputfield(InputField input) {
        if (input != null) {
            shareInputField = input;
        }
    }

    public static InputField GetShareInputfield() {
        return shareInputField;
    }

    /// <summary>
    /// The AR canvas is held as a GameObject, so callers toggle it as a whole object rather than
    /// through a Canvas component.
    /// </summary>
    static GameObject ARCanvas;

    public static void SetARCanvas(GameObject canvas) {
        if (canvas != null) {
            ARCanvas = canvas;
        }
    }

    public static GameObject GetARCanvas() {
        return ARCanvas;
    }

    static GameObject dataShareToolboxPanelMask;

    /// <summary>
    /// These DSTPanelMask accessors read and write the dataShareToolboxPanelMask field declared
    /// just above; the method names and the field name differ.
    /// </summary>
    public static void SetDSTPanelMask(GameObject DSTPanelMaskGO) {
        if (DSTPanelMaskGO != null) {
            dataShareToolboxPanelMask = DSTPanelMaskGO;
        }
    }
    
    public static GameObject GetDSTPanelMask() {
        return dataShareToolboxPanelMask;
    }

    /// <summary>
    /// The menu animator and the menu panel mask below are separate references, so registering one
    /// leaves the other null until it is set as well.
    /// </summary>
    static Animator menuContentPanel;
    
    public static void SetMenuAnimator(Animator contentPanel) {
        if (contentPanel != null) {
            menuContentPanel = contentPanel;
        }
    }
    
    public static Animator GetMenuAnimator() {
        return menuContentPanel;
    }

    static GameObject menuPanelMask;
    
    public static void SetMenuPanelMask(GameObject menuPanelMaskGO) {
        if (menuPanelMaskGO != null) {
            menuPanelMask = menuPanelMaskGO;
        }
    }

    public static GameObject GetMenuPanelMask() {
        return menuPanelMask;
    }
    
    /// <summary>
    /// Stored as a Button, so the screenshot image is reached through its button component and not
    /// as a plain Image.
    /// </summary>
    static Button screenshotImageButton;
    
    public static void SetScreenshotImageButton(Button screenshotImageBtn) {
        if (screenshotImageBtn != null) {
            screenshotImageButton = screenshotImageBtn;
        }
    }
    
    public static Button GetScreenshotImageButton() {
        return screenshotImageButton;
    }
    
    static Animator rangeContentPanel;
    
    public static void SetRangeAnimator(Animator contentPanel) {
        if (contentPanel != null) {
            rangeContentPanel = contentPanel;
        }
    }
    
    public static Animator GetRangeAnimator() {
        return rangeContentPanel;
    }

    /// <summary>
    /// The journal and survey canvases are each a single GameObject, stored and read the same way
    /// as the AR canvas.
    /// </summary>
    static GameObject journalCanvas;
    
    public static void SetJournalCanvas(GameObject journalGO) {
        if (journalGO != null) {
            journalCanvas = journalGO;
        }
    }
    
    public static GameObject GetJournalCanvas() {
        return journalCanvas;
    }
    
    static GameObject surveyCanvas;
    
    public static void SetSurveyCanvas(GameObject surveyGO) {
        if (surveyGO != null) {
            surveyCanvas = surveyGO;
        }
    }
    
    public static GameObject GetSurveyCanvas() {
        return surveyCanvas;
    }

    /// <summary>
    /// The greenhouse uses four independent references: this base object, an "On" object, a model
    /// and a button. The tarp, light bulb, fertilizer and microscope repeat the same four-part
    /// pattern.
    /// </summary>
    static GameObject greenhouse;
    
    public static void SetGreenhouse(GameObject greenhouseGO) {
        if (greenhouseGO != null) {
            greenhouse = greenhouseGO;
        }
    }
    
    public static GameObject GetGreenhouse() {
        return greenhouse;
    }
    
    /// <summary>
    /// Kept apart from the base greenhouse object, so callers can switch the two separately.
    /// </summary>
    static GameObject greenhouseOn;
    
    public static void SetGreenhouseOn(GameObject greenhouseGO) {
        if (greenhouseGO != null) {
            greenhouseOn = greenhouseGO;
        }
    }
    
    public static GameObject GetGreenhouseOn() {
        return greenhouseOn;
    }
    
    /// <summary>
    /// All three greenhouse setters take a parameter with the same name but each writes a different
    /// field, so a call to the wrong setter stores into the wrong slot.
    /// </summary>
    static GameObject greenhouseModel;
    
    public static void SetGreenhouseModel(GameObject greenhouseGO) {
        if (greenhouseGO != null) {
            greenhouseModel = greenhouseGO;
        }
    }
    
    public static GameObject GetGreenhouseModel() {
        return greenhouseModel;
    }

    static Button greenhouseButton;
    
    public static void SetGreenhouseButton(Button greenhouseBtn) {
        if (greenhouseBtn != null) {
            greenhouseButton = greenhouseBtn;
        }
    }
    
    public static Button GetGreenhouseButton() {
        return greenhouseButton;
    }

    /// <summary>
    /// The tarp accessors mirror the greenhouse group one for one.
    /// </summary>
    static GameObject tarp;
    
    public static void SetTarp(GameObject tarpGO) {
        if (tarpGO != null) {
            tarp = tarpGO;
        }
    }
    
    public static GameObject GetTarp() {
        return tarp;
    }
    
    static GameObject tarpOn;
    
    public static void SetTarpOn(GameObject tarpGO) {
        if (tarpGO != null) {
            tarpOn = tarpGO;
        }
    }
    
    public static GameObject GetTarpOn() {
        return tarpOn;
    }
    
    static GameObject tarpModel;
    
    public static void SetTarpModel(GameObject tarpGO) {
        if (tarpGO != null) {
            tarpModel = tarpGO;
        }
    }
    
    public static GameObject GetTarpModel() {
        return tarpModel;
    }
    
    static Button tarpButton;
    
    public static void SetTarpButton(Button tarpBtn) {
        if (tarpBtn != null) {
            tarpButton = tarpBtn;
        }
    }
    
    public static Button GetTarpButton() {
        return tarpButton;
    }

    /// <summary>
    /// The light bulb group follows the same four-reference layout as the greenhouse and tarp.
    /// </summary>
    static GameObject lightBulb;
    
    public static void SetLightBulb(GameObject lightBulbGO) {
        if (lightBulbGO != null) {
            lightBulb = lightBulbGO;
        }
    }
    
    public static GameObject GetLightBulb() {
        return lightBulb;
    }
    
    static GameObject lightBulbOn;
    
    public static void SetLightBulbOn(GameObject lightBulbGO) {
        if (lightBulbGO != null) {
            lightBulbOn = lightBulbGO;
        }
    }
    
    public static GameObject GetLightBulbOn() {
        return lightBulbOn;
    }
    
    static GameObject lightBulbModel;
    
    /// <summary>
    /// Only this setter in the group names its parameter differently; its behaviour matches the
    /// others.
    /// </summary>
    public static void SetLightBulbModel(GameObject lightBulbMod) {
        if (lightBulbMod != null) {
            lightBulbModel = lightBulbMod;
        }
    }
    
    public static GameObject GetLightBulbModel() {
        return lightBulbModel;
    }
    
    static Button lightBulbButton;
    
    public static void SetLightBulbButton(Button lightBulbBtn) {
        if (lightBulbBtn != null) {
            lightBulbButton = lightBulbBtn;
        }
    }
    
    public static Button GetLightBulbButton() {
        return lightBulbButton;
    }

    /// <summary>
    /// The fertilizer base, "On", model and button references are each set and read on their own.
    /// </summary>
    static GameObject fertilizer;
    
    public static void SetFertilizer(GameObject fertilizerGO) {
        if (fertilizerGO != null) {
            fertilizer = fertilizerGO;
        }
    }
    
    public static GameObject GetFertilizer() {
        return fertilizer;
    }
    
    static GameObject fertilizerOn;
    
    public static void SetFertilizerOn(GameObject fertilizerGO) {
        if (fertilizerGO != null) {
            fertilizerOn = fertilizerGO;
        }
    }
    
    public static GameObject GetFertilizerOn() {
        return fertilizerOn;
    }
    
    static GameObject fertilizerModel;
    
    public static void SetFertilizerModel(GameObject fertilizerGO) {
        if (fertilizerGO != null) {
            fertilizerModel = fertilizerGO;
        }
    }
    
    public static GameObject GetFertilizerModel() {
        return fertilizerModel;
    }
    
    static Button fertilizerButton;
    
    public static void SetFertilizerButton(Button fertilizerBtn) {
        if (fertilizerBtn != null) {
            fertilizerButton = fertilizerBtn;
        }
    }
    
    public static Button GetFertilizerButton() {
        return fertilizerButton;
    }

    /// <summary>
    /// The microscope group is the last of the four-part tool groups.
    /// </summary>
    static GameObject microscope;
    
    public static void SetMicroscope(GameObject microscopeGO) {
        if (microscopeGO != null) {
            microscope = microscopeGO;
        }
    }
    
    public static GameObject GetMicroscope() {
        return microscope;
    }
    
    static GameObject microscopeOn;
    
    public static void SetMicroscopeOn(GameObject microscopeGO) {
        if (microscopeGO != null) {
            microscopeOn = microscopeGO;
        }
    }
    
    public static GameObject GetMicroscopeOn() {
        return microscopeOn;
    }
    
    static GameObject microscopeModel;
    
    public static void SetMicroscopeModel(GameObject microscopeGO) {
        if (microscopeGO != null) {
            microscopeModel = microscopeGO;
        }
    }
    
    public static GameObject GetMicroscopeModel() {
        return microscopeModel;
    }
    
    static Button microscopeButton;
    
    public static void SetMicroscopeButton(Button microscopeBtn) {
        if (microscopeBtn != null) {
            microscopeButton = microscopeBtn;
        }
    }
    
    public static Button GetMicroscopeButton() {
        return microscopeButton;
    }

    /// <summary>
    /// The rainfall, sunshine, AQI, humidity and temperature entries are buttons only, with no
    /// matching GameObject or model fields.
    /// </summary>
    static Button rainfallButton;
    
    public static void SetRainfallButton(Button rainfallBtn) {
        if (rainfallBtn != null) {
            rainfallButton = rainfallBtn;
        }
    }
    
    public static Button GetRainfallButton() {
        return rainfallButton;
    }

    static Button sunshineButton;
    
    public static void SetSunshineButton(Button sunshineBtn) {
        if (sunshineBtn != null) {
            sunshineButton = sunshineBtn;
        }
    }
    
    public static Button GetSunshineButton() {
        return sunshineButton;
    }

    static Button aqiButton;
    
    public static void SetAQIButton(Button aqiBtn) {
        if (aqiBtn != null) {
            aqiButton = aqiBtn;
        }
    }
    
    public static Button GetAQIButton() {
        return aqiButton;
    }

    static Button humidityButton;
    
    public static void SetHumidityButton(Button humidityBtn) {
        if (humidityBtn != null) {
            humidityButton = humidityBtn;
        }
    }
    
    public static Button GetHumidityButton() {
        return humidityButton;
    }

    static Button temperatureButton;
    
    public static void SetTemperatureButton(Button temperatureBtn) {
        if (temperatureBtn != null) {
            temperatureButton = temperatureBtn;
        }
    }
    
    public static Button GetTemperatureButton() {
        return temperatureButton;
    }

    /// <summary>
    /// Holds the Text component. Callers write the displayed string through it, and this class
    /// never changes it.
    /// </summary>
    static Text fbCommentsText;
    
    public static void SetFbCommentsText(Text commentsText) {
        if (commentsText != null) {
            fbCommentsText = commentsText;
        }
    }
    
    public static Text GetFbCommentsText() {
        return fbCommentsText;
    }

    /// <summary>
    /// The likes text is stored separately from the comments text, so each label has to be
    /// registered on its own.
    /// </summary>
    static Text fbLikesText;
    
    public static void SetFbLikesText(Text likesText) {
        if (likesText != null) {
            fbLikesText = likesText;
        }
    }
    
    public static Text GetFbLikesText() {
        return fbLikesText;
    }

    /// <summary>
    /// Three highlight images are declared together; their setters below run in the reverse order:
    /// toolbox, data, share.
    /// </summary>
    static Image shareHighlightImage;
    static Image dataHighlightImage;
    static Image toolboxHighlightImage;

    /// <summary>
    /// Stores the Image component so callers can change its colour, sprite or enabled state
    /// directly.
    /// </summary>
    public static void SetToolboxHighlightImage(Image highlight) {
        if (highlight != null) {
            toolboxHighlightImage = highlight;
        }
    }
    
    public static Image GetToolboxHighlightImage() {
        return toolboxHighlightImage;
    }
    
    public static void SetDataHighlightImage(Image highlight) {
        if (highlight != null) {
            dataHighlightImage = highlight;
        }
    }
    
    public static Image GetDataHighlightImage() {
        return dataHighlightImage;
    }
    
    public static void SetShareHighlightImage(Image highlight) {
        if (highlight != null) {
            shareHighlightImage = highlight;
        }
    }
    
    public static Image GetShareHighlightImage() {
        return shareHighlightImage;
    }

    /// <summary>
    /// Despite its name, the message box is stored as a Button, so its click handlers are reached
    /// through the returned value.
    /// </summary>
    static Button messageBox;

    public static void SetMessageBox(Button messageBtn) {
        if (messageBtn != null) {
            messageBox = messageBtn;
        }
    }
    
    public static Button GetMessageBox() {
        return messageBox;
    }

    /// <summary>
    /// The marker help entry is also a Button and follows the same null-ignoring set and plain get.
    /// </summary>
    static Button markerHelp;

    public static void SetMarkerHelp(Button markerBtn) {
        if (markerBtn != null) {
            markerHelp = markerBtn;
        }
    }
    
    public static Button GetMarkerHelp() {
        return markerHelp;
    }

    /// <summary>
    /// The three toggles are stored independently. This class does not keep them mutually
    /// exclusive; any grouping comes from the Toggle components themselves.
    /// </summary>
    static Toggle facebookToggle;

    public static void SetFacebookToggle(Toggle toggle) {
        if (toggle != null) {
            facebookToggle = toggle;
        }
    }

    public static Toggle GetFacebookToggle() {
        return facebookToggle;
    }

    static Toggle userDefinedToggle;
    
    public static void SetUserDefinedToggle(Toggle toggle) {
        if (toggle != null) {
            userDefinedToggle = toggle;
        }
    }
    
    public static Toggle GetUserDefinedToggle() {
        return userDefinedToggle;
    }
    
    static Toggle deviceDefaultToggle;
    
    public static void SetDeviceDefaultToggle(Toggle toggle) {
        if (toggle != null) {
            deviceDefaultToggle = toggle;
        }
    }
    
    public static Toggle GetDeviceDefaultToggle() {
        return deviceDefaultToggle;
    }

    /// <summary>
    /// The email field is an InputField held like the share input field, with its text read when
    /// needed.
    /// </summary>
    static InputField emailInputfield;
    
    public static void SetEmailInputfield(InputField inputfield) {
        if (inputfield != null) {
            emailInputfield = inputfield;
        }
    }
    
    /// <summary>
    /// Returns null until SetEmailInputfield has stored a live field.
    /// </summary>
    public static InputField GetEmailInputfield() {
        return emailInputfield;
    }
}
