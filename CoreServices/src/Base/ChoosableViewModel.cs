/*
 * Holds one selectable list row: cell type, id, display name, acronym, optional tap and long-press
 * commands, a bindable Choose flag and an untyped Payload. Five constructor overloads chain into
 * the six-argument one. A missing acronym becomes an empty string and missing commands become
 * null.
 */
using System;
using System.Windows.Input;
using CoreServices.Base.Components.ToolBar;

namespace CoreServices.Base
{
    public class ChoosableViewModel : BaseViewModel
    {
        public ICommand TappedCommand { get; protected set; }

        public ICommand LongPressingCommand { get; protected set; }

        public ViewCellType CellType { get; protected set; }

        public string DisplayName { get; protected set; }

        public string Acronym { get; protected set; }

        public string Id { get; protected set; }

        // Indica si el elemento es elegible o no
        public bool Choosable
        {
            get
            {
                // Only the four picker cell types count as choosable, and any other ViewCellType
                // yields false. Choose can still be set on such rows.
                return CellType == ViewCellType.FullPicker ||
                       CellType == ViewCellType.NormalPicker ||
                       CellType == ViewCellType.NormalIconPicker ||
                       CellType == ViewCellType.FullIconPicker;
            }
        }

        /// <summary>
        /// Choose lives in the base value store through GetValue/SetValue, while the other members
        /// are auto-properties.
        /// </summary>
        public bool Choose
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Callers can attach any object to the row here; nothing in this class reads it.
        /// </summary>
        public object Payload { get; set; }

        public ChoosableViewModel(ViewCellType cellType, string id, string displayName) : this(cellType, id, displayName,
            String.Empty, null, null)
        {
        }

        public ChoosableViewModel(ViewCellType cellType, string id, string displayName,
            string acronym) : this(cellType, id, displayName, acronym, null, null)
        {
        }

        public ChoosableViewModel(ViewCellType cellType, string id, string displayName, ICommand tappedCommand) : this(
            cellType, id, displayName,
            String.Empty, tappedCommand, null)
        {
        }

        public ChoosableViewModel(ViewCellType cellType, string id, string displayName, ICommand tappedCommand,
            ICommand longPressingCommand) : this(cellType, id, displayName,
            String.Empty, tappedCommand, longPressingCommand)
        {
        }

        public ChoosableViewModel(ViewCellType cellType, string id, string displayName,
            string acronym,
            ICommand tappedCommand) : this(cellType, id, displayName,
            acronym, tappedCommand, null)
        {
        }

        /// <summary>
        /// Every other overload ends here, and the arguments are stored as given with no null
        /// checks.
        /// </summary>
        public ChoosableViewModel(ViewCellType cellType, string id, string displayName,
            string acronym,
            ICommand tappedCommand,
            ICommand longPressingCommand)
        {
            this.CellType = cellType;
            this.Id = id;
            this.DisplayName = displayName;
            this.Acronym = acronym;
            this.TappedCommand = tappedCommand;
            this.LongPressingCommand = longPressingCommand;
        }
    }
}
