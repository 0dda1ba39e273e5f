/*
 * Supplies the local filter page's title and its action toolbar. The toolbar has two gray solid
 * icons, the first bound to the QR code command and the second to the action command, each tagged
 * with a test id. The title and both commands are fixed by the constructor.
 */
using CoreServices.Base;
using CoreServices.Base.Components.ToolBar;
using System.Windows.Input;

namespace LocalServices.Strategies
{
    public class LocalFilterStrategy : IFilterStrategy
    {
        private readonly ICommand _actionCommand;
        private readonly ICommand _qrCodeCommand;
        public string PageTitle { get; }

        public ToolBarViewModel GetActionToolBarViewModel()
        {
            // Matches the download filter toolbar except for the second icon's glyph and its test
            // id.
            return new ToolBarViewModel()
                .AddIcon("\uF029", _qrCodeCommand, "QrCodeButtonTest", FontAwesomeStyle.Solid, TpColors.Gray)
                .AddIcon("\uF00C", _actionCommand, "LocalFilterTest", FontAwesomeStyle.Solid, TpColors.Gray);
        }

        public LocalFilterStrategy(ICommand actionCommand, ICommand qrCodeCommand, string title)
        {
            _actionCommand = actionCommand;
            _qrCodeCommand = qrCodeCommand;
            PageTitle = title;
        }
    }        
}
