/*
 * Checks whether external storage has more than 50 MB available, and returns null when the check
 * itself fails.
 */
using System;
using Android.OS;
using Quality.Interfaces;

namespace Quality.Droid.Components
{
    public class StorageFreeSpace : IStorageFreeSpace
    {
        public bool? IsFreeSpace()
        {
            try
            {
                var externalMemoryAvailable = GetFreeSpaceInMb();
                return externalMemoryAvailable > 50;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return null;
            }
        }

        private long GetFreeSpaceInMb()
        {
            var externalStat = new StatFs(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath);
            // Available blocks times block size gives bytes, and dividing by 1048576 gives whole
            // megabytes; for example, 25600 blocks of 4096 bytes gives 100.
            var externalMemoryAvailable = (long)externalStat.AvailableBlocksLong * (long)externalStat.BlockSizeLong / 1048576;
            return externalMemoryAvailable;
        }
    }
}
