/*
 * Thrown by Settings when a store-backed read or write happens before Init.
 */
namespace CoreServices.PersistentSettings
{
    using System;

    public class SettingsNotInitialisedException: Exception
    {
        public SettingsNotInitialisedException()
        {}
    }
}
