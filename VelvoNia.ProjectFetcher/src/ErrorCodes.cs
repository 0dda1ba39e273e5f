namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    /// List of Error codes for failures.
    /// </summary>
    public enum ErrorCodes
    {
        /// <summary>
        /// Project configuration has not valid JSON structure.
        /// </summary>
        ConfigurationHasInvalidStructure = 1000,

        /// <summary>
        /// Project configuration does not contain any defined <c>Document Type</c>.
        /// </summary>
        ConfigurationDoesNotContainAnyDocumentTypeDefined,

        /// <summary>
        /// Project configuration contains a <c>Document Type</c> that does not have any defined <c>Field Type</c>.
        /// </summary>
        ConfigurationDoesContainsDocumentTypeWithNoFieldTypes,

        /// <summary>
        /// Project configuration contains more than one declaration for a <c>Field Type</c>.
        /// </summary>
        ConfigurationContainsDuplicateFieldTypeDeclaration,

        /// <summary>
        /// Project configuration contains more than one declaration for <c>Document Type</c>.
        /// </summary>
        ConfigurationContainsDuplicateDocumentTypeDeclaration,

        /// <summary>
        /// Project configuration does not contain any one of the required properties.
        /// </summary>
        ConfigurationDoesNotContainRequiredProperty,
    }
}
