/*
 * Supplies Environment.TickCount masked to the range 0 to Int32.MaxValue.
 */
using System;

namespace VelvoNia.Common
{
    [Preserve]
    public sealed class GetSystemTicks : IGetSystemTicks
    {
        /// <summary>
        /// The mask clears the sign bit, so a wrapped negative count becomes a small positive
        /// number.
        /// </summary>
        public int TickCount => Environment.TickCount & Int32.MaxValue;
    }
}
