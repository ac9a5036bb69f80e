/*
 * Links the queries setup node to the shared QueriesSettings, passing apply and reset on to it
 * while keeping change and error state in local flags. QueriesProjectContext opens a plant project
 * from the current project file path only when first needed. It reads class definitions and
 * relationship types from the P&ID or piping database, for example to list the classes related to
 * a chosen class. QueriesFilterSource gives a DevExpress filter editor column and parameter
 * definitions that are added one at a time. It exposes no row data or row criteria.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using FenroNor.PlantProjectSetup.PlantProjectSetup.Controls;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using DevExpress.Data.Filtering;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <inheritdoc />
    /// <summary>
    /// Helper class for queries setup configuration node handling
    /// </summary>
    public class DataNodeQueriesSetup : DataNodeTree
    {
        /// <summary>
        /// Resolved through LogHelper on each access rather than stored in a field.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Current queries config
        /// </summary>
        public QueriesSettings QueriesSettings
        {
            // Read from SettingsManager on every access, so it always follows the instance the
            // manager holds at that moment.
            get { return SettingsManager.Instance.Queries; }
        }

        /// <inheritdoc />
        public override bool IsChanged()
        {
            // Reports only the local flag set through SetIsChanged, not the change state of
            // QueriesSettings.
            return _isChanged;
        }

        public void SetIsChanged(bool isChanged)
        {
            _isChanged = isChanged;
        }

        public bool GetIsChanged()
        {
            return _isChanged;
        }

        /// <inheritdoc />
        public override bool ContainsErrors()
        {
            // A set error flag returns true at once. Otherwise the first direct child with
            // HasErrors makes the result true.
            if (!_hasError)
            {
                if (HasChildren)
                {
                    foreach (DataNodeTree child in Children)
                    {
                        if (child.HasErrors)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            return _hasError;
        }

        public void SetHasError(bool hasError)
        {
            _hasError = hasError;
        }

        public bool GetHasError()
        {
            return _hasError;
        }

        /// <inheritdoc />
        public override bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            try
            {
                // With no Queries settings the node reports no changes. Otherwise the ref flag is
                // handed straight to QueriesSettings.ApplyChanges.
                return SettingsManager.Instance.Queries?.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave) ?? false;
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown with a bare throw, so the caller still
                // gets the original exception and stack trace.
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        
        /// <inheritdoc />
        public override void ResetChanges()
        {
            // If either the manager or its Queries settings is missing, reset does nothing.
            if (SettingsManager.Instance == null)
            {
                return;
            }
            SettingsManager.Instance.Queries?.Reset();
        }
        
        /// <summary>
        /// Determines if node is enabled
        /// </summary>
        /// <returns></returns>
        public override bool GetIsEnabled()
        {
            return _isEnabled;
        }

        /// <summary>
        /// Set if node is enabled
        /// </summary>
        /// <param name="value"></param>
        public override void SetIsEnabled(bool value)
        {
            _isEnabled = value;
        }

        private bool _isEnabled = true;
        private bool _isChanged = false;
        private bool _hasError = false;
    }

    /// <summary>
    /// Wraps one plant project that is opened on first use and must be disposed to release it.
    /// After Dispose, the next Project access opens a new project.
    /// </summary>
    internal sealed class QueriesProjectContext : IDisposable
    {
        private PlantProject_ _project;

        private static ILog Log { get { return LogHelper.Log(); } }

        public IPlantProject_ Project
        {
            get
            {
                // Opened on first access. If loading returns null, the field stays null and every
                // later access tries again.
                if (_project == null)
                {
                    _project = LoadPlantProject();
                }

                return _project;
            }
        }

        private PlantProject_ LoadPlantProject()
        {
            // Without a project file path no project is opened, and every lookup below then gives
            // null or an empty list.
            var projectFilePath = PlantProject_.ProjectFilePath;
            if (string.IsNullOrEmpty(projectFilePath))
            {
                return null;
            }

            var dir = PlantProjectSetupOPCMappings.GetDirectory();
            // The directory from PlantProjectSetupOPCMappings.GetDirectory is combined with the
            // folder of the assembly that holds this class. A null folder falls back to an empty
            // string, which leaves the path relative.
            var path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetAssembly(GetType()).Location) ?? string.Empty, dir);

            return new PlantProject_(projectFilePath, path, new SignIn(), true, true);
        }

        public IProjectPart_ GetProjectPart(ProjectQueryClassMode mode)
        {
            var project = Project;
            if (project == null)
            {
                return null;
            }

            // Only Pid selects the P&ID part; every other mode gets the piping part.
            return mode == ProjectQueryClassMode.Pid
                ? project.PnIdProjectPart
                : project.PipingProjectPart;
        }

        public IDatabase_ GetDatabase(ProjectQueryClassMode mode)
        {
            return GetProjectPart(mode)?.Database;
        }

        public IClassDefinition GetClassDefinition(ProjectQueryClassMode mode, string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }

            try
            {
                // Lookup failures are logged and turned into null, so callers only need a null
                // check.
                return GetDatabase(mode)?.GetClassDefinition(className);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Lists the names of classes linked by a relationship to leafClassName or to any of its
        /// base classes. Example: take A with base class B, and relationships (Owner B, Owned X)
        /// and (Owner Y, Owned A). The result is X and Y. A relationship (Owner A, Owned B) lies
        /// wholly inside the hierarchy and adds nothing.
        /// </summary>
        public List<string> GetRelatedClassNames(ProjectQueryClassMode mode, string leafClassName)
        {
            var relatedClassNames = new List<string>();

            try
            {
                var leafClass = GetDatabase(mode)?.GetClassDefinition(leafClassName);
                if (leafClass == null)
                {
                    return relatedClassNames;
                }

                var relationshipTypes = GetRelationshipTypes(mode);
                if (relationshipTypes == null || relationshipTypes.Count == 0)
                {
                    return relatedClassNames;
                }

                var hierarchyNames = new HashSet<string>(StringComparer.Ordinal);
                // Walks up BaseClass to the root, so relationships declared on any ancestor also
                // count.
                for (var current = leafClass; current != null; current = current.BaseClass)
                {
                    hierarchyNames.Add(current.Name);
                }

                foreach (var relationshipType in relationshipTypes)
                {
                    // Entries with a null type or an empty owner or owned name are skipped.
                    if (string.IsNullOrEmpty(relationshipType?.Owner) || string.IsNullOrEmpty(relationshipType.Owned))
                    {
                        continue;
                    }

                    // The name on the far side is added only when exactly one end of the
                    // relationship lies in the hierarchy.
                    if (hierarchyNames.Contains(relationshipType.Owner) && !hierarchyNames.Contains(relationshipType.Owned))
                    {
                        relatedClassNames.Add(relationshipType.Owned);
                    }
                    else if (hierarchyNames.Contains(relationshipType.Owned) && !hierarchyNames.Contains(relationshipType.Owner))
                    {
                        relatedClassNames.Add(relationshipType.Owner);
                    }
                }

                // Duplicates are removed with ordinal comparison, then the list is sorted
                // case-insensitively in the current culture.
                relatedClassNames = relatedClassNames
                    .Distinct(StringComparer.Ordinal)
                    .OrderBy(o => o, StringComparer.CurrentCultureIgnoreCase)
                    .ToList();
            }
            catch (Exception ex)
            {
                // On failure the list built so far is returned, possibly partial and unsorted,
                // instead of throwing.
                Log.Error(ex.Message, ex);
            }

            return relatedClassNames;
        }

        private List<ACPRelationshipType> GetRelationshipTypes(ProjectQueryClassMode mode)
        {
            // If the requested database has no relationship types, the other database is tried:
            // Pid falls back to P3d, and any other mode falls back to Pid.
            var relationshipTypes = GetDatabase(mode)?.ACPDatabase?.RelationshipTypes?.RelationshipTypes;
            if (relationshipTypes == null || relationshipTypes.Count == 0)
            {
                var fallbackMode = mode == ProjectQueryClassMode.Pid
                    ? ProjectQueryClassMode.P3d
                    : ProjectQueryClassMode.Pid;
                relationshipTypes = GetDatabase(fallbackMode)?.ACPDatabase?.RelationshipTypes?.RelationshipTypes;
            }

            return relationshipTypes;
        }

        public void Dispose()
        {
            try
            {
                // Errors during dispose are logged and swallowed. The finally block clears the
                // field in every case, so a later access reloads the project.
                _project?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            finally
            {
                _project = null;
            }
        }
    }

    /// <summary>
    /// Gives a DevExpress filter editor its columns and parameters only. RowCriteria always reads
    /// as null and ignores assignment, and CanAddParameters is false, so the editor cannot add
    /// parameters itself.
    /// </summary>
    internal sealed class QueriesFilterSource : DevExpress.XtraEditors.Filtering.IFilteredComponent
    {
        private readonly DevExpress.XtraEditors.Filtering.FilterColumnCollection _columns = new DevExpress.XtraEditors.Filtering.FilterColumnCollection();
        private readonly IList<DevExpress.XtraEditors.Filtering.IFilterParameter> _parameters = new List<DevExpress.XtraEditors.Filtering.IFilterParameter>();

        public event EventHandler PropertiesChanged;

        public event EventHandler RowFilterChanged;

        public CriteriaOperator RowCriteria
        {
            get { return null; }
            set { }
        }

        public bool CanAddParameters
        {
            get { return false; }
        }

        public IList<DevExpress.XtraEditors.Filtering.IFilterParameter> Parameters
        {
            get { return _parameters; }
        }

        public DevExpress.XtraEditors.Filtering.IBoundPropertyCollection CreateFilterColumnCollection()
        {
            // Returns the same collection on every call, so columns added later through AddColumn
            // also appear in it.
            return _columns;
        }

        public void AddColumn(string name, string displayName, Type type)
        {
            // A missing display name falls back to the name, and a missing type falls back to
            // string. Every column gets a text editor and string filter clauses, whatever its
            // type.
            _columns.Add(new DevExpress.XtraEditors.Filtering.UnboundFilterColumn(string.IsNullOrEmpty(displayName) ? name : displayName, name, type ?? typeof(string), new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit(), DevExpress.Data.Filtering.Helpers.FilterColumnClauseClass.String));
        }

        public void AddParameter(string name, Type type)
        {
            // A missing type defaults to string, as it does for columns.
            _parameters.Add(new FilterParameter { Name = name, Type = type ?? typeof(string) });
        }

        /// <summary>
        /// Plain name and type holder that meets the IFilterParameter contract.
        /// </summary>
        private sealed class FilterParameter : DevExpress.XtraEditors.Filtering.IFilterParameter
        {
            public string Name { get; set; }

            public Type Type { get; set; }
        }
    }
}
