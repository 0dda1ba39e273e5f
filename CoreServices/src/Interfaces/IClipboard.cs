/*
 * Puts text on the clipboard asynchronously.
 */
using System.Threading.Tasks;

namespace CoreServices.Interfaces
{
    public interface IClipboard
    {
        Task SetTextAsync(string text);
    }
}
