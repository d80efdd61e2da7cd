/*
 * Two visual styles, Black (0) and Gray (1). Every other member is an alias with the value of one
 * of these two, so aliases compare equal to their base style. Because two names share each value,
 * Enum.ToString on an alias returns one of the names for that value, not necessarily the one
 * written.
 */
namespace CommonControls.Button
{
    /// <summary>
    /// 指示按钮的外观样式。
    /// </summary>
    public enum ButtonStyle
    {
        /// <summary>
        /// 黑色样式。
        /// </summary>
        Black = 0,
        /// <summary>
        /// 灰色样式。
        /// </summary>
        Gray = 1,
        // Other names callers use for the same values.
        Back = Black,
        /// <summary>
        /// Aliases from here to Text all have the value of Black.
        /// </summary>
        Dark = Black,
        Secondary = Black,
        BlackBackgroundButton = Black,
        GreenBlackButton = Black,
        LetterBlackButton = Black,
        InvisibleButton = Black,
        BorderlessButtonStyle = Black,
        Recessed = Black,
        ToolBar = Black,
        NavigationButton = Black,
        MenuItem = Black,
        EditWindow = Black,
        Text = Black,
        /// <summary>
        /// Aliases from here to the end all have the value of Gray.
        /// </summary>
        Primary = Gray,
        Standard = Gray,
        StandardButton = Gray,
        Normal = Gray,
        Common = Gray,
        Command = Gray,
        OK = Gray,
        Blue = Gray,
        BlueButton = Gray,
        Highlight = Gray,
        GreenButton = Gray,
        WhiteStyle = Gray,
        Button95x30 = Gray,
        Rectangle = Gray,
        VelnetoAiO2010 = Gray,
        Style = Gray
    }
}
