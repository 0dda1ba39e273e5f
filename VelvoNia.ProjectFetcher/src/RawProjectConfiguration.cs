namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    /// Represents the configuration of a project from velvoNia backend.
    /// </summary>
    public sealed class RawProjectConfiguration
    {
        /// <summary>
        /// Project acronym
        /// </summary>
        public ProjectAcronym Acronym { get; }

        /// <summary>
        /// The string format of the project configuration.
        /// </summary>
        public string ConfigurationJson { get; }

        /// <summary>
        /// Creates a new instance of the <see cref="RawProjectConfiguration"/>.
        /// </summary>
        /// <param name="acronym">Project acronym</param>
        /// <param name="configurationJson">The string format of the project configuration.</param>
        public RawProjectConfiguration(ProjectAcronym acronym, string configurationJson)
        {
            // The body is stored as downloaded text without parsing, so its JSON structure is not
            // checked here. Neither argument is null-checked.
            Acronym = acronym;
            ConfigurationJson = configurationJson;
        }
    }
}
