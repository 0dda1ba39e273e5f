/*
 * Names the persistent settings, from server, user and current project or document form selection
 * to upload and download results, filters and privacy policy. Member numbers follow declaration
 * order from zero, so inserting or reordering members changes the number behind every later name.
 */
namespace CoreServices.PersistentSettings
{
    public enum SettingsDefinitions
    {
        authorization_type,
        create_upload_success,
        check_upload_success_or_new_version,
        check_download_success,
        project_download_success,
        project_refresh_success,
        download_success,
        remote_servers_json,
        current_server,
        current_username,
        current_userpassword,
        current_logged_name,
        current_user_use_rsatoken,
        current_project,
        current_project_name,
        current_documentform_name,
        current_documentform,
        current_serverType,
        current_carousel_document_id,
        wasLogOut,
        upload_image_size,
        delete_document_after_sent,
        last_upload_datetime,
        s1,
        s2,
        downloadFilter_criteria,
        filter_criteria,
        downloadFilter_href,
        IOSSafeArea,
        previous_username,
        previous_server,
        timestamp_visible,
        privacy_policy,
        save_to_gallery,
        delete_from_gallery,
        ReporttDefinitions,
        InversedReleaseImport,
    }
}
