using System.Collections.Generic;

namespace CoreServices
{
    public class ConstSettings
    {
        public ConstSettings()
        {
        }

        /// <summary>
        /// This instances has her own url not use api.
        /// kind of backdoor.
        /// </summary>
        public static readonly List<string> EnterpriseConfiguredInstances = new List<string>{ "12","15", "22", "24", "29", "31", "36", "41", "43", "46", "49", "53", "55", "956"};
        public static readonly string[] ListTypeConst = new string[] { "code_list", "member_list", "distribution_list_list", "company_list"};

        /// <summary>
        /// Used only in tests.
        /// </summary>
        public const string testInstanceNumber = "956";

        /// <summary>
        /// Used only in tests.
        /// </summary>
        public const string serviceUrl = @"https://testlab.example/instance956/services/";

        /// <summary>
        /// Used only in tests.
        /// </summary>
        public const string docFormDefinitionHref = "document_form_definitions";
        /// <summary>
        /// Used only in tests.
        /// </summary>
        public const string fieldDefinitionHref = "field_definitions";

        /// <summary>
        /// Production instances server.
        /// </summary>
        public const string instanceServerUrl = "https://instances.example/instances/";

        /// <summary>
        /// Size of data packages during downloading.
        /// </summary>
        public const int PageSizeWhenDownloading = 1000;

        /// <summary>
        /// Application token.
        /// </summary>
        public const string applicationCode = "<APPLICATION_CODE>";

        //used in deprecated iOs UI Test
        public const string testUser = "test_user";

		//used in deprecated iOs UI Test
		public const string testPass = "<TEST_PASSWORD>";

        /// <summary>
        /// JSON text for a single test instance entry.
        /// </summary>
        public const string serverInstance = " {    \"apiendpoint\": \"https://testlab.example/instance956/services/api\",    \"instance\": \"956\",    \"nice_name\": \"Test-instance-Development\",    \"apikey\": \"<APPLICATION_CODE>\"  }";
        public const string QualityProjectName = "Quality App Prototyp";
        public const string QualityCopyProjectName = "Quality App Kopie";
        public const string QualityProjectWithDrawingsIdentification = "QTY_drawings";
        /// <summary>
        /// This is a static field and not a const, so it can be changed at runtime.
        /// </summary>
        public static int MaximumNumberOfDocumentsAllowed = 1000;

        public const int UploadDocumentsInPackage = 10;

        public const string DefaultDownloadFilter = "QTY_download";

        /// <summary>
        /// Parallel worker counts for each kind of download.
        /// </summary>
        public const int DocumentDownloadWorkers = 8;

        public const int AttachmentDownloadWorkers = 4; 
        
        public const int DocumentFormDownloadWorkers = 4;

        public const int FieldDownloadWorkers = 8;

        public const string RefreshMarkerString = "_refm_";

        public const string DatadogApplicationCode = "<DATADOG_API_KEY>";

        public const string DatadogUrl = "https://http-intake.logs.datadoghq.eu/v1/input/{0}?ddtags=env:prod&ddsource=tpmobile&service=qualityapp";

    }
}
