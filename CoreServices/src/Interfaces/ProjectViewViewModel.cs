/*
 * Adds a background colour and a download flag to the base view model, with constructor overloads
 * that forward their arguments to the matching base constructors.
 */
using CoreServices.Base;
using System.Windows.Input;

namespace CoreServices.Interfaces
{
    public class ProjectViewViewModel : ChoosableViewModel
    {
        public enum ColorDefinition
        {
            Highlighted,
            Normal
        }

        /// <summary>
        /// A plain auto-property that, unlike BgColor, bypasses GetValue and SetValue.
        /// </summary>
        public bool SomethingToDownload { get; set; }
        
        /// <summary>
        /// Stored through the base GetValue and SetValue; the protected setter routes outside
        /// changes through SetBgColor.
        /// </summary>
        public string BgColor
        {
            get => GetValue<string>();
            protected set => SetValue(value);
        }

        public void SetBgColor(ColorDefinition cd)
        {
            // Stores the enum member name, so the value is either 'Highlighted' or 'Normal'.
            BgColor = cd.ToString();
        }

        public ProjectViewViewModel(ViewCellType cellType, string id, string displayName) 
            : base(cellType, id, displayName) { }

        public ProjectViewViewModel(ViewCellType cellType, string id, string displayName, string acronym) 
            : base(cellType, id, displayName, acronym) { }

        public ProjectViewViewModel(
            ViewCellType cellType,
            string id,
            string displayName,
            string acronym,
            ICommand tappedCommand) 
            : base(cellType, id, displayName, acronym, tappedCommand) { }

        public ProjectViewViewModel(
            ViewCellType cellType,
            string id,
            string displayName,
            string acronym,
            ICommand tappedCommand,
            ICommand longPressingCommand)
            : base(cellType, id, displayName, acronym, tappedCommand, longPressingCommand) { }
    }
}
