/*
 * Chooses the JSON template composer from the configured backend setting, so callers obtain one
 * through a single call.
 */
namespace CoreServices.QueryManager
{
    public static class TemplateComposerFactory
    {
        public enum ScreenConfiguration
        {
            Create,
            Check
        }

        public static IJsonTemplateComposer GetConfiguredComposer()
        {
            if (ConfigurableSettings.SupportedBackend == SupportedBackends.Quality)
            {
                return new QualityTemplateComposer();
            }

            // Every backend other than Quality falls back to the Fieldapp composer, and each call
            // returns a new instance.
            return new FieldappTemplateComposer();
        }
    }
}
