public static class GlobalStrings {

    /// <summary>
    /// The choices GlobalControl stores in whichEmail; the values are MyEmailUtils' own.
    /// </summary>
    public static class EmailSetting {
        public const int NONE = MyEmailUtils.notSet;
        public const int FACEBOOK_DEFINED = MyEmailUtils.useFacebook;
        public const int USER_DEFINED = MyEmailUtils.useUserDefined;
        public const int DEVICE_DEFINED = MyEmailUtils.useDefaultDevice;
    }
}
