/*
 * Builds a machine identifier from WMI disk data. It takes the text after the last backslash of
 * the PNPDeviceId of two disks: the first one Win32_DiskDrive reports and the one holding the
 * Windows system directory. One disk, or two equal values, gives a single segment; otherwise the
 * result is "first\os". AreHardwareIdsEqual counts two identifiers as matching when they share any
 * non-empty segment. An identifier therefore still matches after one of its two disks changes.
 */
using System;
using System.IO;
using System.Management;

#pragma warning disable CA1305 // Specify IFormatProvider

namespace FenroNor.Swp
{
    public class HardwareIdUtils
    {
        private const string PNPDeviceId = "PNPDeviceId";
        private const string Win32_DiskDrive = "Win32_DiskDrive";

        public static string GenerateHardwareId()
        {
            string firstDiskHwdId = GetFirstDiskHwdId();
            string osDiskHwdId = GetOSDiskHwdId();

            // When both lookups return null, this returns null.
            if (firstDiskHwdId == osDiskHwdId)
            {
                return firstDiskHwdId;
            }

            // Example: "ABC" and "XYZ" give "ABC\XYZ". string.Format writes a null as empty text,
            // so a missing first disk gives "\XYZ".
            return string.Format("{0}\\{1}", firstDiskHwdId, osDiskHwdId);
        }

        /// <summary>
        /// Example: "ABC\XYZ" against "XYZ" shares "XYZ", so the result is true. Unless the two are
        /// equal, both must be non-null, because Split is called on each.
        /// </summary>
        public static bool AreHardwareIdsEqual(string hwdId1, string hwdId2)
        {
            if (hwdId1 == hwdId2)
            {
                return true;
            }

            var parts1 = hwdId1.Split('\\');
            var parts2 = hwdId2.Split('\\');

            foreach (var part1 in parts1)
            {
                foreach (var part2 in parts2)
                {
                    // Empty segments are skipped, so "\XYZ" and "\QQQ" do not match on their empty
                    // first parts.
                    if (!string.IsNullOrEmpty(part1) && part1 == part2)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Example: "A\B\C" gives "C". Input that is empty or has no backslash gives an empty
        /// string.
        /// </summary>
        private static string GetLastPartFromDiskId(string diskId)
        {
            if (!string.IsNullOrEmpty(diskId))
            {
                int backslashIndex = diskId.LastIndexOf('\\');

                if (backslashIndex != -1)
                {
                    return diskId.Substring(backslashIndex + 1);
                }
            }

            return string.Empty;
        }

        private static string GetFirstDiskHwdId()
        {
            SelectQuery sq = new SelectQuery(Win32_DiskDrive);

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(sq))
            {
                using (ManagementObjectCollection collection = searcher.Get())
                {
                    using (ManagementObjectCollection.ManagementObjectEnumerator enumerator =
                            collection.GetEnumerator())
                    {
                        // Only the first object WMI enumerates is used, and no disk at all gives
                        // null.
                        if (enumerator.MoveNext())
                        {
                            ManagementBaseObject mo = enumerator.Current;
                            object mbo = mo.GetPropertyValue(PNPDeviceId);
                            if (mbo != null)
                            {
                                return GetLastPartFromDiskId(mbo.ToString());
                            }
                        }
                    }
                }
            }
            return null;
        }

        private static string GetOSDiskHwdId()
        {
            try
            {
                // Example: a system directory on drive C gives root "C:\", which is trimmed to
                // "C:" as WMI expects for the LogicalDisk DeviceID.
                string pathRoot = Path.GetPathRoot(Environment.SystemDirectory);
                string diskDriveLetter = pathRoot.TrimEnd(new[] { '\\' });
                // The doubled braces are literal braces in string.Format, not placeholders.
                string partitionQueryText = string.Format("ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{0}'}} WHERE ResultClass=Win32_DiskPartition", diskDriveLetter);

                using (var partitionSearcher = new ManagementObjectSearcher(partitionQueryText))
                {
                    foreach (var partitionWmi in partitionSearcher.Get())
                    {
                        string diskQueryText = string.Format("ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='{0}'}} WHERE ResultClass=Win32_DiskDrive", partitionWmi["DeviceID"]);
                        using (var diskSearcher = new ManagementObjectSearcher(diskQueryText))
                        {
                            foreach (var disk in diskSearcher.Get())
                            {
                                string mgmDiskId = disk[PNPDeviceId].ToString();
                                // The first disk found under the first partition is the answer,
                                // and the loops end there.
                                return GetLastPartFromDiskId(mgmDiskId);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
