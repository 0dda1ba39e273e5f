/*
 * Extends the choosable row with a pair of FontAwesome icons, one for the selected state and one
 * for the unselected state. All seven constructors chain down to the last one, which passes the
 * row data to the ChoosableViewModel base and then stores both icons. An omitted acronym becomes
 * an empty string and omitted commands become null.
 */
using System.Windows.Input;
using CoreServices.Base.Components.ToolBar;

namespace CoreServices.Base
{
    public class IconPickerViewModel : ChoosableViewModel
    {
        public FontAwesomeIcon SelectedIcon { get; protected set; }

        public FontAwesomeIcon NotSelectedIcon { get; protected set; }

        /// <summary>
        /// This overload passes string.Empty to the acronym overload, which adds two null commands
        /// before reaching the full constructor.
        /// </summary>
        public IconPickerViewModel(ViewCellType viewCellType, FontAwesomeIcon selectedIcon,
            FontAwesomeIcon notSelectedIcon,
            string id,
            string displayName) : this(viewCellType, selectedIcon, notSelectedIcon, id, displayName, string.Empty)
        {
        }

        public IconPickerViewModel(ViewCellType viewCellType, FontAwesomeIcon selectedIcon,
            FontAwesomeIcon notSelectedIcon,
            string id,
            string displayName,
            string acronym) : this(viewCellType, selectedIcon, notSelectedIcon, id, displayName, acronym, null, null)
        {
        }

        /// <summary>
        /// In this single-icon form the same icon is used for both states. Once the chained
        /// constructors have run, the row starts with Choose set to true.
        /// </summary>
        public IconPickerViewModel(ViewCellType viewCellType, FontAwesomeIcon icon,
            string id, string displayName,
            ICommand tappedCommand) : this(viewCellType, icon, icon, id, displayName, string.Empty, tappedCommand)
        {
            Choose = true;
        }

        /// <summary>
        /// Passes null for the long press to the overload that takes both commands. That overload
        /// then inserts an empty acronym and reaches the eight-argument constructor.
        /// </summary>
        public IconPickerViewModel(ViewCellType viewCellType, FontAwesomeIcon selectedIcon,
            FontAwesomeIcon notSelectedIcon,
            string id, string displayName,
            ICommand tappedCommand) : this(viewCellType, selectedIcon, notSelectedIcon, id, displayName, tappedCommand,
            null)
        {
        }

        public IconPickerViewModel(ViewCellType viewCellType, FontAwesomeIcon selectedIcon,
            FontAwesomeIcon notSelectedIcon,
            string id, string displayName, ICommand tappedCommand,
            ICommand longPressingCommand) : this(viewCellType, selectedIcon, notSelectedIcon, id, displayName,
            string.Empty, tappedCommand, longPressingCommand)
        {
        }

        /// <summary>
        /// Adds only a null long-press command before calling the full constructor.
        /// </summary>
        public IconPickerViewModel(ViewCellType viewCellType, FontAwesomeIcon selectedIcon,
            FontAwesomeIcon notSelectedIcon,
            string id, string displayName, string acronym, ICommand tappedCommand) : this(viewCellType, selectedIcon,
            notSelectedIcon, id, displayName, acronym, tappedCommand, null)
        {
        }

        public IconPickerViewModel(ViewCellType viewCellType, FontAwesomeIcon selectedIcon,
            FontAwesomeIcon notSelectedIcon,
            string id, string displayName, string acronym, ICommand tappedCommand, ICommand longPressingCommand) : base(
            viewCellType, id, displayName, acronym, tappedCommand, longPressingCommand)
        {
            this.SelectedIcon = selectedIcon;
            this.NotSelectedIcon = notSelectedIcon;
        }
    }
}
