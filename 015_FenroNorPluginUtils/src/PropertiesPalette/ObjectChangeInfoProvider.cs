/*
 * Reads the change log for project objects and turns it into Properties Editor data: a
 * per-property history table, creation and modification info for the history tab, and whether a
 * property changed after creation. Row ids are mapped to object guids through the project part,
 * and the log is queried by guid, with a fallback to a legacy guid column. Revision rows given to
 * the constructor are parsed once and later inserted as version title rows between changes on the
 * same drawing. Object queries read only rows whose PlantToolsName is 'PET', and literals are
 * quote-doubled before they are placed in SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using log4net;

using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public sealed class ObjectChangeInfoProvider
    {
        private sealed class RevisionRow
        {
            public DateTime DateTime { get; set; }
            public string PnPDrawingGuid { get; set; }
            public string VersionType { get; set; }
            public string VersionNumber { get; set; }
            public string UserName { get; set; }
        }

        private sealed class PropertyChangesHistoryRow
        {
            public string Version { get; set; }
            public string AcquisitionModeValue { get; set; }
            public string Value { get; set; }
            public string DateTime { get; set; }
            public string User { get; set; }
            public string Source { get; set; }
        }

        private readonly IADBProcessor            _changelogDbProcessor;
        private readonly IProjectPart_            _projectPart;
        /// <summary>
        /// Parsed once in the constructor; drawing guids are normalized so they match the
        /// normalized Drawing values of change rows.
        /// </summary>
        private readonly List<RevisionRow> _revisionRows;

        /// <summary>
        /// Column list for the Select call in GetRowGuidsWithChangeHistory.
        /// </summary>
        private static readonly string[] Fields =
        {
            "PnPID", "PropertyName", "NewValue", "AcquisitionModeNewValue",
            "TimeStamp", "ChangeUser", "Status", "Drawing", "GUID", "PnPGuid"
        };

        private const string ChangeLogTableName = "ChangeLog";

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// When true, the finished history list is reversed so the newest entry comes first. It is
        /// read on each request, so it can change between calls.
        /// </summary>
        public bool SortHistoryNewToOld { get; set; }

        public ObjectChangeInfoProvider(IADBProcessor changelogDbProcessor, IProjectPart_ projectPart, DataTable revisionsTable)
        {
            _changelogDbProcessor = changelogDbProcessor;
            _projectPart          = projectPart;
            _revisionRows         = GetRevisionRows(revisionsTable);
        }

        /// <summary>
        /// Returns a header-only table when the object has no change rows, because the row builder
        /// then returns null.
        /// </summary>
        public DataTable GetPropertyChangeHistory(string rowIdString, string propertyName)
        {
            return GetDataTable(GetPropertyChangesHistoryRows(rowIdString, propertyName));
        }

        /// <summary>
        /// Yields one guid per Modified log row, so a guid repeats if its object was modified more
        /// than once; these rows are not filtered by PlantToolsName.
        /// </summary>
        public string[] GetRowGuidsWithChangeHistory()
        {
            var rows       = _changelogDbProcessor.Select(ChangeLogTableName, Fields, new[] { "[Status] = 'Modified'" });
            var changeRows = ConvertToChangeRows(rows);

            return changeRows.Select(o => o.PnPGuid).ToArray();
        }

        /// <summary>
        /// Resolves each id to a guid, queries in batches of OR-ed guid terms, and groups the
        /// results by PnPGuid, putting a null guid under the empty string. An empty input returns
        /// an empty dictionary without any query.
        /// </summary>
        public Dictionary<string, List<PropertyChangeRow>> GetPropertyChangeRows(string[] rowIdStrings)
        {
            if (rowIdStrings.Length == 0)
            {
                return new Dictionary<string, List<PropertyChangeRow>>();
            }

            var changeLogRows = new List<PropertyChangeRow>();

            // Example: 1200 ids give three queries with 500, 500 and 200 guid terms.
            var pieces = SplitList(rowIdStrings.Select(GetRowGuid).ToList(),500);
            foreach (var piece in pieces)
            {
                var guidsForQuery = piece.ConvertAll(o => "PnPGuid = '" + EscapeSqlLiteral(o) + "'");
                if (guidsForQuery.Count > 0)
                {
                    var guidPart = "WHERE PlantToolsName = 'PET' AND (" + string.Join(" OR ", guidsForQuery) + ")";
                    var query    = "SELECT * FROM ChangeLog " + guidPart;
                    var table    = _changelogDbProcessor.ExecuteQuery(query);

                    var rows = ConvertToChangeRows(table);
                    changeLogRows.AddRange(rows);
                }
            }

            return changeLogRows.GroupBy(o => o.PnPGuid).ToDictionary(o => o.Key ?? "", o => o.ToList());
        }

        /// <summary>
        /// Takes the guid of the last change row returned for the object and searches only rows
        /// with that guid; an object with no rows yields an empty value.
        /// </summary>
        public IObjectPropertyInfo GetHistoryTabPropertyInfo(string rowIdString, string propertyName)
        {
            string       propertyValue;
            var objectChanges  = GetObjectChanges(rowIdString);
            var lastChange     = objectChanges.LastOrDefault();
            var guid           = lastChange == null ? "" : lastChange.PnPGuid;

            if (propertyName == $"{ChangeLoggingHistoryProperty.CreatedAt}"
             || propertyName == $"{ChangeLoggingHistoryProperty.CreatedBy}")
            {
                // The last Created row wins: CreatedAt returns its localized time and CreatedBy
                // returns its user.
                var changeLogRow = objectChanges.LastOrDefault(o => (o.PnPGuid ?? "") == guid && o.Status == "Created");
                if (changeLogRow != null)
                {
                    propertyValue = propertyName == $"{ChangeLoggingHistoryProperty.CreatedAt}"
                        ? GetLocalizeDateTimeString(changeLogRow.TimeStamp)
                        : changeLogRow.ChangeUser;
                }
                else
                {
                    propertyValue = "";
                }
            }
            else
            {
                // Any property name other than the creation ones is treated as a modification
                // request. ModifiedAt returns the time, and anything else returns the user.
                var changeLogRow = objectChanges.LastOrDefault(o => o.PnPGuid == guid && RowRepresentsAModifiedProperty(o));
                if (changeLogRow == null)
                {
                    propertyValue = "";
                }
                else
                {
                    propertyValue = propertyName == $"{ChangeLoggingHistoryProperty.ModifiedAt}"
                        ? GetLocalizeDateTimeString(changeLogRow.TimeStamp )
                        : changeLogRow.ChangeUser;
                }
            }

            return new ObjectHistoryInfo(propertyName, propertyValue);
        }

        /// <summary>
        /// Returns true only when the object has a Created row and the last modification of this
        /// property is strictly later; the out values then carry that modification's value and
        /// acquisition mode. Any exception is logged and reported as false with null outputs.
        /// </summary>
        public bool IsChangedSinceCreated(string rowIdString, string propertyName, out string propertyValue, out string propertyAcquisitionModeValue)
        {
            try
            {
                var changeLogRows       = GetObjectChanges(rowIdString);
                var creationChangeLogRow = changeLogRows.Find(o => o.Status == "Created");
                propertyValue = null;
                propertyAcquisitionModeValue = null;
                if (creationChangeLogRow == null)
                {
                    return false;
                }

                // Takes the last matching row in query order, not the row with the latest
                // timestamp.
                var modificationChangeLogRow = changeLogRows.LastOrDefault(o => o.PropertyName == propertyName && RowRepresentsAModifiedProperty(o));
                if (modificationChangeLogRow == null)
                {
                    return false;
                }

                // Both times are formatted with "G" in the current culture and parsed back, so
                // they compare at whole-second precision. If either parse fails, the result is
                // false.
                var creationTime     = GetLocalizeDateTimeString(creationChangeLogRow.TimeStamp );
                var modificationTime = GetLocalizeDateTimeString(modificationChangeLogRow.TimeStamp );
                if (DateTime.TryParse(creationTime,     out var dt1)
                    && DateTime.TryParse(modificationTime, out var dt2)
                    && dt1 < dt2)
                {
                    propertyValue                = modificationChangeLogRow.NewValue;
                    propertyAcquisitionModeValue = modificationChangeLogRow.AcquisitionModeNewValue;
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            propertyValue = null;
            propertyAcquisitionModeValue = null;
            return false;
        }

        /// <summary>
        /// Tries the PnPGuid column first. Only when that returns no rows is the legacy guid from
        /// the project database matched against the GUID column.
        /// </summary>
        private List<PropertyChangeRow> GetObjectChanges(string rowIdString)
        {
            var guid       = GetRowGuid(rowIdString);
            var query      = "SELECT * FROM ChangeLog WHERE PlantToolsName = 'PET' AND PnPGuid = '" + EscapeSqlLiteral(guid) + "'";
            var queryTable = _changelogDbProcessor.ExecuteQuery(query);

            if (queryTable.Rows.Count == 0)
            {
                guid       = GetLegacyGuid(rowIdString);
                query      = "SELECT * FROM ChangeLog WHERE PlantToolsName = 'PET' AND GUID = '" + EscapeSqlLiteral(guid) + "'";
                queryTable = _changelogDbProcessor.ExecuteQuery(query);
            }

            return ConvertToChangeRows(queryTable);
        }

        /// <summary>
        /// Interleaves the property's changes with title rows for the revisions of the drawing
        /// named by the last change row. Example: revisions at 10:00 and 12:00 with changes at
        /// 9:00, 11:00 and 13:00 give change 9:00, title 10:00, change 11:00, title 12:00, change
        /// 13:00. Comparisons are strict, so a change stamped exactly at a revision time appears in
        /// neither window. Revisions are taken in the order of the constructor's table.
        /// </summary>
        private List<PropertyChangesHistoryRow> GetPropertyChangesHistoryRows(string rowIdString, string propertyName)
        {
            var objectChanges = GetObjectChanges( rowIdString);

            var dwgGuid = objectChanges.LastOrDefault()?.Drawing;
            // No change rows means no drawing; returning null here makes GetDataTable return an
            // empty table.
            if (dwgGuid == null)
            {
                return null;
            }

            var revisionList = _revisionRows.Where(o => o.PnPDrawingGuid == dwgGuid).ToList();

            var propertyChanges = objectChanges.Where(o => o.PropertyName == propertyName).ToList();

            var propertyRevisionRows = new List<PropertyChangesHistoryRow>();

            // With no revisions for that drawing, every change of the property is listed in query
            // order.
            if (revisionList.Count == 0)
            {
                propertyRevisionRows.AddRange(propertyChanges.Select(GetPropertyChangesHistoryRow));
            }

            for (var index = 0; index < revisionList.Count; index++)
            {
                var rev  = revisionList[index];
                RevisionRow nrev = null;
                if (index + 1 < revisionList.Count)
                {
                    nrev = revisionList[index + 1];
                }

                // Only the first revision collects the changes made before it.
                if (index == 0)
                {
                    var changes = propertyChanges.Where(o => o.TimeStamp < rev.DateTime).ToList();
                    propertyRevisionRows.AddRange(changes.Select(GetPropertyChangesHistoryRow));
                }

                propertyRevisionRows.Add(GetTitleRow(rev));

                List<PropertyChangeRow> changes1 = nrev == null
                    ? propertyChanges.Where(o => o.TimeStamp > rev.DateTime).ToList()
                    : propertyChanges.Where(o => o.TimeStamp > rev.DateTime && o.TimeStamp < nrev.DateTime).ToList();
                propertyRevisionRows.AddRange(changes1.Select(GetPropertyChangesHistoryRow));
            }

            if (SortHistoryNewToOld)
            {
                propertyRevisionRows.Reverse();
            }

            return propertyRevisionRows;
        }

        /// <summary>
        /// Skips rows with an empty drawing guid. DateTime is read as text and parsed with the
        /// current culture, so an unparsable value throws.
        /// </summary>
        private static List<RevisionRow> GetRevisionRows(DataTable revisionsTable)
        {
            var revisionRows = new List<RevisionRow>();

            if (revisionsTable == null)
            {
                return revisionRows;
            }

            foreach (DataRow row in revisionsTable.Rows)
            {
                var guid = row["PnPDrawingGuid"] as string;
                if (!string.IsNullOrEmpty(guid))
                {
                    var dt = row["DateTime"] as string;

                    var revisionRow = new RevisionRow
                    {
                        PnPDrawingGuid = NormalizeGuid(guid),
                        DateTime       = DateTime.Parse(dt),
                        VersionNumber  = row["VersionNumber"] as string,
                        VersionType    = row["VersionType"]   as string,
                        UserName       = row["UserName"]      as string
                    };

                    revisionRows.Add(revisionRow);
                }
            }

            return revisionRows;
        }

        /// <summary>
        /// Joins tool and trigger with " - " and drops whichever part is empty; for example
        /// ("Tool", "Sync") gives "Tool - Sync" and ("", null) gives "".
        /// </summary>
        public static string BuildSourceText(string tool, string trigger)
        {
            if (string.IsNullOrEmpty(tool))
            {
                return trigger ?? string.Empty;
            }

            if (string.IsNullOrEmpty(trigger))
            {
                return tool;
            }

            return tool + " - " + trigger;
        }

        /// <summary>
        /// Maps raw ChangeLog rows: Drawing must hold a Guid and PnPID an int, TimeStamp is parsed
        /// from text, and Source comes from an optional Function column.
        /// </summary>
        private static List<PropertyChangeRow> ConvertToChangeRows(DataTable changeLogTable)
        {
            var changes = new List<PropertyChangeRow>();

            foreach (DataRow row in changeLogTable.Rows)
            {
                var timestamp = row["TimeStamp"] as string;
                // Formatting the Guid and then normalizing it gives the lowercase, brace-free form
                // used for revision matching.
                var drawing   = string.Format("{0}", (Guid)row["Drawing"]);
                    drawing   = NormalizeGuid(drawing);
                var pnpGuid = row["PnPGuid"]?.ToString();
                var change = new PropertyChangeRow
                {
                    ChangeUser                = row["ChangeUser"]             as string,
                    Drawing                   = drawing,
                    PnPID                     = (int)row["PnPID"],
                    PnPGuid                   = pnpGuid,
                    PropertyName              = row["PropertyName"]           as string,
                    NewValue                  = row["NewValue"]               as string,
                    AcquisitionModeNewValue   = row["AcquisitionModeNewValue"]as string,
                    Status                    = row["Status"]                 as string,
                    Source                    = changeLogTable.Columns.Contains("Function") ? row["Function"] as string : null,
                    TimeStamp                 = DateTime.Parse(timestamp)
                };
                changes.Add(change);
            }

            return changes;
        }

        private static PropertyChangesHistoryRow GetPropertyChangesHistoryRow(PropertyChangeRow change)
        {
            var revisionRow = new PropertyChangesHistoryRow
            {
                Version  = "",
                AcquisitionModeValue = change.AcquisitionModeNewValue,
                Value    = change.NewValue,
                DateTime = GetLocalizeDateTimeString(change.TimeStamp),
                User     = change.ChangeUser,
                Source   = change.Source
            };

            return revisionRow;
        }

        /// <summary>
        /// Builds five columns with localized headers; Source is not copied into the table.
        /// </summary>
        private static DataTable GetDataTable(List<PropertyChangesHistoryRow> propertyRevisionRows)
        {
            object[] GetItems(PropertyChangesHistoryRow row)
            {
                return new object[] {row.Version, row.AcquisitionModeValue, row.Value, row.DateTime, row.User };
            }

            var stringTable = new DataTable();

            stringTable.Columns.Add(PlantToolsResources.ChangeLog_PP_Version);
            stringTable.Columns.Add(PlantToolsResources.ChangeLog_PP_AcquisitionMode);
            stringTable.Columns.Add(PlantToolsResources.ChangeLog_PP_Value);
            stringTable.Columns.Add(PlantToolsResources.ChangeLog_PP_DateTime);
            stringTable.Columns.Add(PlantToolsResources.ChangeLog_PP_User);

            if (propertyRevisionRows == null)
            {
                return stringTable;
            }

            foreach (var row in propertyRevisionRows)
            {
                stringTable.Rows.Add(GetItems(row));
            }

            return stringTable;
        }

        /// <summary>
        /// A title row shows "VersionType VersionNumber" in the version column, with an empty value
        /// and no acquisition mode.
        /// </summary>
        private static PropertyChangesHistoryRow GetTitleRow(RevisionRow revisionRow)
        {
            var row = new PropertyChangesHistoryRow
            {
                Version  = revisionRow.VersionType + " " + revisionRow.VersionNumber,
                Value    = "",
                DateTime = GetLocalizeDateTimeString(revisionRow.DateTime),
                User     = revisionRow.UserName,
            };

            return row;
        }

        /// <summary>
        /// Example: "{AB-CD}" becomes "ab-cd".
        /// </summary>
        private static string NormalizeGuid(string guid)
        {
            return guid.Trim('{','}').ToLower();
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside its quoted SQL literal; null stays null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Any status other than Created or Deleted, including null, counts as a modification.
        /// </summary>
        private static bool RowRepresentsAModifiedProperty(PropertyChangeRow row)
        {
            return row.Status != "Created" && row.Status != "Deleted";
        }

        /// <summary>
        /// A time parsed without a zone has Unspecified kind, which ToLocalTime treats as UTC
        /// before converting.
        /// </summary>
        private static string GetLocalizeDateTimeString(DateTime dateTime)
        {
            return dateTime.ToLocalTime().ToString("G", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A non-integer id yields the empty string instead of a guid.
        /// </summary>
        private string GetRowGuid(string rowIdString)
        {
            if (int.TryParse(rowIdString, out var rowId))
            {
                return _projectPart.GetObjectGuid(rowId);
            }

            return "";
        }

        private string GetLegacyGuid(string rowIdString)
        {
            if (int.TryParse(rowIdString, out var rowId))
            {
                return _projectPart.Database.GetPetGuid(rowId);
            }

            return "";
        }

        /// <summary>
        /// The last chunk holds the remainder, and an empty list gives no chunks.
        /// </summary>
        private static List<List<string>> SplitList(List<string> items, int nSize)
        {
            var list = new List<List<string>>();

            for (var i = 0; i < items.Count; i += nSize)
            {
                list.Add(items.GetRange(i, Math.Min(nSize, items.Count - i)));
            }

            return list;
        }
    }
}
