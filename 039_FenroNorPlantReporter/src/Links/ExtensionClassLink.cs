/*
 * Registers an external extension link for one link configuration on a plant database's external
 * links manager, and removes it again on disposal. The constructor maps each class column to its
 * external column, and each extension key to its external column and its sync mode. It then drops
 * any link already defined under the same name, adds the new one and marks the status Success. Any
 * exception is stored in the status and followed by cleanup. Cleanup removes the link only when
 * the status is Success, so a link that was never added is never removed.
 */
using PlantLinkConfig = FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PluginUtils.PlantLink;
using System;
using System.Collections.Generic;

namespace FenroNor.PlantReporter.Links
{
    class ExtensionClassLink : IDisposable
    {
        private readonly PlantLinkConfig.LinkConfiguration _linkConfig = null;
        /// <summary>
        /// Success is set only as the last step after the link is added, and CleanUp reads it to
        /// decide whether there is a link to remove.
        /// </summary>
        private readonly DataLinkStatus _status = new DataLinkStatus();

        private readonly IDatabase_ _db = null;

        /// <summary>The name the link is added under (and removed by).</summary>
        private string _extLinkName;

        public ExtensionClassLink(PlantLinkConfig.LinkConfiguration linkConfig, IDatabase_ db)
        {
            try
            {
                _linkConfig = linkConfig;
                _db = db;

                // i is still 0 when the name is built, so the name is the Id followed by "-0"; for
                // example, Id "L1" gives "L1-0".
                int i = 0;

                IExternalLinksManager linksMng = _db.ExternalLinksManager;

                Dictionary<String, String> linkedcolumns = new Dictionary<string, string>();
                foreach (PlantLinkConfig.LinkedColumnInfo colInfo in linkConfig.LinkedColumns)
                {
                    // Dictionary.Add throws on a repeated class column, and the catch below turns
                    // that into an error in the status.
                    linkedcolumns.Add(colInfo.ClassColumn, colInfo.ExternalColumn);
                }

                // Add the mapping of the extension columns
                Dictionary<String, String> extensioncolumns = new Dictionary<string, string>();

                // Additionally, store sync mode per extension column (alias → SyncMode)
                Dictionary<String, FenroNor.ElriTor.Enums.SyncMode> extensionSyncModes
                    = new Dictionary<string, FenroNor.ElriTor.Enums.SyncMode>();

                foreach (PlantLinkConfig.ExtensionColumnInfo colInfo in linkConfig.ExtensionColumns)
                {
                    // A null or empty alias falls back to the external column; for example, an
                    // alias of "" with external column "TAG" gives the key "TAG". Two columns
                    // ending up with the same key make Add throw.
                    string key = string.IsNullOrEmpty(colInfo.Alias) ? colInfo.ExternalColumn : colInfo.Alias;
                    extensioncolumns.Add(key, colInfo.ExternalColumn);
                    extensionSyncModes.Add(key, colInfo.SyncMode);
                }
                _extLinkName = linkConfig.Id + "-" + (i++).ToString();

                // Removing an existing definition first keeps the add below from meeting a link
                // already registered under this name.
                if (linksMng.IsExternalExtensionLinkDefined(_extLinkName))
                {
                    linksMng.RemoveExternalExtensionLink(_extLinkName);
                }
                string dataSource = linkConfig.DataSource.DataSourceFileNameInternal;

                var linkInfo = new ExtensionLinkInfo(linkConfig.Name, _extLinkName, dataSource, linkConfig.ClassName, linkConfig.ClassType, linkConfig.DataSource.ExternalTableName, linkedcolumns, extensioncolumns, false, PathVariablesUtilities.PathVariables, linkConfig.InternalFileName, linkConfig.Id, extensionSyncModes);

                linksMng.AddExternalExtensionLink(linkInfo);

                _status.Status = Status.Success;
            }
            catch (Exception e)
            {
                _status.Error = e;                  
                CleanUp();
            }
        }

        public void Dispose()
        {
            CleanUp();
        }

        private void CleanUp()
        {
            try
            {
                if (_status.Status == Status.Success)
                {
                    // Removal errors are swallowed, so Dispose does not throw from here.
                    _db.ExternalLinksManager.RemoveExternalExtensionLink(_extLinkName);
                }
            }
            catch (Exception e)
            {
                
            }
        }
    }
}
