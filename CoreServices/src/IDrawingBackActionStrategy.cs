/*
 * Pluggable back action for the drawing flow, run with the navigation service.
 */
using System.Threading.Tasks;

namespace CoreServices
{
    public interface IDrawingBackActionStrategy
    {
        Task ExecuteAsync(INavigationService navigationService);
    }
}
