/*
 * Named color slots that other code refers to by name; no color values are defined here. Members
 * are numbered implicitly from zero in declaration order, so inserting a member shifts every later
 * number.
 */
namespace CoreServices.Base
{
    public enum TpColors
    {
        DarkBlue,
        Green,
        Gray,
        MidGray,
        LightGray,
        LightBlue,
        ListSelection,
        Red,
        Orange,
        Black,
        White,
        SideGray,
        LightGreen,
        DeleteImage,
        DependentField,
        Transparent,
        /// <summary>
        /// The on-light and on-dark groups mirror each other: primary, secondary, disabled and
        /// divider.
        /// </summary>
        PrimaryOnLightColor,
        SecondaryOnLightColor,
        DisabledOnLightColor,
        DividerOnLightColor,
        PrimaryOnDarkColor,
        SecondaryOnDarkColor,
        DisabledOnDarkColor,
        DividerOnDarkColor,
        MainBackgroundColor,
        DocumentEditCellBackgroundColor,
        PhotoCellBackgroundColor,
        UpperToolbarBackgroundColor

    }
}
