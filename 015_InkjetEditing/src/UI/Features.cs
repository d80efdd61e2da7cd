namespace Inkjet.Editing.UI
{
    /// <summary>
    /// The Features enum describes what panels are available on start of the application.
    /// </summary>
    public enum Features
    {
        /// <summary>
        /// Each panel takes its own bit, so features can be combined with bitwise OR and tested
        /// with AND.
        /// </summary>
        Reserved = 0x00000000,

        OneButtonEditsPanel = 0x00000001,
        CustomFacialRetouchPanel = 0x00000002,
        SharpeningPanel = 0x00000004,
        AdjustmentsPanel = 0x00000008,
        CropPanel = 0x00000010,                    // This is Crop tool
        EffectsPanel = 0x00000020,
        AddTextPanel = 0x00000040,

        /// <summary>
        /// The bits continue in order with no gaps up to 0x00020000.
        /// </summary>
        BrightnessTrackbar = 0x00000080,
        ContrastTrackbar = 0x00000100,
        SaturationTrackBar = 0x00000200,
        LightGroup = 0x00000400,
        VelnetoPerfectPage = 0x00000800,

        FlipPanel = 0x00001000,
        NoisePanel = 0x00002000,
        WhiteBalancePanel = 0x00004000,
        ColorEffect = 0x00008000,
        ExposurePanel = 0x00010000,
        VelnetoPerfectTouch = 0x00020000,
        RemoveRedeye = 0x00040000,
        Deskew = 0x00080000,
        SepiaPlus = 0x00100000,
        ChangeColor40 = 0x00200000,
        ChangeColor = 0x00400000,

        // Other names of the same features
        RedEye = RemoveRedeye,
        Sharpen = SharpeningPanel,
        AutoLevel = VelnetoPerfectTouch,
        NoiseRemoval = NoisePanel,

        // Use this to set everything on
        MAX = 0x7FFFFFFF

    }
}
