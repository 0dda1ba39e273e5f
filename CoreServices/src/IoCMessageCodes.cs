namespace CoreServices
{
    /// <summary>
    /// Hard coded list of base message codes.
    /// </summary>
    public static class IoCMessageCodes
    {
        //Coming back to the home (list of messages) screen from other screen e.g. details or map
        public static string RefreshSideBar => "RefreshSideBar";

        /// <summary>
        /// Each code equals its own member name, so renaming a member also changes the message
        /// string that subscribers listen for.
        /// </summary>
        public static string UpdateCreateDocumentCount => nameof(UpdateCreateDocumentCount);

        public static string UpdateCheckDocumentCount => nameof(UpdateCheckDocumentCount);

        public static string UpdateCarouselPage => nameof(UpdateCarouselPage);

        public static string Reload => nameof(Reload);

        public static string ReloadThumbnail => nameof(ReloadThumbnail);

        public static string HideProgressAtHome => nameof(HideProgressAtHome);

        public static string RemoveLocationProperties => nameof(RemoveLocationProperties);

        public static string RefreshUiComponent => nameof(RefreshUiComponent);

        public static string ReloadDocumentsList => nameof(ReloadDocumentsList);

        public static string DisableMultiselectMode => nameof(DisableMultiselectMode);

        public static string CleanAfterCancelEdit => nameof(CleanAfterCancelEdit);

        public static string RemoveAttachments => nameof(RemoveAttachments);
    }
}
