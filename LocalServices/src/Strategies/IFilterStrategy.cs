/*
 * Contract a filter page uses to get its title and action toolbar.
 */
using CoreServices.Base;

namespace LocalServices.Strategies
{
    public interface IFilterStrategy
    {
        string PageTitle { get; }
        ToolBarViewModel GetActionToolBarViewModel();
    }
}
