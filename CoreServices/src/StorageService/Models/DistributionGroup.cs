/*
 * Plain data holder; ProjectEntity keeps lists of these serialized as JSON text.
 */
namespace CoreServices.StorageService.Models
{
    public class DistributionGroup
    {
        public string GlobalId { get; set; }

        public string NamesTranslated { get; set; }

        public string DisplayName { get; set; }
    }
}
