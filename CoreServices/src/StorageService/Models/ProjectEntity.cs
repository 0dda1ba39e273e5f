using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace CoreServices.StorageService.Models
{
    public class ProjectEntity : Entity
    {
        #region Constructor

        public ProjectEntity()
        {
            // Starts empty so the navigation list is never null on a newly created project.
            DocumentFormEntityList = new List<DocumentFormEntity>();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gibt an ob der Content heruntergeladen wurde bzw. legt dies fest.
        /// </summary>
        public bool ContentDownloaded { get; set; }

        /// <summary>
        /// Gibt an, ob dieses Entity (Projekt bzw. Distribution) nach dem Prozessneustart gelöscht werden soll.
        /// </summary>
        public bool DeleteAfterRestart { get; set; }

        /// <summary>
        /// Die Identification des Projekts.
        /// </summary>
        public string Identification { get; set; }

        /// <summary>
        /// Gibt Acronym des Projektes zurück oder legt diesen fest.
        /// </summary>
        public string Acronym { get; set; }

        /// <summary>
        /// Gibt den aus Acronym und DisplayName zusammengesetzten Namen zurück.
        /// </summary>
        public string FullDisplayName => $"{Acronym} - {DisplayName}";

        /// <summary>
        /// Gibt an ob das Projekt als Favorit betrachtet werden kann.
        /// </summary>
        public bool FavoriteProject { get; set; }

        /// <summary>
        /// Members are stored as JSON in a single column rather than as their own table.
        /// </summary>
        [NotMapped]
        public List<ProjectMember> ProjectMemberList
        {
            // Each get deserializes a new list, so Add or Remove on the result is lost; modify a
            // copy and assign it back to update ProjectMemberListBlobbed.
            get { return !string.IsNullOrEmpty(ProjectMemberListBlobbed) ? JsonConvert.DeserializeObject<List<ProjectMember>>(ProjectMemberListBlobbed) : new List<ProjectMember>(); }
            // Assigning null stores "null", which reads back as a null list rather than an empty
            // one.
            set { ProjectMemberListBlobbed = JsonConvert.SerializeObject(value); }
        }
        public string ProjectMemberListBlobbed { get; set; }

        [NotMapped]
        public List<DistributionGroup> DistributionGroupList
        {
            // Same copy semantics as ProjectMemberList; a missing blob gives an empty list.
            get { return !string.IsNullOrEmpty(DistributionGroupBlobbed) ? JsonConvert.DeserializeObject<List<DistributionGroup>>(DistributionGroupBlobbed) : new List<DistributionGroup>(); }
            set { DistributionGroupBlobbed = JsonConvert.SerializeObject(value); }
        }

        public string DistributionGroupBlobbed { get; set; }

        /// <summary>
        /// Gibt die mit diesem Projekt verbundenen DocumentForms zurück bzw. legt diese fest.
        /// </summary>
        public virtual List<DocumentFormEntity> DocumentFormEntityList { get; set; }

        /// <summary>
        /// Gibt die Auxiliary Template Description zurück oder legt diesen fest.
        /// </summary>
        [NotMapped]
        public string AuxiliaryTemplateDescription { get; set; }

        #endregion
    }
}
