namespace CoreServices.PersistentSettings
{
    /// <summary>
    /// The settings (by their SettingsDefinitions key) copied into an error report.
    /// </summary>
    public enum ClipboardSettingsDefinitions
    {
        current_server,
        current_username,
        current_logged_name,
        authorization_type,
        current_project,
        current_project_name,
        current_documentform,
        current_documentform_name,
        last_upload_datetime
    }
}
