/*
 * Back action for drawing pages that pops the current page, passing true, and returns that task.
 */
using System.Threading.Tasks;
using CoreServices;

namespace LocalServices.Strategies
{
    public class GoBackDrawingStrategy : IDrawingBackActionStrategy
    {
        public Task ExecuteAsync(INavigationService navigationService)
        {
            return navigationService.PopPageAsync(true);
        }
    }
}
