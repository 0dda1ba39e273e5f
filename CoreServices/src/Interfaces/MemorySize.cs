/*
 * Holds a size in bytes with its kilo, mega and giga units derived once at construction. Every
 * unit is divided by 1024 from the one below with integer truncation.
 */
using VelvoNia.Common;
using System.Collections.Generic;

namespace CoreServices.Interfaces
{
    public class MemorySize : ValueObject
    {
        public long Bytes { get; }

        public long KiloBytes { get; }

        public long MegaBytes { get; }
        
        public long GigaBytes { get; }

        /// <summary>
        /// Example: 1536 bytes gives 1 kilobyte and 0 megabytes.
        /// </summary>
        public MemorySize(ulong bytes)
        {
            Bytes = (long)bytes;
            KiloBytes = Bytes / 1024;
            MegaBytes = KiloBytes / 1024;
            GigaBytes = MegaBytes / 1024;
        }

        public MemorySize(long bytes)
        {
            Bytes = bytes;
            KiloBytes = Bytes / 1024;
            MegaBytes = KiloBytes / 1024;
            GigaBytes = MegaBytes / 1024;
        }

        /// <summary>
        /// The three larger units follow from Bytes, so two sizes with equal Bytes yield equal
        /// sequences.
        /// </summary>
        protected override IEnumerable<object> GetAtomicValues()
        {
            yield return Bytes;
            yield return KiloBytes;
            yield return MegaBytes;
            yield return GigaBytes;
        }
    }
}
