namespace CoreServices
{
    /// <summary>
    /// FontAwesome glyphs by the name of their use or by their "style_uniXXXX" font name; the values
    /// are those of FA.
    /// </summary>
    public static class FontAwesomeIcons
    {
        public const string Back = FA.FA_ArrowLeft;
        public const string Checkbox = FA.FA_CheckSquare;
        public const string Close = FA.FA_Times;
        public const string Refresh = FA.FA_Sync;
        public const string fab_uniF0C9 = FA.FA_Bars;
        public const string far_uniF023 = FA.FA_Lock;
        public const string far_uniF060 = FA.FA_ArrowLeft;
        public const string far_uniF067 = FA.FA_Plus;
        public const string far_uniF08D = FA.FA_Thumbtack;
    }

    /// <summary>
    /// The app's toolbar icons (FontAwesome glyphs).
    /// </summary>
    public static class TpIcons
    {
        public const string AngleLeft = FA.FA_AngleLeft;
        public const string Download = FA.FA_Download;
    }

    /// <summary>
    /// Translation keys used in code.
    /// </summary>
    public static class TranslationCodes
    {
        public const string Drawings = "Drawings";
    }
}
