using System;

namespace CoreServices.Interfaces.Exception
{
    /// <summary>
    /// Carries no message or data; the type alone names the failure.
    /// </summary>
    public class UpgradeRequiredException : System.Exception
    {
        public UpgradeRequiredException() : base() { }
    }
}
