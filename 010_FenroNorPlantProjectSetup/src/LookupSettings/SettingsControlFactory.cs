/*
 * Builds the settings editor for one lookup source, along with the settings object it edits. The
 * paths "PnId" and "Piping" give a project-data control. Any other path must be an existing file,
 * and its lowercased extension selects a CSV, Excel, SQLite or UDL control. The ref settings is
 * replaced by a new object of the matching type when it is null or of another type, then named and
 * handed to the control. Each control's two events are re-raised through the factory's own events.
 */
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.LookupSettings
{
    public class SettingsControlFactory
    {
        public event EventHandler NotifyHasChanges;
        public event EventHandler NotifyColumnChanges;

        /// <summary>
        /// The field keeps the last control built, so the null check at the end of Create also sees
        /// controls from earlier calls on the same factory.
        /// </summary>
        private UserControl _dataSourceControl;

        public UserControl Create(string name, string path, ref ASLSettings settings)
        {
            if (path == "PnId" || path == "Piping")
            {
                // The as-cast covers both a null argument and settings of another type; e.g. a
                // CsvSLSettings passed with path "Piping" is discarded and replaced with a new
                // ProjectDataSLSettings.
                if (settings == null || settings as ProjectDataSLSettings == null)
                {
                    settings = new ProjectDataSLSettings();
                }
                // The name is set after any replacement, so the object given to the control and
                // returned through ref carries it.
                settings.Name = name;
                    
                ProjectDataControl pDataControl = new ProjectDataControl(path, settings as ProjectDataSLSettings);
                // Removing before adding leaves one subscription per handler on the new control.
                pDataControl.NotifyHasChanges -= OnHasChanges;
                pDataControl.NotifyHasChanges += OnHasChanges;
                pDataControl.NotifyColumnChanges -= OnColumnChanges;
                pDataControl.NotifyColumnChanges += OnColumnChanges;
                _dataSourceControl = pDataControl;
            }
            else
            {
                // A missing file returns null at once and leaves the caller's settings untouched.
                if (System.IO.File.Exists(path) == false)
                {
                    return null;
                }

                // Lowercased so that ".CSV" or ".XLSX" match the cases below; any other extension
                // builds nothing.
                string extension = System.IO.Path.GetExtension(path).ToLower();

                switch (extension)
                {
                    case ".csv":
                        if (settings == null || settings as CsvSLSettings == null)
                        {
                            settings = new CsvSLSettings();
                        }
                        settings.Name = name;
                            
                        CsvDataControl csvControl = new CsvDataControl(path, settings as CsvSLSettings);
                        csvControl.NotifyHasChanges -= OnHasChanges;
                        csvControl.NotifyHasChanges += OnHasChanges;
                        csvControl.NotifyColumnChanges -= OnColumnChanges;
                        csvControl.NotifyColumnChanges += OnColumnChanges;
                        _dataSourceControl = csvControl;
                        break;
                    case ".xlsx":
                        if (settings == null || settings as ExcelSLSettings == null)
                        {
                            settings = new ExcelSLSettings();
                        }
                        settings.Name = name;
                            
                        ExcelDataControl excelControl = new ExcelDataControl(path, settings as ExcelSLSettings);
                        excelControl.NotifyHasChanges -= OnHasChanges;
                        excelControl.NotifyHasChanges += OnHasChanges;
                        excelControl.NotifyColumnChanges -= OnColumnChanges;
                        excelControl.NotifyColumnChanges += OnColumnChanges;
                        _dataSourceControl = excelControl;
                        break;
                    // These four extensions share the SQLite settings type and control.
                    case ".dcf":
                    case ".db3":
                    case ".db":
                    case ".sqlite":
                        if (settings == null || settings as SQLiteSLSettings == null)
                        {
                            settings = new SQLiteSLSettings();
                        }
                        settings.Name = name;

                        SQLiteDataControl sqliteControl = new SQLiteDataControl(path, settings as SQLiteSLSettings);
                        sqliteControl.NotifyHasChanges -= OnHasChanges;
                        sqliteControl.NotifyHasChanges += OnHasChanges;
                        sqliteControl.NotifyColumnChanges -= OnColumnChanges;
                        sqliteControl.NotifyColumnChanges += OnColumnChanges;
                        _dataSourceControl = sqliteControl;
                        break;
                    case ".udl":
                        if (settings == null || settings as UDLSLSettings == null)
                        {
                            settings = new UDLSLSettings();
                        }
                        settings.Name = name;

                        OLEDBDataControl oled = new OLEDBDataControl(path, settings as UDLSLSettings);
                        oled.NotifyHasChanges -= OnHasChanges;
                        oled.NotifyHasChanges += OnHasChanges;
                        oled.NotifyColumnChanges -= OnColumnChanges;
                        oled.NotifyColumnChanges += OnColumnChanges;
                        _dataSourceControl = oled;
                        break;
                }
            }

            // Settings is set to null only when no control is held, which tells the caller that
            // nothing was built.
            if (_dataSourceControl == null)
            {
                settings = null;
            }
            return _dataSourceControl;
        }

        /// <summary>
        /// The forwarded events carry the factory as sender, not the control that raised them.
        /// </summary>
        private void OnHasChanges(object sender, EventArgs e)
        {
            FireNotifyHasChangesEvent();
        }

        private void OnColumnChanges(object sender, EventArgs e)
        {
            FireNotifyColumnChangesEvent();
        }

        #region Events
        private void FireNotifyHasChangesEvent()
        {
            NotifyHasChanges?.Invoke(this, EventArgs.Empty);
        }

        private void FireNotifyColumnChangesEvent()
        {
            NotifyColumnChanges?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
