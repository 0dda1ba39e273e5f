/*
 * Raises OnScanResult with the scanned text; it is obtained from
 * INavigationService.GoToQRCodeScanPage.
 */
using System;

namespace CoreServices
{
    public interface IQRCodeScanStrategy
    {
        event Action<string> OnScanResult;
    }
}
