/*
 * Kinds of view cell, pairing Full or Normal with picker, icon-picker or filter variants.
 */
namespace CoreServices.Base
{
    public enum ViewCellType
    {
        FullPicker,
        NormalPicker,
        Full,
        Normal,
        NormalIconPicker,
        FilterNormal,
        FullIconPicker
    }
}
