/*
 * Describes one choosable filter-criteria cell that carries a selected value, display text, text
 * color, icon style, field kind and a remove command. All six constructors lead into the last one.
 * Shorter overloads fill in an empty acronym and null tap or long-press commands where they omit
 * them. The last one passes everything to the ChoosableViewModel base and uses the translation
 * service once, to fetch the localized "all" label that AreCriteriaSelected compares against.
 */
using System.Windows.Input;
using CoreServices;
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using CoreServices.VMs;
using LocalServices.VMs.Pages;

namespace LocalServices.VMs.Components
{
    public class FilterCriteriaViewModel : ChoosableViewModel
    {
        /// <summary>
        /// Set once at construction from the "FilterPageAll" key and read on every
        /// AreCriteriaSelected evaluation, so the label is never localized again.
        /// </summary>
        private readonly string
            _filterAll; // Translate earlier to not need to call localize method for each property change

        public string SelectedCriteria
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string Text
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public TpColors TextColor
        {
            get { return GetValue<TpColors>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Declared with new, so it hides the base class's Style member; code that holds this
        /// object through a ChoosableViewModel reference reaches the base member instead of this
        /// one.
        /// </summary>
        public new FontAwesomeStyle Style
        {
            get { return GetValue<FontAwesomeStyle>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// False when SelectedCriteria matches the stored localized "all" label and true for any
        /// other text, so choosing the "all" entry counts as no criteria selected; the attribute
        /// ties it to SelectedCriteria, its only changing input.
        /// </summary>
        [DependsOn(nameof(SelectedCriteria))]
        public bool AreCriteriaSelected
        {
            get { return SelectedCriteria.IsNot(_filterAll); }
        }

        public FieldKind FieldKind { get; set; }

        public System.Windows.Input.ICommand RemoveCriteriaCommand { get; set; }
        
        /// <summary>
        /// Shortest overload: passes an empty acronym to the overload below, which in turn adds a
        /// null tap command before reaching the full constructor.
        /// </summary>
        public FilterCriteriaViewModel(ViewCellType cellType, string id,
                                       string displayName, ITranslationService translationService) : this(cellType, id,
                                                                                              displayName,
                                                                                              string.Empty,
                                                                                              translationService)
        {
        }

        public FilterCriteriaViewModel(ViewCellType cellType, string id,
                                       string displayName, string acronym,
                                       ITranslationService translationService) : this(cellType, id, displayName, acronym,
                                                                         null, translationService)
        {
        }

        /// <summary>
        /// Routes through the two-command overload, so the long-press command ends up null and the
        /// acronym empty.
        /// </summary>
        public FilterCriteriaViewModel(ViewCellType cellType, string id,
                                       string displayName, ICommand tappedCommand,
                                       ITranslationService translationService) : this(cellType, id, displayName,
                                                                         tappedCommand, null, translationService)
        {
        }

        public FilterCriteriaViewModel(ViewCellType cellType, string id,
                                       string displayName, ICommand tappedCommand, ICommand longPressingCommand,
                                       ITranslationService translationService) : this(cellType, id, displayName,
                                                                         string.Empty, tappedCommand,
                                                                         longPressingCommand, translationService)
        {
        }

        public FilterCriteriaViewModel(ViewCellType cellType, string id,
                                       string displayName, string acronym,
                                       ICommand tappedCommand, ITranslationService translationService) : this(cellType, id, displayName,
                                                                                         acronym, tappedCommand, null,
                                                                                         translationService)
        {
        }

        /// <summary>
        /// Every other overload ends here; the base receives the cell data and both commands, and
        /// the "all" label is localized only after the base constructor has run.
        /// </summary>
        public FilterCriteriaViewModel(ViewCellType cellType, string id,
                                       string displayName, string acronym,
                                       ICommand tappedCommand, ICommand longPressingCommand,
                                       ITranslationService translationService) : base(cellType, id, displayName,
                                                                                      acronym, tappedCommand,
                                                                                      longPressingCommand)
        {
            // _filterAll is readonly, so this is the only place it gets a value; a null
            // translation service makes construction throw here.
            _filterAll = translationService.Localize("FilterPageAll");
        }
    }
}
