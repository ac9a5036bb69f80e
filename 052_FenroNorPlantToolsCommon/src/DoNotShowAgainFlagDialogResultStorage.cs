using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Keeps, per dialog id, the "do not show again" choice of the user and the answer given
    /// then, in the registry (HKCU\Software\FenroNor\PlantTools\GenericDialog\&lt;id&gt;), so that
    /// <see cref="GenericDialog"/> can skip the dialog and return the stored answer. A skip
    /// reminder period ends at its stored date.
    /// </summary>
    public static class DoNotShowAgainFlagDialogResultStorage
    {
        #region Constants

        private const string StorageKey = RegistrySettings.DefaultBasePath + "GenericDialog";
        private const string FlagValue = "DoNotShowAgain";
        private const string ResultValue = "DialogResult";
        private const string SkipUntilValue = "SkipUntil";

        #endregion

        #region Public methods

        /// <summary>
        /// The stored choice of dialog <paramref name="dialogId"/>; a choice whose skip period
        /// has ended counts as none.
        /// </summary>
        public static DoNotShowAgainFlagDialogResult GetDefinition(int dialogId)
        {
            var result = new DoNotShowAgainFlagDialogResult(DialogResult.None, false);
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(GetKeyPath(dialogId), false))
                {
                    if (key == null)
                    {
                        return result;
                    }
                    result.DoNotShowAgainFlag = Convert.ToInt32(key.GetValue(FlagValue, 0)) != 0;
                    result.DlgResult = (DialogResult)Convert.ToInt32(key.GetValue(ResultValue, 0));
                    string skipUntil = key.GetValue(SkipUntilValue) as string;
                    if (result.DoNotShowAgainFlag && !string.IsNullOrEmpty(skipUntil)
                        && DateTime.TryParse(skipUntil, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime until)
                        && DateTime.Now >= until)
                    {
                        result.DoNotShowAgainFlag = false;
                    }
                }
            }
            catch (Exception)
            {
                // Unreadable: the dialog is shown.
            }
            return result;
        }

        /// <summary>
        /// Stores the choice for dialog <paramref name="dialogId"/>; with <paramref name="skipUntil"/>
        /// the dialog comes back after that moment.
        /// </summary>
        public static void Save(int dialogId, DoNotShowAgainFlagDialogResult result, DateTime? skipUntil = null)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(GetKeyPath(dialogId)))
                {
                    key.SetValue(FlagValue, result.DoNotShowAgainFlag ? 1 : 0, RegistryValueKind.DWord);
                    key.SetValue(ResultValue, (int)result.DlgResult, RegistryValueKind.DWord);
                    if (skipUntil.HasValue)
                    {
                        key.SetValue(SkipUntilValue, skipUntil.Value.ToString("o", CultureInfo.InvariantCulture), RegistryValueKind.String);
                    }
                    else
                    {
                        key.DeleteValue(SkipUntilValue, false);
                    }
                }
            }
            catch (Exception)
            {
                // Not stored: the dialog simply comes again.
            }
        }

        /// <summary>
        /// Forgets the choice for dialog <paramref name="dialogId"/>, so that it is shown again.
        /// </summary>
        public static void Remove(int dialogId)
        {
            try
            {
                Registry.CurrentUser.DeleteSubKeyTree(GetKeyPath(dialogId), false);
            }
            catch (Exception)
            {
                // Nothing stored.
            }
        }

        #endregion

        #region Private methods

        private static string GetKeyPath(int dialogId)
        {
            return StorageKey + "\\" + dialogId.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
