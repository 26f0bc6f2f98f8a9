/*
 * Reports app identity, RAM and storage figures for the device on Android, extending
 * DeviceInfoProviderBase. The constructor reads memory through ActivityManager and measures the
 * internal data directory and the public external storage directory with StatFs, storing each
 * result once. Every memory and storage property returns that snapshot, so a fresh instance is
 * needed to see current figures. AppVersion and Identifier instead query the PackageManager on
 * every read.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Galdetec.App.Core.Helpers;

namespace Galdetec.App.Droid.Core
{
    public class DeviceInfoProvider : DeviceInfoProviderBase
    {
        private readonly ActivityManager activityManager;
        /// <summary>
        /// Filled once by GetMemoryInfo in the constructor; AvailMem, TotalMem and LowMemory are
        /// read from it later without refreshing.
        /// </summary>
        private readonly ActivityManager.MemoryInfo memInfo;
        private readonly StorageInfo internalStorageInfo;
        private readonly StorageInfo removableStorageInfo;

        public DeviceInfoProvider()
        {
            activityManager = (ActivityManager)Application.Context.GetSystemService(Context.ActivityService);
            memInfo = new ActivityManager.MemoryInfo();
            // Must run before any memory property is read, since the MemoryInfo object holds no
            // figures until it is filled here.
            activityManager.GetMemoryInfo(memInfo);
            internalStorageInfo = GetStorageInformation(Android.OS.Environment.DataDirectory.Path);
            removableStorageInfo = GetStorageInformation(Android.OS.Environment.GetExternalStoragePublicDirectory("").ToString());
        }


        public override string AppVersion
        {
            get
            {
                try
                {
                    var context = Application.Context;
                    return context.PackageManager.GetPackageInfo(context.PackageName, Android.Content.PM.PackageInfoFlags.MetaData).VersionName;
                }
                catch
                {
                    // Any failure in the package lookup yields null; Identifier below has no such
                    // guard, so the same failure there reaches the caller.
                    return null;
                }
            }
        }

        public override string Identifier
        {
            get
            {
                var context = Application.Context;
                return context.PackageManager.GetPackageInfo(context.PackageName, Android.Content.PM.PackageInfoFlags.MetaData).PackageName;
            }
        }

        // Phone Memory in bytes
        public override long AvailableMainMemory
        {
            get
            {
                return memInfo.AvailMem;
            }
        }

        public override long TotalMainMemory
        {
            get
            {
                return memInfo.TotalMem;
            }
        }

        public override bool IsLowMainMemory
        {
            get
            {
                return memInfo.LowMemory;
            }
        }

        public long TotalInternalStorage
        {
            get
            {
                return internalStorageInfo.TotalSpaceBytes;
            }
        }

        public long FreeInternalStorage
        {
            get
            {
                return internalStorageInfo.FreeSpaceBytes;
            }
        }

        public long AvailableInternalStorage
        {
            get
            {
                return internalStorageInfo.AvailableSpaceBytes;
            }
        }

        public long TotalRemovableExternalStorage
        {
            get
            {
                return removableStorageInfo.TotalSpaceBytes;
            }
        }

        public override long AvailableRemovableExternalStorage
        {
            get
            {
                return removableStorageInfo.AvailableSpaceBytes;
            }
        }

        public long FreeRemovableExternalStorage
        {
            get
            {
                return removableStorageInfo.FreeSpaceBytes;
            }
        }

        /// <summary>
        /// Builds a StorageInfo for the file system holding path by multiplying StatFs block counts
        /// by the block size. Available counts only blocks usable by the app, while Free also
        /// includes blocks reserved for the system, so Available is at most Free.
        /// </summary>
        private StorageInfo GetStorageInformation(string path)
        {
            StorageInfo info = new StorageInfo();
            //Get the Android build SDK version and make the check to see if the build version is less than 18
            Android.OS.StatFs stat = new Android.OS.StatFs(path);
            long Total;
            long Free;
            long Available;
            // SdkInt is an enum, so it is cast to int to compare with API level 18, where the Long
            // getters exist.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 18)
            {
                //This is the new implentation in recent SDK versions
                var blockSize = stat.BlockSizeLong;
                Total = stat.BlockCountLong * stat.BlockSizeLong;
                Available = stat.AvailableBlocksLong * stat.BlockSizeLong;
                Free = stat.FreeBlocksLong * stat.BlockSizeLong;
            }
            else
            {
                //This was the deprecated method which is only used if the build version is less than 18 i.e BuildVersionCodes.JellyBeanMr2
                Total = (long)stat.BlockCount * (long)stat.BlockSize;
                // Each int operand is widened before multiplying so the products cannot wrap:
                // 1,000,000 blocks of 4096 bytes give 4,096,000,000, beyond int's limit of about
                // 2.1 billion.
                Available = (long)stat.AvailableBlocks * (long)stat.BlockSize;
                Free = (long)stat.FreeBlocks * (long)stat.BlockSize;
            }
            info.TotalSpaceBytes = Total;
            info.AvailableSpaceBytes = Available;
            info.FreeSpaceBytes = Free;
            return info;
        }
    }
}
