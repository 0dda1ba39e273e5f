/*
 * Builds a toolbar as a list of item view models through chainable AddItem, AddIcon and AddText
 * calls that return the same instance. Each add creates Items on first use and calls Show. It also
 * gets the item's font family from the IFontService resolved through CoreServices.IoC, based on
 * the item's FontAwesome style. AddIcon and AddText wrap the two protected AddItem overloads,
 * which differ in whether the colour is fixed to white or passed in.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CoreServices.Base.Components.ToolBar;

namespace CoreServices.Base
{
    public class ToolBarViewModel : BaseComponentViewModel
    {
        public ObservableCollection<ToolBarItemViewModel> Items { get; set; }

        public ToolBarViewModel()
        {
            // The toolbar is visible from construction, even though Items is still null.
            Show();
        }

        protected ToolBarViewModel AddItem(string title, ICommand command, string automationId = "",
            FontAwesomeStyle fontAwesomeFont = FontAwesomeStyle.Solid)
        {
            // The first add creates the collection and calls Show again, so a toolbar hidden after
            // construction becomes visible once it gets its first item.
            if (Items == null)
            {
                Items = new ObservableCollection<ToolBarItemViewModel>();
                Show();
            }

            Items.Add(new ToolBarItemViewModel
            {
                Title = title,
                TapCommand = command,
                AutomationId = automationId,
                Style = fontAwesomeFont,
                FontFamily = CoreServices.IoC.Get<IFontService>().GetFontName(fontAwesomeFont),
                Color = TpColors.White
            });

            return this;
        }

        public ToolBarViewModel AddItem(string title, string icon, ICommand command, string automationId = "")
        {
            if (Items == null)
            {
                Items = new ObservableCollection<ToolBarItemViewModel>();
                Show();
            }

            // Only this overload fills Icon, and it uses the Solid style and white colour.
            Items.Add(new ToolBarItemViewModel
            {
                Title = title,
                Icon = icon,
                AutomationId = automationId,
                TapCommand = command,
                Style = FontAwesomeStyle.Solid,
                FontFamily = CoreServices.IoC.Get<IFontService>().GetFontName(FontAwesomeStyle.Solid),
                Color = TpColors.White
            });

            return this;
        }

        protected ToolBarViewModel AddItem(string title, ICommand command, TpColors color, string automationId = "",
            FontAwesomeStyle fontAwesomeFont = FontAwesomeStyle.Solid)
        {
            if (Items == null)
            {
                Items = new ObservableCollection<ToolBarItemViewModel>();
                Show();
            }

            Items.Add(new ToolBarItemViewModel
            {
                Title = title,
                AutomationId = automationId,
                TapCommand = command,
                Style = fontAwesomeFont,
                FontFamily = CoreServices.IoC.Get<IFontService>().GetFontName(fontAwesomeFont),
                Color = color
            });

            return this;
        }

        /// <summary>
        /// Inserta un un icon del set FontAwesome. Utiliza un el valor Decimal del icono
        /// </summary>
        /// <param name="icon">Icono del tipo FontAwesomeIcon.XXXX</param>
        /// <param name="command">Command para ejecutar en el Tap</param>
        /// <param name="automationId">Id de automatizacion</param>
        /// <returns>ToolBarViewModel</returns>
        public ToolBarViewModel AddIcon(string icon, ICommand command, string automationId = "",
            FontAwesomeStyle style = FontAwesomeStyle.Solid, TpColors color = TpColors.PrimaryOnDarkColor)
        {
            // The icon string travels as the item Title, not as Icon. For example, AddIcon(icon,
            // cmd) gives a Solid item coloured PrimaryOnDarkColor.
            return AddItem(icon, command, color, automationId, style);
        }

        public ToolBarViewModel AddText(string title, ICommand command, string automationId = "")
        {
            // Passes FontAwesomeStyle.None, so the font family is whatever IFontService returns
            // for None, and the colour is white.
            return AddItem(title, command, automationId, FontAwesomeStyle.None);
        }
    }
}
