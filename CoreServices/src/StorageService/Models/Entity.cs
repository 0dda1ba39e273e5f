/*
 * Base class for the stored models, giving each an integer key, a global id and names, plus a
 * display name that is not persisted.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CoreServices.StorageService.Models
{
    public class Entity
    {
        [Key]
        public int ID { get; set; }
        public string GlobalID { get; set; }
        public string Name { get; set; }
        public string NamesTranslated { get; set; }
        [NotMapped]
        public string DisplayName { get; set; }
    }
}
