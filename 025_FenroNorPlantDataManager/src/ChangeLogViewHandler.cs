/*
 * Builds the change-log view from two project sources: the change-log table and the revisions
 * database. Each change row becomes a record with the drawing's title and the versions and
 * revisions dated just before and just after the change. The loaded list is cached in
 * _changeViewRecords and is rebuilt lazily. GetData rebuilds it when it is null, GetTreeRoot
 * rebuilds it on request, and Refresh clears it. GetData flattens the cached records into a
 * DataTable for the grid, and GetPnpId looks up an id in the same cache. Drawing ids from all
 * three sources pass through NormalizeGuid so they compare as equal strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FenroNor.AcPlant.ChangeLog;
using FenroNor.ElriTor;
using FenroNor.PlantReporterCommon.Revisions;
using DevExpress.XtraTreeList;
using System.Data;
using System.IO;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantDataManager
{
    internal sealed class ChangeLogViewHandler : ViewHandlerBase
    {
        /// <summary>
        /// Column name of the change GUID, used both when reading the change-log table and when
        /// building the grid table.
        /// </summary>
        public const string GuidField = "GUID";
        
        private readonly ProjectManager _projectManager;

        /// <summary>
        /// Null means not loaded yet or cleared by Refresh; GetPnpId assumes it has already been
        /// filled through GetData or GetTreeRoot(true).
        /// </summary>
        private List<ChangeViewRecord> _changeViewRecords;

        public ChangeLogViewHandler(ProjectPartManager projectPartManager)
            : base(projectPartManager, DataViewType.ChangeLog)
        {
            _projectManager = projectPartManager.ProjectManager;
        }

        internal override string Name => PlantToolsResources.ChangeLog_View;

        internal override string DisplayName => PlantToolsResources.ChangeLog_View;

        internal override DataViewControlType ControlType => DataViewControlType.ChangeLogGridView;
        
        /// <summary>
        /// Loads only when the cache is empty, then builds a fresh DataTable on every call.
        /// </summary>
        internal DataView GetData()
        {
            if (_changeViewRecords == null)
            {
                Reload();
            }

            return new DataView(GetChangeLogDataTable());
        }

        /// <summary>
        /// With refreshRoot false the cache is left as it is, even if it is null. The tree always
        /// gets a root node and one child node, both labelled with DisplayName.
        /// </summary>
        internal override TreeListNode GetTreeRoot(bool refreshRoot, TreeList treeList)
        {
            if (refreshRoot)
            {
                Reload();
            }
        
            treeList.Nodes.Clear();
            TreeListNode treeRootNode = treeList.AppendNode(null, null);
            treeRootNode[0] = DisplayName;
            treeList.AppendNode(null, treeRootNode)[0] = DisplayName;
            
            return treeRootNode;
        }
        
        /// <summary>
        /// Reloading is deferred to the next GetData or GetTreeRoot(true) call.
        /// </summary>
        internal override void Refresh()
        {
            _changeViewRecords = null;
        }

        /// <summary>
        /// Rereads both sources in full; nothing from the previous load is kept.
        /// </summary>
        private void Reload()
        {
            var changeRecords = GetChangeRecords();
            var revisionRecords = GetRevisionRecords();

            _changeViewRecords = GetChangeViewRecords(changeRecords, revisionRecords);
        }

        /// <summary>
        /// Guid must be in normalized form (lowercase, no braces), since stored GUIDs were
        /// normalized on load. Returns the PnPID of the last matching record in list order;
        /// Enumerable.Last throws when nothing matches.
        /// </summary>
        internal int GetPnpId(string guid)
        {
            var first = _changeViewRecords.Last(o => o.ChangeRecord.GUID == guid);
            return first.ChangeRecord.PnPID;
        }
        
        private DataTable GetChangeLogDataTable()
        {
            // Values are returned positionally, so their order must stay in step with the
            // Columns.Add calls below.
            object[] GetFieldValues(ChangeViewRecord record)
            {
                return new object[] {
                    record.ChangeRecord.PnPID,
                    record.ChangeRecord.GUID,
                    record.ChangeRecord.Drawing,
                    record.ChangeRecord.User,
                    record.ChangeRecord.ChangeUser,
                    record.ChangeRecord.TimeStamp,
                    record.ChangeRecord.Status,
                    record.ChangeRecord.ClassName,
                    record.ChangeRecord.PropertyName,
                    record.ChangeRecord.NewValue,
                    record.ChangeRecord.OldValue,
                    record.ChangeRecord.AcquisitionModeNewValue,
                    record.ChangeRecord.AcquisitionModeOldValue,
                    record.ChangeRecord.Tag,
                    record.ChangeRecord.Function,
                    record.ChangeRecord.ObjectType,
                    record.ChangeRecord.ProjectPart,
                    record.ChangeRecord.PlantToolsName,
                    record.DWGName,
                    record.VersionRevision_Before,
                    record.VersionRevision_After
                };
            }
            
            // Columns are added without a type, so they get the default string type and values
            // such as PnPID and TimeStamp are held as text.
            var dataTable = new DataTable();
            dataTable.Clear();
            dataTable.Columns.Add("PnPID");
            dataTable.Columns.Add(GuidField);
            dataTable.Columns.Add("Drawing");
            dataTable.Columns.Add("User");
            dataTable.Columns.Add("ChangeUser");
            dataTable.Columns.Add("TimeStamp");
            dataTable.Columns.Add("Status");
            dataTable.Columns.Add("ClassName");
            dataTable.Columns.Add("PropertyName");
            dataTable.Columns.Add("NewValue");
            dataTable.Columns.Add("OldValue");
            dataTable.Columns.Add("AcquisitionModeNewValue");
            dataTable.Columns.Add("AcquisitionModeOldValue");
            dataTable.Columns.Add("Tag");
            dataTable.Columns.Add("Function");
            dataTable.Columns.Add("ObjectType");
            dataTable.Columns.Add("ProjectPart");
            dataTable.Columns.Add("PlantToolsName");
            dataTable.Columns.Add("DWGName");
            dataTable.Columns.Add("VersionRevision_Before");
            dataTable.Columns.Add("VersionRevision_After");
            
            foreach (var record in _changeViewRecords)
            {
                dataTable.Rows.Add(GetFieldValues(record));
            }
            
            return dataTable;
        }

        private List<ChangeViewRecord> GetChangeViewRecords(List<ChangeRecord> changeRecords, List<RevisionRecord> revisionRecords)
        {
            // Maps each normalized drawing id to its title. A later drawing with the same id
            // overwrites the earlier one.
            Collection<DrawingFileProjectItem> dt = PrjPartMng.GetDrawings();
            // Создаем словарь для быстрого поиска
            var dictionary = new Dictionary<string, string>();
            
            foreach (var child in dt)
            {
                dictionary[NormalizeGuid(child.Id)] = child.Title;
            }
            
            // Группируем записи по Drawing 
            var groupedByDrawing = changeRecords.GroupBy(o => o.Drawing).
                ToDictionary(o => o.Key, o => o.ToList());
            
            var resultRecords = new List<ChangeViewRecord>();
            
            // The title lookup is done once per drawing group, and the result is shared by all
            // changes of that drawing.
            foreach (var keyPair in groupedByDrawing)
            {
                string titleValue = null;
                // Ищем в нашем словаре
                if (dictionary.TryGetValue(keyPair.Key, out string foundTitle))
                {
                    titleValue = foundTitle;
                }
                
                foreach (var changeRecord in keyPair.Value)
                {
                    // Добавляем проверку ревизии и версии по обоим записям
                    var changeFullDateTime = changeRecord.TimeStamp;
                    // Before: the last "V" and last "R" entries in list order for this drawing
                    // that are strictly older than the change.
                    var versionRecord = revisionRecords.LastOrDefault(o =>
                        o.VersionType == "V" && o.PnPDrawingGuid == changeRecord.Drawing && o.DateTime < changeFullDateTime);
                    var revisionRecord = revisionRecords.LastOrDefault(o =>
                        o.VersionType == "R" && o.PnPDrawingGuid == changeRecord.Drawing && o.DateTime < changeFullDateTime);
                    
                    var changeViewRecord = new ChangeViewRecord { ChangeRecord = changeRecord };
                    
                    changeViewRecord.VersionRevision_Before = GetVersionRevision(versionRecord, revisionRecord);
                    
                    // After: the first "V" and "R" entries in list order that are strictly newer;
                    // an entry with exactly the change's timestamp counts as neither. Example: V1
                    // at 10:00, R1 at 11:00 and V2 at 13:00 with a change at 12:00 give Before
                    // "v1, R1" and After "v2".
                    versionRecord = revisionRecords.FirstOrDefault(o =>
                       o.VersionType == "V" && o.PnPDrawingGuid == changeRecord.Drawing && o.DateTime > changeFullDateTime);
                    revisionRecord = revisionRecords.FirstOrDefault(o =>
                       o.VersionType == "R" && o.PnPDrawingGuid == changeRecord.Drawing && o.DateTime > changeFullDateTime);
                    
                    changeViewRecord.VersionRevision_After = GetVersionRevision(versionRecord, revisionRecord);
                    
                    // Устанавливаем найденное значение
                    changeViewRecord.DWGName = "";
                    // Changes whose drawing is not among the project drawings keep an empty
                    // DWGName.
                    if (titleValue != null)
                    {
                        changeViewRecord.DWGName = titleValue;
                    }
                    
                    resultRecords.Add(changeViewRecord);
                }
            }

            return resultRecords;

            // Both present gives version type lowercased, then the number, a comma, and the
            // revision type as stored, e.g. "v3, R2". A single record is lowercased, e.g. "r2".
            // Neither gives an empty string.
            string GetVersionRevision(RevisionRecord versionRecord, RevisionRecord revisionRecord)
            {
                if (versionRecord != null && revisionRecord != null)
                {
                    return $"{versionRecord.VersionType.ToLower()}{versionRecord.VersionNumber}, {revisionRecord.VersionType}{revisionRecord.VersionNumber}";
                }

                if (versionRecord != null)
                {
                    return versionRecord.VersionType.ToLower() + versionRecord.VersionNumber;
                }

                if (revisionRecord != null)
                {
                    return revisionRecord.VersionType.ToLower() + revisionRecord.VersionNumber;
                }

                return "";
            }
        }

        private List<ChangeRecord> GetChangeRecords()
        {
            return GetChangeRecords(GetChangeLogTable());
        }

        private List<RevisionRecord> GetRevisionRecords()
        {
            return GetRevisionRecords(GetRevisionsTable(_projectManager));
        }

        private DataTable GetChangeLogTable()
        {
            // Opened with the project folder and credentials on every reload.
            var changeLog = new ChangeLog(_projectManager.ProjectFolder, _projectManager.User, _projectManager.Password);
            return changeLog.GetAsDataTable();
        }

        /// <summary>
        /// Returns null when no handler could be created; GetRevisionRecords treats that as an
        /// empty revision list.
        /// </summary>
        private static DataTable GetRevisionsTable(ProjectManager project)
        {
            var handler = GetRevisionsHandler(project);

            if (handler == null)
            {
                return null;
            }

            try
            {
                return handler.GetRevisionsTable();
            }
            finally
            {
                // The handler is disposed whether reading succeeds or throws.
                handler.Dispose();
            }
        }

        private static RevisionsHandler GetRevisionsHandler(ProjectManager project)
        {
            // The revisions database is expected under the "ACPlantTools" folder of the project.
            var databasePath = Path.Combine(project.ProjectFolder, "ACPlantTools");

            try
            {
                var revisionDatabase = new RevisionsHandler(databasePath, null, project.ProjectFolder, project.User, project.Password);
                    
                // The project Revisions database is usually registered when the PlantReporter application starts.
                //  However, if PlantDataManager is used without starting PlantReporter,  the Revision database must be
                //  registered here (if not already done).
                Manager.RegisterRevisionDatabase(project, true);
                return revisionDatabase;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static List<ChangeRecord> GetChangeRecords(DataTable dataTable)
        {
            var result = new List<ChangeRecord>();

            foreach (DataRow row in dataTable.Rows)
            {
                // TimeStamp is stored as text and is parsed below with DateTime.Parse under the
                // current culture; a null or unparsable value throws.
                var timeStampValue = row["TimeStamp"] as string;
                // An empty Drawing cell gives an empty drawing id, which matches no drawing or
                // revision.
                var drawingValue = row["Drawing"] is DBNull ? "" : $"{(Guid)row["Drawing"]}";
                
                drawingValue = NormalizeGuid(drawingValue);

                // Rows without a change GUID are dropped, since the GUID is what GetPnpId searches
                // on.
                if (row[GuidField] is DBNull) continue;
                var guidValue = $"{(Guid)row[GuidField]}";
                
                guidValue = NormalizeGuid(guidValue);

                var changeRecord = new ChangeRecord
                {
                    ChangeUser = row["ChangeUser"] as string,
                    User = row["User"] as string,
                    Drawing = drawingValue,
                    PnPID = (int)row["PnPID"],
                    GUID = guidValue,
                    PropertyName = row["PropertyName"] as string,
                    NewValue = row["NewValue"] as string,
                    OldValue = row["OldValue"] as string,
                    AcquisitionModeNewValue = row["AcquisitionModeNewValue"] as string,
                    AcquisitionModeOldValue = row["AcquisitionModeOldValue"] as string,
                    Status = row["Status"] as string,
                    TimeStamp = DateTime.Parse(timeStampValue!),
                    ClassName = row["ClassName"] as string,
                    Function = row["Function"] as string,
                    ObjectType = row["ObjectType"] as string,
                    PCName = row["PCName"] as string,
                    PlantToolsName = row["PlantToolsName"] as string,
                    ProjectPart = row["ProjectPart"] as string,
                    Tag = row["Tag"] as string
                };

                result.Add(changeRecord);
            }

            return result;
        }
        
        /// <summary>
        /// Revision rows with no drawing GUID are skipped, because they could never match a
        /// change's drawing.
        /// </summary>
        private static List<RevisionRecord> GetRevisionRecords(DataTable revisionsTable)
        {
            var result = new List<RevisionRecord>();

            if (revisionsTable == null)
            {
                return result;
            }

            foreach (DataRow row in revisionsTable.Rows)
            {
                var pnPDrawingGuidValue = row["PnPDrawingGuid"] as string;
                
                if (string.IsNullOrEmpty(pnPDrawingGuidValue)) continue;
                
                var dateTimeValue = row["DateTime"] as string;

                var revisionRecord = new RevisionRecord
                {
                    PnPDrawingGuid = NormalizeGuid(pnPDrawingGuidValue),
                    DateTime = DateTime.Parse(dateTimeValue!),
                    VersionNumber = row["VersionNumber"] as string,
                    VersionType = row["VersionType"] as string
                };

                result.Add(revisionRecord);
            }

            return result;
        }
        
        /// <summary>
        /// Trims braces from both ends and lowercases, e.g. "{AB12-CD}" becomes "ab12-cd". A null
        /// argument throws.
        /// </summary>
        private static String NormalizeGuid(String guid)
        {
            return guid.Trim(new char[] { '{', '}' }).ToLower() ;
        }

        /// <summary>
        /// One versioning entry of a drawing: VersionType "V" or "R" selects which column slot it
        /// fills.
        /// </summary>
        private sealed class RevisionRecord
        {
            public DateTime DateTime { get; set; }
            public string PnPDrawingGuid { get; set; }
            public string VersionType { get; set; }
            public string VersionNumber { get; set; }
        }

        private sealed class ChangeRecord
        {
            public int PnPID { get; set; }
            public string ProjectPart { get; set; }

            public string PlantToolsName { get; set; }
            
            public string Function { get; set; }

            public string PropertyName { get; set; }
            public string NewValue { get; set; }
            public string OldValue { get; set; }
            
            public string AcquisitionModeOldValue { get; set; }
            
            public string AcquisitionModeNewValue { get; set; }
            public string Tag { get; set; }
            public DateTime TimeStamp { get; set; }
            public string Drawing { get; set; }
            public string User { get; set; }

            public string ChangeUser { get; set; }
            
            public string Status { get; set; }
            public string ObjectType { get; set; }
            public string GUID { get; set; }
            public string PCName { get; set; }

            public string ClassName { get; set; }
        }

        /// <summary>
        /// Pairs a change with values worked out at load time: drawing title and surrounding
        /// version/revision labels.
        /// </summary>
        private sealed class ChangeViewRecord
        {
            public ChangeRecord ChangeRecord { get; set; }
            
            public string VersionRevision_Before { get; set; }
            public string VersionRevision_After { get; set; }
            public string DWGName { get; set; }
        }
    }
}
