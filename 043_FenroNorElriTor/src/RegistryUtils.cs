/*
 * Reads, writes and deletes values under one registry subkey, by default a fixed path under the
 * current user hive; both the base key and the subkey path can be changed between calls.
 */
using System;
using Microsoft.Win32;

// ReSharper disable once CheckNamespace

namespace FenroNor.ElriTor
{
    public class RegistryUtils
    {
        private string subKey = @"Software\FenroNor";

        public string SubKey
        {
            get { return subKey; }
            set { subKey = value; }
        }

        private Microsoft.Win32.RegistryKey baseRegistryKey = Microsoft.Win32.Registry.CurrentUser;

        public RegistryKey BaseRegistryKey
        {
            get { return baseRegistryKey; }
            set { baseRegistryKey = value; }
        }

        /// <summary>
        /// The value name is upper-cased before lookup, as Write does; returns null when either the
        /// subkey or the value does not exist.
        /// </summary>
        public object Read(string KeyName)
        {
            RegistryKey rk = this.baseRegistryKey.OpenSubKey(this.subKey);
            if (rk == null)
                return null;
            else
                return rk.GetValue(KeyName.ToUpper());
        }

        /// <summary>
        /// CreateSubKey opens the subkey or creates it if it is missing, so writing works on a
        /// fresh profile; failures surface as exceptions, not as a false return.
        /// </summary>
        public bool Write(string KeyName, object Value)
        {
            this.baseRegistryKey.CreateSubKey(this.subKey).SetValue(KeyName.ToUpper(), Value);
            return true;
        }

        public bool DeleteKey(string KeyName)
        {
            RegistryKey rk = this.baseRegistryKey.CreateSubKey(subKey);
            if (rk == null)
                return true;
            rk.DeleteValue(KeyName);
            return true;
        }

        /// <summary>
        /// Deletes the subkey and everything below it only if it exists, so a second call does
        /// nothing.
        /// </summary>
        public bool DeleteSubKeyTree()
        {
            RegistryKey rk = this.baseRegistryKey;
            if (rk.OpenSubKey(this.subKey) != null)
                rk.DeleteSubKeyTree(this.subKey);
            return true;
        }

        /// <summary>
        /// Returns 0 when the subkey is absent rather than throwing; ValueCount behaves the same
        /// way.
        /// </summary>
        public int SubKeyCount()
        {
            RegistryKey rk = this.baseRegistryKey.OpenSubKey(this.subKey);
            if (rk != null)
                return rk.SubKeyCount;
            else
                return 0;
        }

        public int ValueCount()
        {
            RegistryKey rk = this.baseRegistryKey.OpenSubKey(this.subKey);
            if (rk != null)
                return rk.ValueCount;
            else
                return 0;
        }
    }
}
