/*
 * Shows and saves the settings page: icon hiding, video skipping, bar transparency and which email
 * address to use. Start hooks the two email toggles so that switching either one fills the input
 * field with the matching stored address, and it sets their font sizes. OnOpenSettings reloads the
 * stored settings through ReadTree into GlobalControl and the static fields, then sets the
 * controls from them. OnCloseSettings reads the controls back, clears the toggles, and writes
 * everything to GlobalControl and back through ReadTree. The open flag and the setting values are
 * static, so all instances share them.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenSettings : MonoBehaviour {
    private static bool skipVideo = false;
    private static bool hideIcons = false;
    private static bool changeColours = false;
    private static bool changeTextures = false;
    private static bool settingsAreOpen = false;
    private static float barTransparency = 0.5f;

    private Animator menuContentPanel;
    private GameObject menuPanelMask;
    private GameObject DSTMask;
    private InputField inputField;

    void Start()
    {
        int fontSize = MyUIUtils.CalculateTextSize(MyUIUtils.mediumText);

        Toggle emailToggle = MyGameObjectManagement.GetFacebookToggle();
        // Unity's Toggle raises onValueChanged when isOn changes from code as well as from a tap,
        // so these listeners also run while OnOpenSettings sets the toggles.
        emailToggle.onValueChanged.AddListener(delegate {
            ToggleFacebookChanged(emailToggle);
        });
        emailToggle.GetComponentInChildren<Text>().fontSize = fontSize;

        emailToggle = MyGameObjectManagement.GetUserDefinedToggle();
        emailToggle.onValueChanged.AddListener(delegate {
            ToggleUserDefinedChanged(emailToggle);
        });
        emailToggle.GetComponentInChildren<Text>().fontSize = fontSize;

        fontSize = MyUIUtils.CalculateTextSize(MyUIUtils.largeText);
        inputField = MyGameObjectManagement.GetEmailInputfield();
        // Every Text under the input field, including any placeholder, gets the large font size.
        Text[] textCompoents = inputField.GetComponentsInChildren<Text>();
        foreach (Text textFont in textCompoents)
        {
            textFont.fontSize = fontSize;
        }
        
        //Get the animator component for the side menu
        menuContentPanel = MyGameObjectManagement.GetMenuAnimator();

        //The mask prevents clicking events in 3d space
        menuPanelMask = MyGameObjectManagement.GetMenuPanelMask();

        //DSTMask prevents clicks on the text, back buttons etc
        DSTMask = MyGameObjectManagement.GetDSTPanelMask();
    }

    public bool AreSettingsOpen()
    {
        return settingsAreOpen;
    }

    public void OnOpenSettings()
    {
        Debug.Log("OnOpenSettings ");

        //Close the settings page if it's open
        if (settingsAreOpen)
        {
            OnCloseSettings();
            // Returning here stops the page from opening again straight after being closed, so a
            // second press closes the page.
            return;
        }

        menuContentPanel.SetBool("isHiddenMenu", true);
        menuPanelMask.SetActive(false);
        MyGameObjectManagement.GetSettingsPage().SetActive(true);

        ReadTree globalSettings = new ReadTree();
        globalSettings.LoadTreeList();
        // The chained assignment stores the loaded value in both GlobalControl and the static
        // field that OnCloseSettings later writes back.
        skipVideo = GlobalControl.Instance.currentSkipVideo = globalSettings.GetSkipVideo();
        hideIcons = GlobalControl.Instance.currentHideIcons = globalSettings.GetHideIcons();

        settingsAreOpen = true;
        MyWindowManagement.settingsOpen = true;

        MyUIUtils.ShowButton("CloseSettings", Color.black);

        Toggle hideIconsToggle = MyUIUtils.ShowToggle("IconsOffForScreenshot", Color.white);
        hideIconsToggle.isOn = hideIcons;
        Toggle skipVideoToggle = MyUIUtils.ShowToggle("VideoOnOff", Color.white);
        skipVideoToggle.isOn = skipVideo;

        Toggle emailToggle;
        // In each case except DEVICE_DEFINED, at most one of the two toggles ends up on, and the
        // field shows the matching address or is empty.
        switch (GlobalControl.Instance.whichEmail)
        {
            case GlobalStrings.EmailSetting.NONE:
                emailToggle = MyUIUtils.ShowToggle("Facebook", Color.white);
                emailToggle.isOn = false;
                emailToggle = MyUIUtils.ShowToggle("UserDefined", Color.white);
                emailToggle.isOn = false;
                inputField.text = string.Empty;
                break;
            case GlobalStrings.EmailSetting.FACEBOOK_DEFINED:
                emailToggle = MyUIUtils.ShowToggle("Facebook", Color.white);
                emailToggle.isOn = true;
                emailToggle = MyUIUtils.ShowToggle("UserDefined", Color.white);
                emailToggle.isOn = false;
                inputField.text = MyEmailUtils.GetFacebookDefinedEmailAddress();
                break;
            case GlobalStrings.EmailSetting.USER_DEFINED:
                emailToggle = MyUIUtils.ShowToggle("Facebook", Color.white);
                emailToggle.isOn = false;
                emailToggle = MyUIUtils.ShowToggle("UserDefined", Color.white);
                inputField.text = MyEmailUtils.GetUserDefinedEmailAddress();
                // Turning the toggle on after filling the field fires its listener, which writes
                // the same user-defined address again.
                emailToggle.isOn = true;
                break;
            // A device-defined choice shows neither email toggle and leaves the field as it is.
            case GlobalStrings.EmailSetting.DEVICE_DEFINED:
                break;
            default:
                emailToggle = MyUIUtils.ShowToggle("Facebook", Color.white);
                emailToggle.isOn = false;
                emailToggle = MyUIUtils.ShowToggle("UserDefined", Color.white);
                emailToggle.isOn = false;
                inputField.text = string.Empty;
                break;
        }

        barTransparency = GlobalControl.Instance.currentBarTransparency = globalSettings.GetBarTransparency();
        Slider transparency = MyUIUtils.ShowSlider("BarTransparency");
        // The slider covers 0 to 1, which matches the 0.5 default of barTransparency.
        transparency.maxValue = 1.0f; transparency.minValue = 0.0f;
        transparency.value = barTransparency;
        MyUIUtils.ShowText("BarTransparencyText", Color.white);
        MyUIUtils.ShowText("BarTransparencyText0", Color.white);
        MyUIUtils.ShowText("BarTransparencyText1", Color.white);

        // DSTMask stays off while the page is open; OnCloseSettings turns it back on.
        DSTMask.SetActive(false);
    }

    public void OnCloseSettings()
    {
        DSTMask.SetActive(true);
        // Each control is read before it is cleared, so the next opening starts from cleared
        // controls and then takes the stored values.
        Toggle toggle = MyUIUtils.HideToggle("IconsOffForScreenshot");
        hideIcons = toggle.isOn;
        toggle.isOn = false;
        toggle = MyUIUtils.HideToggle("VideoOnOff");
        skipVideo = toggle.isOn;
        toggle.isOn = false;
        Slider transparency = MyUIUtils.HideSlider("BarTransparency");
        // The slider's position becomes the saved bar transparency.
        barTransparency = transparency.value;
        MyUIUtils.HideText("BarTransparencyText");

        MyUIUtils.HideButton("CloseSettings");

        // Defaults to no email, or keeps a device-defined choice, which has no toggle shown; if both
        // toggles are on, user-defined wins because it is checked last.
        if (GlobalControl.Instance.whichEmail != GlobalStrings.EmailSetting.DEVICE_DEFINED)
            GlobalControl.Instance.whichEmail = GlobalStrings.EmailSetting.NONE;
        toggle = MyUIUtils.HideToggle("Facebook");
        if (toggle.isOn)
        {
            GlobalControl.Instance.whichEmail = GlobalStrings.EmailSetting.FACEBOOK_DEFINED;
            toggle.isOn = false;
        }
        toggle = MyUIUtils.HideToggle("UserDefined");
        if (toggle.isOn)
        {
            GlobalControl.Instance.whichEmail = GlobalStrings.EmailSetting.USER_DEFINED;
            // The input field is looked up again by the scene name EmailAddress before its text is
            // read.
            inputField = GameObject.Find("EmailAddress").GetComponent<InputField>();
            // An empty field keeps the previously stored user-defined address.
            if (!string.IsNullOrEmpty(inputField.text))
            {
                MyEmailUtils.SetUserDefinedEmailAddress(inputField.text);
                GlobalControl.Instance.userDefinedEmail = inputField.text;
            }
            toggle.isOn = false;
        }

        MyGameObjectManagement.GetSettingsPage().SetActive(false);
        settingsAreOpen = false;
        MyWindowManagement.settingsOpen = false;

        // A fresh ReadTree is loaded and then changed by the setters below, so LoadTreeList runs
        // before any of the new values are applied. ComposeAndSaveTreeListUpdate at the end writes
        // the result.
        ReadTree globalSettings = new ReadTree();
        globalSettings.LoadTreeList();

        GlobalControl.Instance.currentHideIcons = hideIcons;
        globalSettings.SetHideIcons(GlobalControl.Instance.currentHideIcons);
        GlobalControl.Instance.currentSkipVideo = skipVideo;
        globalSettings.SetSkipVideo(GlobalControl.Instance.currentSkipVideo);
        GlobalControl.Instance.currentBarTransparency = barTransparency;
        globalSettings.SetBarTransparency(GlobalControl.Instance.currentBarTransparency);
        globalSettings.SetWhichEmail(GlobalControl.Instance.whichEmail);
        globalSettings.SetEmail(GlobalControl.Instance.userDefinedEmail);

        // The current index and location are stored as the data source along with the settings.
        globalSettings.SetDataSource(GlobalControl.Instance.currentIndex, GlobalControl.Instance.currentLocation);

        globalSettings.ComposeAndSaveTreeListUpdate();
    }

    private void ToggleFacebookChanged(Toggle emailToggle)
    {
        // This runs on every change of the toggle, both when it is checked and when it is
        // unchecked.
        inputField.text = MyEmailUtils.GetFacebookDefinedEmailAddress();
    }

    private void ToggleDeviceDefaultChanged(Toggle emailToggle)
    {
    }

    private void ToggleUserDefinedChanged(Toggle emailToggle)
    {
        inputField.text = MyEmailUtils.GetUserDefinedEmailAddress();
    }
}
