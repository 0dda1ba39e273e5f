using System.Collections.Generic;
using System.Diagnostics;
using VelvoNia.Common;

namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    ///     Represents a project.
    /// </summary>
    [DebuggerDisplay("{" + nameof(Acronym) + "}")]
    public sealed class Project
    {
        /// <summary>
        /// Stored as passed in, without a copy or null check. The fetcher passes null when a
        /// project has no translated names. Name is resolved through Translator on each read rather
        /// than once here.
        /// </summary>
        private readonly IReadOnlyDictionary<LangCode, string> _names;

        /// <summary>
        ///     Name of the project in different languages.
        /// </summary>
        public string Name => Translator.Translate(_names);

        /// <summary>
        ///     Project acronym, which is primary key of project.
        /// </summary>
        public ProjectAcronym Acronym { get; }

        /// <summary>
        ///     Link of the project.
        /// </summary>
        public string Href { get; }

        /// <summary>
        ///     Project URN.
        /// </summary>
        public string Urn { get; }

        /// <summary>
        ///     Creates a new instance of the <see cref="Project"/> class.
        /// </summary>
        /// <param name="names">Name of the project in different languages.</param>
        /// <param name="acronym">Project's acronym.</param>
        /// <param name="href">Link of the project.</param>
        /// <param name="urn">Project URN.</param>
        public Project(IReadOnlyDictionary<LangCode, string> names, ProjectAcronym acronym, string href, string urn)
        {
            _names = names;
            Acronym = acronym;
            Href = href;
            Urn = urn;
        }
    }
}
