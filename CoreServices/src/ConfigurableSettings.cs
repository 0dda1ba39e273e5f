/*
 * Holds mutable static settings: a username, password and request path for the instance server,
 * the selected backend, and a unit-test flag.
 */
using CoreServices;

namespace CoreServices
{
    public static class ConfigurableSettings
    {
        public static string instanceServerUsername = "appconfig_photo";
        public static string instanceServerPassword = "<INSTANCE_SERVER_PASSWORD>";
        public static string InstancesKeyRequest = "instances/getkeysforphoto/";

        public static SupportedBackends SupportedBackend = SupportedBackends.Fieldapp;

        public static bool InUnitTest = false;
    }
}
