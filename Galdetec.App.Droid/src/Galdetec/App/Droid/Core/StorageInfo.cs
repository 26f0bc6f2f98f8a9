/*
 * Holds one volume's total, free and available space in bytes.
 */
namespace Galdetec.App.Droid.Core
{
    public class StorageInfo
    {
        public long TotalSpaceBytes { get; set; }
        public long FreeSpaceBytes { get; set; }
        public long AvailableSpaceBytes { get; set; }
    }
}
