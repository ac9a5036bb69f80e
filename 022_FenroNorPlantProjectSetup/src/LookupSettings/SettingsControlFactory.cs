/*
 * Builds the settings editor control that matches a lookup data source and hands back settings of
 * the matching type through the ref parameter. The sentinel paths "PnId" and "Piping" yield a
 * project picklist control. Any other path must name an existing file whose lower-cased extension
 * selects a CSV, Excel, SQLite-style or UDL control. Each built control's change events are
 * relayed through the factory's own events with the factory as sender, so a listener needs only
 * the factory subscription.
 */
using System.IO;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantProjectSetup.LookupSettings
{
    public class SettingsControlFactory
    {
        /// <summary>
        /// Reset at the start of each Create call; holds the control last built. Controls built
        /// earlier stay subscribed and still relay their events.
        /// </summary>
        UserControl _dataSourceControl;

        #region Public Methods

        public UserControl Create(string name, string path, ref ASLSettings settings)
        {
            _dataSourceControl = null;
            // These two values are matched before any file check, so they are never treated as
            // file paths.
            if (path == @"PnId" || path == "Piping")
            {
                // Settings of another type are replaced by a fresh empty object, dropping what the
                // caller passed; the name is then set on whichever object is used.
                if (settings == null || settings as ProjectDataSLSettings == null)
                    settings = new ProjectDataSLSettings();
                settings.Name = name; 
                ProjectDataControl cntrl = new ProjectDataControl(path, settings as ProjectDataSLSettings);
                // Removing each handler before adding it keeps one subscription per event.
                cntrl.NotifyHasChanges -= OnHasChanges;
                cntrl.NotifyHasChanges += OnHasChanges;
                cntrl.NotifyColumnChanges -= OnColumnChanges;
                cntrl.NotifyColumnChanges += OnColumnChanges;
                _dataSourceControl = cntrl;
            }
            else
            { 
                // A missing file returns null at once, before settings is replaced or cleared, so
                // the caller's object stays as passed.
                if(!File.Exists(path))
                    return null;
            
                // Lower-casing makes the match case-insensitive; for example "Data.CSV" selects
                // the CSV branch.
                string extension = Path.GetExtension(path).ToLower();
                
                switch (extension)
                {
                    case ".csv":
                    {
                        if (settings == null || settings as CsvSLSettings == null)
                            settings = new CsvSLSettings();
                        settings.Name = name;
                        CsvDataControl cntrl = new CsvDataControl(path, settings as CsvSLSettings);
                        cntrl.NotifyHasChanges -= OnHasChanges;
                        cntrl.NotifyHasChanges += OnHasChanges;
                        cntrl.NotifyColumnChanges -= OnColumnChanges;
                        cntrl.NotifyColumnChanges += OnColumnChanges;
                        _dataSourceControl = cntrl;
                        break;
                    }
                    case ".xlsx":
                    {
                        if (settings == null || settings as ExcelSLSettings == null)
                            settings = new ExcelSLSettings();
                        settings.Name = name;
                        ExcelDataControl cntrl = new ExcelDataControl(path, settings as ExcelSLSettings);
                        cntrl.NotifyHasChanges -= OnHasChanges;
                        cntrl.NotifyHasChanges += OnHasChanges;
                        cntrl.NotifyColumnChanges -= OnColumnChanges;
                        cntrl.NotifyColumnChanges += OnColumnChanges;
                        _dataSourceControl = cntrl;
                        break;
                    }
                    // Four extensions share the SQLite control.
                    case ".dcf":
                    case ".db3":
                    case ".db":
                    case ".sqlite":
                    {
                        if (settings == null || settings as SQLiteSLSettings == null)
                            settings = new SQLiteSLSettings();
                        settings.Name = name;
                        SQLiteDataControl cntrl = new SQLiteDataControl(path, settings as SQLiteSLSettings);
                        cntrl.NotifyHasChanges -= OnHasChanges;
                        cntrl.NotifyHasChanges += OnHasChanges;
                        cntrl.NotifyColumnChanges -= OnColumnChanges;
                        cntrl.NotifyColumnChanges += OnColumnChanges;
                        _dataSourceControl = cntrl;
                        break;
                    }
                    case ".udl":
                    {
                        if (settings == null || settings as UDLSLSettings == null)
                            settings = new UDLSLSettings();
                        settings.Name = name;
                        OLEDBDataControl cntrl = new OLEDBDataControl(path, settings as UDLSLSettings);
                        cntrl.NotifyHasChanges -= OnHasChanges;
                        cntrl.NotifyHasChanges += OnHasChanges;
                        cntrl.NotifyColumnChanges -= OnColumnChanges;
                        cntrl.NotifyColumnChanges += OnColumnChanges;
                        _dataSourceControl = cntrl;
                        break;
                    }
                }
            }
            // This field is cleared at the start of each call, so with an unknown extension no
            // control is returned. settings is set to null when no control has been built in
            // this call.
            if (_dataSourceControl == null)
                settings = null;
            return _dataSourceControl;
        }

        #endregion

        #region EventSupport

        /// <summary>
        /// The relay handlers re-raise a control's event as the factory's event with the factory as
        /// sender, so the originating control is not passed on.
        /// </summary>
        private void OnHasChanges(object sender, System.EventArgs e)
        {
            FireNotifyHasChangesEvent();
        }

        private void OnColumnChanges(object sender, System.EventArgs e)
        {
            FireNotifyColumnChangesEvent();
        }

        private void FireNotifyHasChangesEvent()
        {
            NotifyHasChanges?.Invoke(this, System.EventArgs.Empty);
        }

        private void FireNotifyColumnChangesEvent()
        {
            NotifyColumnChanges?.Invoke(this, System.EventArgs.Empty);
        }

        public event System.EventHandler NotifyHasChanges;
        public event System.EventHandler NotifyColumnChanges;
        
        #endregion
    }
}
