/*
 * Collects named properties into one lookup, then serves reads through the indexer. The sources
 * are a Plant class definition or an explicit list, the ExtraProperties enum, drawing properties
 * and project properties. Each constructor resolves the project part, then adds its property
 * source, then drawing properties, then project properties, so later sources overwrite earlier
 * ones on shared keys. In normal mode, reads come from the row and drawing that SetRow selected,
 * from project settings, or from extra-property handlers. In validating mode, reads return
 * synthetic sample values from static counters that every instance shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Utilities;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PluginUtils.Calculations
{    
    /// <summary>
    /// Reads depend on SetRow having been called in normal mode: GetValue reads _row, and drawing
    /// values need the _drawing resolved by SetRow. Validating mode never touches the row.
    /// </summary>
    public class EvaluatingPropertyAccessor : IPropertyAccessor
    {
        #region Properties

        /// <summary>
        /// Current row, assigned only by SetRow; it stays null until then, so a non-validating read
        /// that reaches the row column fallback throws, and the error is logged and rethrown.
        /// </summary>
        private Autodesk.ProcessPower.DataObjects.PnPRow   _row;
        /// <summary>
        /// Drawing of the current row, resolved by SetRow; null when the row's graphics span
        /// several drawings or none, and then drawing properties read as null.
        /// </summary>
        private PnPProjectDrawing                   _drawing;
        /// <summary>
        /// Part whose database supplies class definitions; when it is null, no class, drawing or
        /// project properties are added.
        /// </summary>
        private IProjectPart_                       _projectPart;
        private readonly Project                    _project;
        private readonly DataLinksManager           _dlm;
        /// <summary>
        /// Drawing properties keyed by QualifiedName, keeping the first on duplicates; it stays
        /// null when no project part is given, and the lookup in GetValue then fails inside its
        /// catch, leaving only the row column.
        /// </summary>
        private Dictionary<string, CategorizedProperty> _drawingProperties;
        /// <summary>
        /// Project properties keyed by QualifiedName; GetValue consults this before the drawing
        /// map, so a name present in both yields the project value.
        /// </summary>
        private Dictionary<string, CategorizedProperty> _projectProperties;
        /// <summary>
        /// Chooses synthetic values (GetValidationValue) over real data (GetValue) for every
        /// indexer read of this instance.
        /// </summary>
        private readonly bool _isValidating;
        
        /// <summary>
        /// Static counters shared by all instances: each validation read returns the counter for
        /// its data type and then advances it, so sequences continue across properties and
        /// accessors.
        /// </summary>
        private static int _char        = 'A';
        private static bool _bool       = true;
        private static decimal _decimal = 0.00003m;
        private static double _double   = 0.002;
        private static float _float     = 0.01f;
        private static int _int         = 0;
        private static short _short     = 0;
        private static int _object      = 0;
        private static int _string      = 0;
        private static uint _uint       = 0;
        private static ulong _ulong     = 0;
        private static ushort _ushort   = 0;

        /// <summary>
        /// Logger used by every catch block in the class; each one logs the exception and rethrows
        /// it unchanged.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Each property is stored under both its Name and its QualifiedName, and a later property
        /// with the same key replaces the earlier one.
        /// </summary>
        public Dictionary<string, CategorizedProperty> PropertiesDict  { get; set; }
        /// <summary>
        /// Properties in the order they were added, without duplicates as judged by the list's
        /// Contains check.
        /// </summary>
        public List<CategorizedProperty> CategorizedProperties         { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Uses the caller's property list as the class part; no ExtraProperties entries are added
        /// on this path.
        /// </summary>
        public EvaluatingPropertyAccessor(List<CategorizedProperty> properties, 
                                          IProjectPart_ projectPart,         
                                          ProjectPartType partType,
                                          bool isValidating = false)
        {
            try
            {
                string                         projectPartName = PlantUtils.GetPartName(partType);
                _projectPart    = projectPart;
                // The part is looked up by name in the current Plant project; _dlm below comes
                // from it, and SetRow and the rowId constructor depend on it.
                _project        = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectParts[projectPartName];
                _dlm            = _project.DataLinksManager;
            
                // The order sets precedence in PropertiesDict: project properties, added last, win
                // over drawing properties, which win over defined properties on a shared key.
                AddDefinedProperties(properties);
                AddDrawingProperties(projectPart);
                AddProjectProperties(projectPart);
                // Assigned last; none of the Add methods read it, so the order has no effect on
                // what gets collected.
                _isValidating  = isValidating;
            }
            catch (Exception ex)
            {
                // Every constructor logs and rethrows, so a failure such as a missing project part
                // still reaches the caller.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Builds properties from the class definition found by name in the project part's
        /// database.
        /// </summary>
        public EvaluatingPropertyAccessor(string     className,
                                          IProjectPart_ projectPart,  
                                          ProjectPartType partType,
                                          bool isValidating = false)
        {
            try
            {
                string             projectPartName = PlantUtils.GetPartName(partType);
            
                _projectPart = projectPart;
                _project     = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectParts[projectPartName];
                _dlm         = _project.DataLinksManager;
            
                AddClassProperties(className);
                AddDrawingProperties(projectPart);
                AddProjectProperties(projectPart);
                _isValidating = isValidating;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// An invalid PlantObjectId adds no class properties, but drawing and project properties
        /// are still collected.
        /// </summary>
        public EvaluatingPropertyAccessor(PlantObjectId plantObjectId,
                                          IProjectPart_ projectPart,
                                          ProjectPartType partType,
                                          bool isValidating = false)
        {
            try
            {
                string                         projectPartName = PlantUtils.GetPartName(partType);
                _projectPart    = projectPart;
                _project        = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectParts[projectPartName];
                _dlm            = _project.DataLinksManager;

                AddClassProperties(plantObjectId);
                AddDrawingProperties(projectPart);
                AddProjectProperties(projectPart);
                _isValidating  = isValidating;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Takes the class definition directly, so no database lookup is done.
        /// </summary>
        public EvaluatingPropertyAccessor(IClassDefinition  clsDef, 
                                          IProjectPart_ projectPart,                                           
                                          ProjectPartType partType,
                                          bool isValidating = false)
        {
            try
            {
                string                         projectPartName = PlantUtils.GetPartName(partType);
                _projectPart    = projectPart;
                _project        = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectParts[projectPartName];
                _dlm            = _project.DataLinksManager;

                AddClassProperties(clsDef);
                AddDrawingProperties(projectPart);
                AddProjectProperties(projectPart);
                _isValidating  = isValidating;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Converts the row id to a PlantObjectId, which needs _dlm, so the assignments above must
        /// come first. This only collects properties; the row is still selected through SetRow.
        /// </summary>
        public EvaluatingPropertyAccessor(int rowId,
                                          IProjectPart_ projectPart,
                                          ProjectPartType partType,  
                                          bool isValidating = false)
        {
            try
            {
                string projectPartName = PlantUtils.GetPartName(partType);
                
                _projectPart           = projectPart;
                _project               = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectParts[projectPartName];
                _dlm                   = _project.DataLinksManager;

                var objectId = _dlm.RowIdToPlantObjectId(rowId);
                
                AddClassProperties(objectId);
                AddDrawingProperties(projectPart);
                AddProjectProperties(projectPart);
                _isValidating  = isValidating;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion
        
        #region private Methods
        
        /// <summary>
        /// A null list adds nothing.
        /// </summary>
        private void AddDefinedProperties(List<CategorizedProperty> properties) 
        {
            try
            {
                if (properties != null)
                {
                    foreach (var property in properties)
                    {
                        AddCategorizedProperty(property);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Uses the id only for its class name.
        /// </summary>
        private void AddClassProperties(PlantObjectId plantObjectId) 
        {
            try
            {
                if (plantObjectId.IsValid)
                {
                    var className  = plantObjectId.ClassName;
                    AddClassProperties(className);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// A blank name or a null project part adds nothing; otherwise the definition comes from
        /// the part's database.
        /// </summary>
        private void AddClassProperties(string className) 
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(className) && _projectPart != null)
                {
                    var projectClassDef = _projectPart.Database.GetClassDefinition(className);
                    AddClassProperties(projectClassDef);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void AddClassProperties(IClassDefinition clsDef)
        {
            try
            {
                // Extra properties are appended only when the definition and its property
                // collection exist.
                if (clsDef != null && clsDef.Properties != null)
                {
                    foreach (var prop in clsDef.Properties)
                    {
                        _ = new ExpressionColumnInfo(prop.Name, prop.LocalizedDisplayName, prop.DataType, prop.Description);
                        // Category is null for class properties, and Name doubles as the qualified
                        // name argument.
                        var categorizedProperty = new CategorizedProperty(prop.Name, prop.LocalizedDisplayName, null, prop.Name, prop.ReadOnly, prop.DataType)
                        {
                            Description = prop.Description
                        };
                        AddCategorizedProperty(categorizedProperty);
                    }
                    AddExtraProperties();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Every ExtraProperties enum value becomes a property named by Name(true). GetValue later
        /// recognizes these names through ExtraPropertiesHandler and reads them from handlers
        /// instead of row columns.
        /// </summary>
        private void AddExtraProperties()
        {
            try
            {
                foreach (ExtraProperties property in Enum.GetValues(typeof(ExtraProperties)))
                {
                    var propertyName    = property.Name(true);
                    var valueType       = property.DataType();
                    var displayName     = property.DisplayName();
                    _ = new ExpressionColumnInfo(propertyName, displayName, valueType, null);

                    var categorizedProperty = new CategorizedProperty(propertyName, 
                                                                      property.DisplayName(),
                                                                      null,
                                                                      property.Name(true),
                                                                      property.IsReadOnlyProperty(),
                                                                      property.DataType());
                    AddCategorizedProperty(categorizedProperty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The lookup map keeps the first property for each QualifiedName, while PropertiesDict
        /// ends up holding the last one, because each addition overwrites the earlier entry.
        /// </summary>
        private void AddDrawingProperties(IProjectPart_ projectPart) 
        {
            try
            {
                if (projectPart != null)
                {
                    var properties     = CalculationsUtils.GetDrawingCategorizedProperties(projectPart);
                    // GroupBy before ToDictionary keeps a duplicate QualifiedName from throwing.
                    _drawingProperties = properties.GroupBy(o => o.QualifiedName)
                                                   .ToDictionary(o => o.Key , o => o.First());
                    foreach (var property in properties)
                    {
                        AddCategorizedProperty(property);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Same pattern as drawing properties, but the source is the part's PlantProject.
        /// </summary>
        private void AddProjectProperties(IProjectPart_ projectPart) 
        {
            try
            {
                if (projectPart != null)
                {
                    var properties       = CalculationsUtils.GetProjectCategorizedProperties(projectPart.PlantProject);
                    _projectProperties = properties.GroupBy(o => o.QualifiedName)
                                                   .ToDictionary(o => o.Key, o => o.First());
                    foreach (var property in properties)
                    {
                        AddCategorizedProperty(property);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Ignores null. Both maps are created on first use. When Name equals QualifiedName, the
        /// second assignment overwrites the same entry. A null key would make the Dictionary
        /// indexer throw.
        /// </summary>
        private void AddCategorizedProperty(CategorizedProperty categorizedProperty)
        {
            try
            {
                if (categorizedProperty != null)
                {
                    if (PropertiesDict == null)
                    {
                        PropertiesDict = new Dictionary<string, CategorizedProperty>();
                    }

                    PropertiesDict[categorizedProperty.Name]          = categorizedProperty;
                    PropertiesDict[categorizedProperty.QualifiedName] = categorizedProperty;
                
                    if (CategorizedProperties == null)
                    {
                        CategorizedProperties = new List<CategorizedProperty>();
                    }

                    if (!CategorizedProperties.Contains(categorizedProperty))
                    {
                        CategorizedProperties.Add(categorizedProperty);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        
        #endregion
        
        #region Implementation of IPropertyAccessor

        /// <summary>
        /// Names that were never registered return null without reaching GetValue or advancing any
        /// validation counter.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                object retValue = null;
                try
                {
                    if (PropertiesDict != null && PropertiesDict.TryGetValue(propertyName, out var categorizedProperty))
                    {
                        if (_isValidating)
                        {
                            retValue = GetValidationValue(propertyName, categorizedProperty);
                        }
                        else
                        {
                            retValue = GetValue(propertyName);
                        }
                    }

                    return retValue;
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// When true, null results from extra properties and row columns pass through
        /// DatabaseUtils.ConvertNullToObjectPropertyValue; project and drawing values are not
        /// converted.
        /// </summary>
        public bool NullConvert { get; set; }

        /// <summary>
        /// Ignores propertyName and picks the value by the property's DataType alone; any other
        /// type, such as DateTime, yields null.
        /// </summary>
        private object GetValidationValue(string propertyName, CategorizedProperty categorizedProperty)
        {
            object retValue = null;
            try
            {
                if (categorizedProperty.DataType == typeof(bool))
                {
                    retValue = _bool;
                    // Alternates across all instances: true, false, true.
                    _bool = !_bool;
                }
                else if (categorizedProperty.DataType == typeof(char))
                {
                    // Starts at 'A' (65); after '~' (126) is returned, the counter reaches 127 and
                    // resets, so values cycle from 'A' to '~'.
                    retValue  = (char)_char;
                    _char++;
                    if (_char == 127)
                    {
                        _char = 'A';   
                    }
                }
                else if (categorizedProperty.DataType == typeof(decimal))
                {
                    // Sequence 0.00003, 1.00003, 2.00003, so the fractional part stays non-zero.
                    retValue = _decimal;
                    _decimal++;
                }
                else if (categorizedProperty.DataType == typeof(double))
                {
                    // Sequence 0.002, 1.002, 2.002; the float counter below follows the same
                    // pattern from 0.01.
                    retValue = _double;
                    _double += 1.00;
                }
                else if (categorizedProperty.DataType == typeof(float))
                {
                    retValue = _float;
                    _float += 1.00f;
                }
                else if (categorizedProperty.DataType == typeof(int))
                {
                    retValue = _int;
                    _int++;
                }
                else if (categorizedProperty.DataType == typeof(short))
                {
                    retValue = _short;
                    _short++;
                }
                else if (categorizedProperty.DataType == typeof(object))
                {
                    // Object and string properties get labeled strings, for example "object_0" and
                    // then "object_1".
                    retValue = $"object_{_object}";
                    _object++;
                }
                else if (categorizedProperty.DataType == typeof(string))
                {
                    retValue = $"string_{_string}";
                    _string++;
                }
                else if (categorizedProperty.DataType == typeof(uint))
                {
                    retValue = _uint;
                    _uint++;
                }
                else if (categorizedProperty.DataType == typeof(ulong))
                {
                    retValue = _ulong;
                    _ulong++;
                }
                else if (categorizedProperty.DataType == typeof(ushort))
                {
                    retValue = _ushort;
                    _ushort++;
                }
                else 
                {
                    retValue = null;
                }
            
                return retValue;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Resolves in this order: extra-property handler; otherwise project property, then drawing
        /// property, then the row column when the value is still null. Failures in handler, project
        /// or drawing lookup become null instead of propagating.
        /// </summary>
        private object GetValue(string propertyName)
        {
            object retValue = null;
            try
            {
                // A non-null result means the name belongs to the ExtraProperties set.
                var isExtraProperty     = ExtraPropertiesHandler.GetPropertyType(propertyName);
                
                if (isExtraProperty.HasValue)
                {
                    #region  Get Extra Property Value
                    
                    try
                    {
                        var doc    = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                        // Reads from the active AutoCAD document for the current row; any
                        // exception becomes null, and DBNull is mapped to null.
                        var obj    = ExtraPropertiesHandler.GetProperty(_project, doc, _row.RowId, isExtraProperty.Value);
                        retValue   = obj == DBNull.Value ? null : obj;
                    }
                    catch (Exception )
                    {
                        retValue = null;
                    }

                    if (NullConvert)
                    {
                        retValue = DatabaseUtils.ConvertNullToObjectPropertyValue(retValue, _row, propertyName, out _);
                    }

                    #endregion
                }
                else
                {
                    try
                    {
                        // Project properties are checked first, so drawing properties are
                        // consulted only for names not in the project map.
                        if (_projectProperties.TryGetValue(propertyName, out var projProperty))
                        {
                            if (projProperty != null)
                            {
                                // Metadata is found by category and name; missing metadata leaves
                                // the value null.
                                var ppProject  = _project.GetProjectPropertyMetadata(projProperty.Category, projProperty.Name);
                                if (ppProject != null)
                                {
                                    retValue = _project.GetProjectPropertyValue(ppProject);
                                }
                            }
                        }
                        else if (_drawingProperties.TryGetValue(propertyName,out var drawProperty))
                        {
                            if (drawProperty != null)
                            {
                                // Only when SetRow resolved a single drawing; otherwise the value
                                // stays null.
                                if (_drawing != null)
                                {
                                    var dic = _project.GetDrawingProperties(_drawing.Guid, drawProperty.Category);
                                
                                    // Duplicate keys keep their first value, so ToDictionary
                                    // cannot fail.
                                    var drawingProperties = dic.GroupBy(o => o.Key)
                                                               .ToDictionary(o => o.Key, o => o.First().Value);
                                
                                    // Looked up by the short Name, while the map above was keyed
                                    // by QualifiedName.
                                    if (drawingProperties.TryGetValue(drawProperty.Name, out var valueDraw))
                                    {
                                        retValue = valueDraw;
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception )
                    {
                        // A failed lookup is treated as no value and falls through to the row
                        // column.
                        retValue = null;
                    }
                    
                    // Also reached when a project or drawing lookup gave null; the column is
                    // looked up by the exact name passed to the indexer.
                    if (retValue == null && _row.Table.AllColumns.Contains(propertyName))
                    {
                        var obj    = _row[propertyName];
                        retValue   = obj == DBNull.Value ? null : obj;

                        if (NullConvert)
                        {
                            retValue = DatabaseUtils.ConvertNullToObjectPropertyValue(retValue, _row, propertyName, out _);
                        }
                    }
                }

                return retValue;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion

        #region Public Methods
        
        /// <summary>
        /// Fetches the row from the project's PnP database and delegates to the overload.
        /// </summary>
        public void SetRow(int rowId)
        {
            try
            {
                var row = _dlm.GetPnPDatabase().GetRow(rowId);
                SetRow(row);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Selects the row for later reads and resolves its drawing.
        /// </summary>
        public void SetRow(PnPRow row)
        {
            try
            {
                _row = row;

                // These are static members, so the row id is shared by all users of the two
                // script-parameter functions; the last SetRow call wins.
                PTGetAllScriptParametersFunction.RowId = _row.RowId;
                PTGetScriptParameterFunction    .RowId = _row.RowId;

                // Cleared first so a row without a single drawing never keeps the previous row's
                // drawing.
                _drawing    = null;

                var lineClass = row.ClassName;
                // Line group rows have no graphics of their own, so their member rows decide the
                // drawing; other rows use their own first linked object.
                switch (lineClass)
                {
                    case "PipeLineGroup":
                    {
                        var lineIds = DataLinksManagerUtils.GetPipeLineIds(_dlm, row.RowId);
                        _drawing    = GetDrawing(lineIds);
                        break;
                    }
                    case "SignalLineGroup":
                    {
                        var lineIds = DataLinksManagerUtils.GetSignalLineIds(_dlm, row.RowId);
                        _drawing    = GetDrawing(lineIds);
                        break;
                    }
                    case "P3dLineGroup":
                    {
                        var lineIds = DataLinksManagerUtils.GetP3dLineGroupParts(_dlm, row.RowId);
                        _drawing    = GetDrawing(lineIds);
                        break;
                    }
                    default:
                    {
                        // A row with no linked graphic objects counts as DwgId -1.
                        var      acDb = _project.DataLinksManager.FindAcPpObjectIds(row.RowId).First?.Value.DwgId ?? -1;
                        // Leaves _drawing null for an unlinked row.
                        if (acDb == -1)  { return;}
                        // The cast yields null when the project item is not a drawing.
                        _drawing      = _project.GetProjectItem(acDb) as PnPProjectDrawing;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Collects the distinct drawing ids of all member rows and returns a drawing only when
        /// exactly one id results. Example: members in drawings 5 and 5 give {5}, so drawing 5;
        /// drawings 5 and 7 give two ids, so null; all unlinked gives {-1}, so null; an empty array
        /// gives no ids, so null.
        /// </summary>
        private PnPProjectDrawing GetDrawing(PnPRowIdArray array)
        {
            PnPProjectDrawing drawing = null;
            try
            {
                var list = new HashSet<int>();
                foreach (int rowId in array)
                {
                    // A member row with no linked graphic object counts as drawing -1, so
                    // the group then has no single drawing.
                    var acDb      = _dlm.FindAcPpObjectIds(rowId).First?.Value.DwgId ?? -1;
                    list.Add(acDb);
                }

                if (list.Count == 1)
                {
                    var acDb = list.First();

                    // A single -1 means no member has a linked object.
                    if (acDb != -1)
                    {
                        drawing = _project.GetProjectItem(acDb) as PnPProjectDrawing;
                    }
                }

                return drawing;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
            
        #endregion
    }
}
