/*
 * Picks the email address to use from GlobalControl.Instance.whichEmail, using the four codes
 * below. facebookEmailAddress comes only from SetFacebookEmailAddress, while the device and
 * user-defined addresses are re-read on every GetEmailAddress call.
 */
using UnityEngine;

public static class MyEmailUtils {

    public const int notSet = 0;        // user needs to set either to device, facebook, or user defined
    public const int useFacebook = 1;
    public const int useUserDefined = 2;
    public const int useDefaultDevice = 3;

    static string emailAddress;
    static string deviceDefaultEmailAddress;
    static string facebookEmailAddress;
    static string userDefinedEmailAddress;

    public static string GetDefaultDeviceEmailAddress()
    {
        return "dummyEmailAddress@fake.com";
    }

    public static string GetEmailAddress() {

        deviceDefaultEmailAddress = GetDefaultDeviceEmailAddress();
        // This overwrites any value from SetUserDefinedEmailAddress, so GlobalControl's
        // userDefinedEmail is what is returned for useUserDefined.
        userDefinedEmailAddress = GlobalControl.Instance.userDefinedEmail;
        switch (GlobalControl.Instance.whichEmail) 
        {
            case notSet:
                emailAddress = string.Empty;
                break;
            case useFacebook:
                // Null until SetFacebookEmailAddress has been called.
                emailAddress = facebookEmailAddress;
                break;
            case useUserDefined:
                emailAddress = userDefinedEmailAddress;
                break;
            case useDefaultDevice:
                emailAddress = deviceDefaultEmailAddress;
                break;
            // Codes outside 0 to 3 are treated like notSet.
            default:
                emailAddress = string.Empty;
                break;
        }
        return emailAddress;
    }

    public static void SetFacebookEmailAddress(string email)
    {
        facebookEmailAddress = email;
    }

    public static void SetUserDefinedEmailAddress(string email)
    {
        userDefinedEmailAddress = email;
    }
    public static string GetUserDefinedEmailAddress()
    {
        return userDefinedEmailAddress;
    }

    public static string GetFacebookDefinedEmailAddress()
    {
        return facebookEmailAddress;
    }
    public static string GetDeviceDefaultEmailAddress()
    {
        // Null until GetEmailAddress has run at least once, as only that method fills this field.
        return deviceDefaultEmailAddress;
    }
}
