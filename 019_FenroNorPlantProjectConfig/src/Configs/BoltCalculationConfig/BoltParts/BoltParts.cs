/*
 * Brings the bolt catalog's database schema up to date and holds the root of an in-memory tree of
 * bolt part specs. CheckBoltPartTables runs seven table checks in a fixed order: Specs,
 * FlangeStandards, Joints, PressureClasses, NominalDiameters, BoltPartDefinitions and
 * BoltPartDefinitionsLink. Each check describes its columns in an empty DataTable for the data
 * handler's UpdateClass, and four of them also rebuild a SELECT view. Two lists passed through
 * every check collect column names, so the definitions check can skip names already defined and
 * add its extra columns to the views. The instance side loads specs from the Specs table on
 * demand, tracks new, fresh and deleted flags, applies and commits spec changes, and resets them
 * afterwards. Cached helper properties merge flange standards, pressure classes and nominal
 * diameters from the bolt catalog and the reference catalog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.ElriTor.Enums;
using FenroNor.DevExpressUtils;
using static FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData.BoltCalculationData;
using DevExpress.XtraSplashScreen;
using static FenroNor.PlantProjectConfig.DataHandler.DataHandler;
using FenroNor.PlantToolsCommon;
using static FenroNor.PlantToolsCommon.SkipReminderFlagDefinition;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.Extensions;
using FenroNor.PlantProjectConfig.Utilities;
using log4net;
using FenroNor.PlantToolLogger;
using static FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData.BoltCalculationData.DatabaseType;
using static FenroNor.PlantToolsCommon.StringUtils;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts
{
    using BoltCalculationData = FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData.BoltCalculationData;
    /// <summary>
    /// In this class, we store the base configuration of bolt parts
    /// </summary>
    public partial class BoltParts : BoltPartsBase
  {
    /// <summary>
    /// Suffix that turns a BoltPartDefinitions column name into the alias of its flag column from
    /// BoltPartDefinitionsLink, both in the link view and in its key list. For example, "Material"
    /// becomes "Material_Link". The export table also uses it to hide
    /// "BoltPartDefinitionGuid_Link".
    /// </summary>
    public const string ColLinkAdd = "_Link";

    /// <summary>
    /// The logger is fetched through LogHelper.Log() on every access rather than stored in a field.
    /// </summary>
    private static ILog Log => LogHelper.Log();

    /// <summary>
    /// The root is built as BoltPartsClassType.Base with no parent, a fixed name and a fresh Guid.
    /// Assigning BoltParts to itself makes this.BoltParts, which GetSpecsList and the helper
    /// properties below use, resolve to this same root object.
    /// </summary>
    public BoltParts() : base(BoltPartsClassType.Base, null, "BoltPartsBase", Guid.NewGuid())
    {
      this.BoltParts = this;
    }

    /// <summary>
    /// Read through the SettingsManager singleton on every access, so it always reflects whatever
    /// BoltCalculationData the singleton holds at that moment.
    /// </summary>
    public BoltCalculationData BoltCalculationDataManager => SettingsManager.Instance.BoltCalculationData;

    public BoltCalculationSettings BoltCalculationSettings => this.BoltCalculationDataManager.Settings;

    /// <summary>
    /// Looked up through GetDataHandler on every access, using the bolt catalog path and database
    /// type from the current settings; no handler is stored on the object.
    /// </summary>
    public DataHandler.DataHandler DataHandler => this.BoltCalculationDataManager.GetDataHandler(this.BoltCalculationSettings.BoltCatalogInternal, this.BoltCalculationSettings.BoltCatalogDbType);

    #region Part tables

    /// <summary>
    /// Describes the top-level Specs table: a unique, non-null Guid key and a unique, non-null spec
    /// name of at most 255 characters. Only "Spec" enters the must-have list here; "Guid" is added
    /// to that list later, by the definitions check. No view is built for this table.
    /// </summary>
    private static void CheckBoltPartSpecsTables(BoltCalculationData dataManager, BoltCalculationSettings settings, DataHandler.DataHandler dataHandler, List<string> mustHaveDefinitionColumns, List<string> missingDefinitionColumns)
    {
      // The table gets columns but never rows; it serves only as the column description handed to
      // UpdateClass.
      DataTable rtvData = new DataTable();
      DataColumn specGuid_RtvDataColumn = new DataColumn("Guid", typeof(Guid))
      {
        Unique = true, AllowDBNull = false
      };
      rtvData.Columns.Add(specGuid_RtvDataColumn);
      DataColumn specName_RtvDataColumn = new DataColumn("Spec", typeof(string))
      {
        AllowDBNull = false, Unique = true, MaxLength = 255
      };
      rtvData.Columns.Add(specName_RtvDataColumn);
      // The must-have list gathers names across every check of one CheckBoltPartTables run. The
      // definitions check uses it to skip reference catalog columns whose names are already taken,
      // such as "Spec".
      mustHaveDefinitionColumns.Add("Spec");
      dataHandler.UpdateClass("Specs", rtvData);
    }

    /// <summary>
    /// Flange standards hang under specs: Parent holds a Specs Guid, as the join
    /// FlangeStandards.Parent = Specs.Guid in the definitions view shows. The name column is not
    /// marked unique, unlike Spec, and Comment is the only column that may be null.
    /// </summary>
    private static void CheckBoltPartFlangeStandardsTables(BoltCalculationData dataManager, BoltCalculationSettings settings, DataHandler.DataHandler dataHandler, List<string> mustHaveDefinitionColumns, List<string> missingDefinitionColumns)
    {
      DataTable rtvData = new DataTable();
      DataColumn flangeStandardGuid_RtvDataColumn = new DataColumn("Guid", typeof(Guid))
      {
        Unique = true, AllowDBNull = false
      };
      rtvData.Columns.Add(flangeStandardGuid_RtvDataColumn);
      DataColumn flangeStandardName_RtvDataColumn = new DataColumn("FlangeStandard", typeof(string))
      {
        AllowDBNull = false, MaxLength = 255
      };
      rtvData.Columns.Add(flangeStandardName_RtvDataColumn);
      mustHaveDefinitionColumns.Add("FlangeStandard");
      DataColumn comment_RtvDataColumn = new DataColumn("Comment", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(comment_RtvDataColumn);
      mustHaveDefinitionColumns.Add("Comment");
      // Parent is not put in the must-have list here; the definitions check adds "Parent" itself
      // near its end.
      DataColumn parent_RtvDataColumn = new DataColumn("Parent", typeof(Guid))
      {
        AllowDBNull = false
      };
      rtvData.Columns.Add(parent_RtvDataColumn);
      dataHandler.UpdateClass("FlangeStandards", rtvData);
    }

    /// <summary>
    /// Joints hang under flange standards through Parent. JointName and both end conditions are
    /// required, while IsLugSet is a nullable bool. All four names go into the must-have list, so
    /// reference catalog columns with these names are never copied into BoltPartDefinitions.
    /// </summary>
    private static void CheckBoltPartJointsTables(BoltCalculationData dataManager, BoltCalculationSettings settings, DataHandler.DataHandler dataHandler, List<string> mustHaveDefinitionColumns, List<string> missingDefinitionColumns)
    {
      DataTable rtvData = new DataTable();
      DataColumn jointGuid_RtvDataColumn = new DataColumn("Guid", typeof(Guid))
      {
        Unique = true, AllowDBNull = false
      };
      rtvData.Columns.Add(jointGuid_RtvDataColumn);
      DataColumn jointName_RtvDataColumn = new DataColumn("JointName", typeof(string))
      {
        AllowDBNull = false, MaxLength = 255
      };
      rtvData.Columns.Add(jointName_RtvDataColumn);
      mustHaveDefinitionColumns.Add("JointName");
      DataColumn endConditions1_RtvDataColumn = new DataColumn("EndConditions1", typeof(string))
      {
        AllowDBNull = false, MaxLength = 255
      };
      rtvData.Columns.Add(endConditions1_RtvDataColumn);
      mustHaveDefinitionColumns.Add("EndConditions1");
      DataColumn endConditions2_RtvDataColumn = new DataColumn("EndConditions2", typeof(string))
      {
        AllowDBNull = false, MaxLength = 255
      };
      rtvData.Columns.Add(endConditions2_RtvDataColumn);
      mustHaveDefinitionColumns.Add("EndConditions2");
      DataColumn isLugSet_RtvDataColumn = new DataColumn("IsLugSet", typeof(bool));
      rtvData.Columns.Add(isLugSet_RtvDataColumn);
      mustHaveDefinitionColumns.Add("IsLugSet");
      DataColumn parent_RtvDataColumn = new DataColumn("Parent", typeof(Guid))
      {
        AllowDBNull = false
      };
      rtvData.Columns.Add(parent_RtvDataColumn);
      dataHandler.UpdateClass("Joints", rtvData);
    }

    /// <summary>
    /// Pressure classes hang under joints. PressureClass is not added to the must-have list; the
    /// reference catalog column of that name is kept out of BoltPartDefinitions by the ignore list
    /// of the definitions check instead. PressureClassesList reads the distinct view built here.
    /// </summary>
    private static void CheckBoltPartPressureClassesTables(BoltCalculationData dataManager, BoltCalculationSettings settings, DataHandler.DataHandler dataHandler, List<string> mustHaveDefinitionColumns, List<string> missingDefinitionColumns)
    {
      DataTable rtvData = new DataTable();
      DataColumn pressureClassGuid_RtvDataColumn = new DataColumn("Guid", typeof(Guid))
      {
        Unique = true, AllowDBNull = false
      };
      rtvData.Columns.Add(pressureClassGuid_RtvDataColumn);
      DataColumn pressureClass_RtvDataColumn = new DataColumn("PressureClass", typeof(string))
      {
        AllowDBNull = false, MaxLength = 255
      };
      rtvData.Columns.Add(pressureClass_RtvDataColumn);
      DataColumn parent_RtvDataColumn = new DataColumn("Parent", typeof(Guid))
      {
        AllowDBNull = false
      };
      rtvData.Columns.Add(parent_RtvDataColumn);
      dataHandler.UpdateClass("PressureClasses", rtvData);
      // create views
      var selectString = @"SELECT DISTINCT
   [PressureClass] 
FROM [PressureClasses];";
      // The key list for UpdateView names the view's only output column.
      var keysList = new List<string>()
      {
        "PressureClass"
      };
      // update Views
      dataHandler.UpdateView("PressureClasses_VIEW", selectString, keysList);
    }
    
    /// <summary>
    /// Nominal diameters hang under pressure classes, and each pairs a required double value with a
    /// required unit string of at most 10 characters. In the distinct view, 50 with "mm" and 2 with
    /// "in" stay two rows. The same 50 "mm" stored under several pressure classes becomes one row.
    /// NominalDiameterList reads this view.
    /// </summary>
    private static void CheckBoltPartNominalDiametersTables(BoltCalculationData dataManager, BoltCalculationSettings settings, DataHandler.DataHandler dataHandler, List<string> mustHaveDefinitionColumns, List<string> missingDefinitionColumns)
    {
      DataTable rtvData = new DataTable();
      DataColumn nominalDiameterGuid_RtvDataColumn = new DataColumn("Guid", typeof(Guid))
      {
        Unique = true, AllowDBNull = false
      };
      rtvData.Columns.Add(nominalDiameterGuid_RtvDataColumn);
      DataColumn nominalDiameter_RtvDataColumn = new DataColumn("NominalDiameter", typeof(double))
      {
        AllowDBNull = false
      };
      rtvData.Columns.Add(nominalDiameter_RtvDataColumn);
      mustHaveDefinitionColumns.Add("NominalDiameter");
      DataColumn nominalUnit_RtvDataColumn = new DataColumn("NominalUnit", typeof(string))
      {
        AllowDBNull = false, MaxLength = 10
      };
      rtvData.Columns.Add(nominalUnit_RtvDataColumn);
      mustHaveDefinitionColumns.Add("NominalUnit");
      DataColumn parent_RtvDataColumn = new DataColumn("Parent", typeof(Guid))
      {
        AllowDBNull = false
      };
      rtvData.Columns.Add(parent_RtvDataColumn);
      dataHandler.UpdateClass("NominalDiameters", rtvData);
      // create views
      var selectString = @"SELECT DISTINCT
   [NominalDiameter], 
   [NominalUnit] 
FROM [NominalDiameters];";
      // The keys are the view's own columns, NominalDiameter and NominalUnit.
      var keysList = new List<string>()
      {
        "NominalDiameter",
        "NominalUnit"
      };
      // update Views
      dataHandler.UpdateView("NominalDiameters_VIEW", selectString, keysList);
    }
    
    /// <summary>
    /// Describes BoltPartDefinitions, the leaf table under nominal diameters, in three layers.
    /// First come the fixed columns, then columns found in the reference catalog's BoltSet and
    /// EngineeringItems tables, then custom columns that already exist in the table. Custom columns
    /// the user agrees to drop are removed, and the dependent view is deleted first. The data
    /// handler is then reset, and BoltPartDefinitions_VIEW is rebuilt to join the whole hierarchy
    /// plus every extra column.
    /// </summary>
    private static void CheckBoltPartBoltPartDefinitionsTables(BoltCalculationData dataManager, BoltCalculationSettings settings, DataHandler.DataHandler dataHandler, List<string> mustHaveDefinitionColumns, List<string> missingDefinitionColumns)
    {
      // Reference catalog columns with these names are never copied, on top of the must-have names
      // gathered so far. List.Contains compares exactly and case-sensitively, so "pressureclass"
      // would not be excluded by the "PressureClass" entry.
      var ignoreColumns = new List<string>()
      {
        "ConnectionPortCount", 
        "SizeRecordId", 
        "ComponentDesignation", 
        "PartCategory", 
        "ContentGeometryTemplate",
        "ContentGeometryParamDefinition",
        "PartVersion", 
        "Status", 
        "PnPID", 
        "IsLugSet", 
        "PartStatus", 
        "PartFamilyId",
        "CatalogPartFamilyId",
        "EndType",
        "PortName",
        "FlangeStd",
        "PressureClass",
        "ContentDomain",
        "MatchingPipeOd",
        "ContentIsoSymbolDefinition",
      };
      DataTable rtvData = new DataTable();
      DataColumn boltPartGuid_RtvDataColumn = new DataColumn("Guid", typeof(Guid))
      {
        Unique = true, AllowDBNull = false
      };
      rtvData.Columns.Add(boltPartGuid_RtvDataColumn);
      // "Guid" and "Parent" are both put into the must-have list, so the custom-column scan below
      // never counts the key columns of the existing table as extra.
      mustHaveDefinitionColumns.Add("Guid");
      DataColumn boltPartType_RtvDataColumn = new DataColumn("PartType", typeof(string))
      {
        AllowDBNull = false, MaxLength = 255
      };
      rtvData.Columns.Add(boltPartType_RtvDataColumn);
      mustHaveDefinitionColumns.Add("PartType");
      DataColumn boltCompatibleStd_RtvDataColumn = new DataColumn("BoltCompatibleStd", typeof(string))
      {
        AllowDBNull = false, MaxLength = 255
      };
      rtvData.Columns.Add(boltCompatibleStd_RtvDataColumn);
      mustHaveDefinitionColumns.Add("BoltCompatibleStd");
      DataColumn boltSize_RtvDataColumn = new DataColumn("BoltSize", typeof(string))
      {
        AllowDBNull = false, MaxLength = 20
      };
      rtvData.Columns.Add(boltSize_RtvDataColumn);
      mustHaveDefinitionColumns.Add("BoltSize");
      DataColumn numberInSet_RtvDataColumn = new DataColumn("NumberInSet", typeof(int))
      {
        AllowDBNull = false
      };
      rtvData.Columns.Add(numberInSet_RtvDataColumn);
      mustHaveDefinitionColumns.Add("NumberInSet");
      DataColumn shortDescription_RtvDataColumn = new DataColumn("ShortDescription", typeof(string))
      {
        AllowDBNull = false, MaxLength = 255
      };
      rtvData.Columns.Add(shortDescription_RtvDataColumn);
      mustHaveDefinitionColumns.Add("ShortDescription");
      DataColumn partFamilyLongDesc_RtvDataColumn = new DataColumn("PartFamilyLongDesc", typeof(string))
      {
        AllowDBNull = false, MaxLength = 255
      };
      rtvData.Columns.Add(partFamilyLongDesc_RtvDataColumn);
      mustHaveDefinitionColumns.Add("PartFamilyLongDesc");
      DataColumn partSizeLongDesc_RtvDataColumn = new DataColumn("PartSizeLongDesc", typeof(string))
      {
        AllowDBNull = false, MaxLength = 255
      };
      rtvData.Columns.Add(partSizeLongDesc_RtvDataColumn);
      mustHaveDefinitionColumns.Add("PartSizeLongDesc");
      DataColumn length_RtvDataColumn = new DataColumn("Length", typeof(double));
      rtvData.Columns.Add(length_RtvDataColumn);
      mustHaveDefinitionColumns.Add("Length");
      DataColumn studType_RtvDataColumn = new DataColumn("StudTypeDescription", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(studType_RtvDataColumn);
      mustHaveDefinitionColumns.Add("StudTypeDescription");
      DataColumn studDescription_RtvDataColumn = new DataColumn("StudDescription", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(studDescription_RtvDataColumn);
      mustHaveDefinitionColumns.Add("StudDescription");
      DataColumn compatibleStandard_RtvDataColumn = new DataColumn("CompatibleStandard", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(compatibleStandard_RtvDataColumn);
      mustHaveDefinitionColumns.Add("CompatibleStandard");
      DataColumn manufacturer_RtvDataColumn = new DataColumn("Manufacturer", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(manufacturer_RtvDataColumn);
      mustHaveDefinitionColumns.Add("Manufacturer");
      DataColumn material_RtvDataColumn = new DataColumn("Material", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(material_RtvDataColumn);
      mustHaveDefinitionColumns.Add("Material");
      DataColumn materialCode_RtvDataColumn = new DataColumn("MaterialCode", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(materialCode_RtvDataColumn);
      mustHaveDefinitionColumns.Add("MaterialCode");
      DataColumn itemCode_RtvDataColumn = new DataColumn("ItemCode", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(itemCode_RtvDataColumn);
      mustHaveDefinitionColumns.Add("ItemCode");
      DataColumn designStd_RtvDataColumn = new DataColumn("DesignStd", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(designStd_RtvDataColumn);
      mustHaveDefinitionColumns.Add("DesignStd");
      DataColumn designPressureFactor_RtvDataColumn = new DataColumn("DesignPressureFactor", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(designPressureFactor_RtvDataColumn);
      mustHaveDefinitionColumns.Add("DesignPressureFactor");
      DataColumn weight_RtvDataColumn = new DataColumn("Weight", typeof(double));
      rtvData.Columns.Add(weight_RtvDataColumn);
      mustHaveDefinitionColumns.Add("Weight");
      DataColumn weightUnit_RtvDataColumn = new DataColumn("WeightUnit", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(weightUnit_RtvDataColumn);
      mustHaveDefinitionColumns.Add("WeightUnit");
      DataColumn gasketStd_RtvDataColumn = new DataColumn("GasketStd", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(gasketStd_RtvDataColumn);
      mustHaveDefinitionColumns.Add("GasketStd");
      DataColumn facing_RtvDataColumn = new DataColumn("Facing", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(facing_RtvDataColumn);
      mustHaveDefinitionColumns.Add("Facing");
      DataColumn flangeThickness_RtvDataColumn = new DataColumn("FlangeThickness", typeof(double));
      rtvData.Columns.Add(flangeThickness_RtvDataColumn);
      mustHaveDefinitionColumns.Add("FlangeThickness");
      DataColumn schedule_RtvDataColumn = new DataColumn("Schedule", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(schedule_RtvDataColumn);
      mustHaveDefinitionColumns.Add("Schedule");
      DataColumn wallThickness_RtvDataColumn = new DataColumn("WallThickness", typeof(double));
      rtvData.Columns.Add(wallThickness_RtvDataColumn);
      mustHaveDefinitionColumns.Add("WallThickness");
      DataColumn engagementLength_RtvDataColumn = new DataColumn("EngagementLength", typeof(double));
      rtvData.Columns.Add(engagementLength_RtvDataColumn);
      mustHaveDefinitionColumns.Add("EngagementLength");
      DataColumn contentIsoSymbolTypeDefinition_DataColumn = new DataColumn("ContentIsoSymbolTypeDefinition", typeof(string))
      {
        MaxLength = 255
      };
      // The column default "BOLT" is set on the description handed to UpdateClass; it is the only
      // fixed column given a default here.
      contentIsoSymbolTypeDefinition_DataColumn.DefaultValue = "BOLT";
      rtvData.Columns.Add(contentIsoSymbolTypeDefinition_DataColumn);
      mustHaveDefinitionColumns.Add("ContentIsoSymbolTypeDefinition");
      DataColumn contentIsoSymbolSKeyDefinition_DataColumn = new DataColumn("ContentIsoSymbolSKeyDefinition", typeof(string))
      {
        MaxLength = 255
      };
      rtvData.Columns.Add(contentIsoSymbolSKeyDefinition_DataColumn);
      mustHaveDefinitionColumns.Add("ContentIsoSymbolSKeyDefinition");
      DataColumn parent_RtvDataColumn = new DataColumn("Parent", typeof(Guid))
      {
        AllowDBNull = false
      };
      rtvData.Columns.Add(parent_RtvDataColumn);
      mustHaveDefinitionColumns.Add("Parent");
      // Holds existing custom columns the user chose to drop. A count above zero later marks the
      // structure as changed, which drops the view and makes UpdateClass restructure the table.
      List<string> removeDefinitionColumns = new List<string>();
      // The reference catalog layers run only when a path is set and the file exists. Otherwise
      // only the fixed columns are described, nothing is removed, and the view gets no extra
      // columns, because missingDefinitionColumns stays empty.
      if (!string.IsNullOrEmpty(settings.ReferenceCatalogInternal) && File.Exists(settings.ReferenceCatalogInternal))
      {
        // extra definitions loading from ReferenceCatalog
        var dHan = dataManager.GetDataHandler(settings.ReferenceCatalogInternal, DatabaseType.SQLite);
        List<string> partListTables = new List<string>
        {
          "BoltSet", "EngineeringItems"
        };
        // BoltSet is scanned before EngineeringItems, so a column found in both takes its type,
        // uniqueness and nullability from BoltSet. Its second occurrence is skipped because the
        // first one was already added to the must-have list.
        foreach (var tableName in partListTables)
        {
          // GetTableColumns returns schema rows, one per column; a null result skips that table
          // entirely.
          var tableColumns = dHan.GetTableColumns(tableName);
          if (tableColumns != null)
          {
            foreach (DataRow row in tableColumns.Rows)
            {
              // The ColumnName, DataType, IsUnique, AllowDBNull and ColumnSize fields follow the
              // schema-table layout of ADO.NET providers.
              var columnName = row["ColumnName"].ToString();
              if (!ignoreColumns.Contains(columnName) && !mustHaveDefinitionColumns.Contains(columnName))
              {
                Type sqlType = (Type)row["DataType"];
                var column_RtvDataColumn = new DataColumn(columnName, sqlType)
                {
                  Unique = Convert.ToBoolean(row["IsUnique"]),
                  AllowDBNull = Convert.ToBoolean(row["AllowDBNull"])
                };
                // The size becomes MaxLength only for string columns with a size of zero or more.
                // For example, a text column reported with size -1 keeps the DataColumn default,
                // and a double column with size 8 ignores the size.
                var columnSize = Convert.ToInt32(row["ColumnSize"]);
                if (columnSize > -1 && sqlType == typeof(string))
                {
                  column_RtvDataColumn.MaxLength = columnSize;
                }
                rtvData.Columns.Add(column_RtvDataColumn);
                // Each copied column goes into both lists. The must-have list makes later
                // duplicates and the custom-column scan skip it. The missing list makes the view
                // select and its key list include it after the fixed columns.
                mustHaveDefinitionColumns.Add(columnName);
                missingDefinitionColumns.Add(columnName);
              }
            }
          }
        }
        {
          // custom extra columns of the existing table, unknown to the reference catalog
          List<string> oldCustomExtraColumns = new List<string>
          {
          };
          {
            // remove custom extra columns
            List<string> removeCustomExtraColumns = new List<string>();
            {
              // The scan runs only when BoltPartDefinitions already exists as a table; on a new
              // catalog there is nothing to keep or drop.
              if (dataHandler.GetTableNames(DataSourceEntityType.Table).Contains("BoltPartDefinitions"))
              {
                List<string> dtColumnNames = dataHandler.GetTableColumnNames("BoltPartDefinitions", true);
                if (dtColumnNames.Count > 0)
                {
                  // A column counts as custom only if it is in neither the must-have list nor
                  // EngineeringItems. For example, an existing "Remark" column unknown to both
                  // lists is custom, while a column the ignore list kept out but EngineeringItems
                  // contains is left alone.
                  List<string> availableColumnNames = dHan.GetTableColumnNames("EngineeringItems", true);
                  foreach (var columnName in dtColumnNames)
                  {
                    if (!mustHaveDefinitionColumns.Contains(columnName) && !availableColumnNames.Contains(columnName))
                    {
                      oldCustomExtraColumns.Add(columnName);
                      // Custom columns already listed in settings.IgnoreColumnsToRemove are kept
                      // without asking; only the others become removal candidates.
                      if (!settings.IgnoreColumnsToRemove.Contains(columnName))
                      {
                        removeCustomExtraColumns.Add(columnName);
                      }
                    }
                  }
                }
              }
              // The dialog appears only when at least one custom column is a removal candidate.
              if (removeCustomExtraColumns.Count > 0)
              {
                // show remove dialog
                var result = GenericDialog.ShowTaskBox(
                  279,
                  -1,
                  null,
                  PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools, 
                  PlantToolsResources.DataBaseSync_Remove_Instruction, 
                  PlantToolsResources.DataBaseSync_Remove_Content, 
                  GenericDialogIcons.Warning, 
                  PlantToolsResources.DataBaseSync_Remove_ExpandedInfo, 
                  null,
                  GenericDialogIcons.Information,
                  false,
                  string.Join("|", new List<string>
                  {
                    // the order should be the same like the table in the dialog prompt!
                    PlantToolsResources.DataBaseSync_Remove_Task_DontRemove,
                    PlantToolsResources.DataBaseSync_Remove_Task_Remove,
                  }), 
                  0,
                  false,
                  SkipReminderFlag.None,
                  false,
                  null,
                  true
                );
                // A result of 0, matching the first task in the joined list, keeps every
                // candidate. Their names are appended to IgnoreColumnsToRemove, so later runs keep
                // them without asking, and CheckBoltPartTables saves the settings if they report
                // changes. Emptying the candidate list makes the loop below re-add every custom
                // column. Any other result leaves the candidates marked for removal.
                if (result == 0)
                {
                  // remove nothing
                  settings.IgnoreColumnsToRemove = settings.IgnoreColumnsToRemove.Concat(removeCustomExtraColumns).ToList();
                  removeCustomExtraColumns = new List<string>();
                }
              }
              {
                // The existing table is read once, and only when the first column has to be kept,
                // because its DataColumn supplies the type and constraints for the copy.
                DataTable rtvBoltPartDefinitionsData = null;
                foreach (var columnName in oldCustomExtraColumns)
                {
                  // Dropped columns leave both lists, so neither the table description nor the
                  // rebuilt view mentions them.
                  if (removeCustomExtraColumns.Contains(columnName))
                  {
                    // mark to remove
                    removeDefinitionColumns.Add(columnName);
                    // also remove from must have list of columns
                    mustHaveDefinitionColumns.Remove(columnName);
                    // remove it from the list of extra columns
                    missingDefinitionColumns.Remove(columnName);
                  }
                  else
                  {
                    // add the missing column
                    {
                      if (rtvBoltPartDefinitionsData == null)
                      {
                        rtvBoltPartDefinitionsData = dataHandler.GetValues("BoltPartDefinitions", null, null, false);
                      }
                      // The kept column is rebuilt property by property from the existing one, so
                      // it keeps its type, length, default, expression and constraints. Setting
                      // ColumnName again repeats the name the constructor already received.
                      DataColumn orginalColumn = rtvBoltPartDefinitionsData.Columns[columnName];
                      rtvData.Columns.Add(new DataColumn(columnName)
                      {
                        ReadOnly = orginalColumn.ReadOnly,
                        Namespace = orginalColumn.Namespace,
                        MaxLength = orginalColumn.MaxLength,
                        Expression = orginalColumn.Expression,
                        DefaultValue = orginalColumn.DefaultValue,
                        DateTimeMode = orginalColumn.DateTimeMode,
                        DataType = orginalColumn.DataType,
                        Prefix = orginalColumn.Prefix,
                        AutoIncrementStep = orginalColumn.AutoIncrementStep,
                        Caption = orginalColumn.Caption,
                        Unique = orginalColumn.Unique,
                        AutoIncrementSeed = orginalColumn.AutoIncrementSeed,
                        AutoIncrement = orginalColumn.AutoIncrement,
                        AllowDBNull = orginalColumn.AllowDBNull,
                        ColumnName = orginalColumn.ColumnName,
                        ColumnMapping = orginalColumn.ColumnMapping
                      });
                    }
                    // also add it as keep list to mustHaveDefinitionColumns, [in order] for the queries
                    mustHaveDefinitionColumns.Add(columnName);
                    // add it to the list of extra columns
                    missingDefinitionColumns.Add(columnName);
                  }
                }
              }
            }
          }
        }
      }
      // drop the dependent view if columns are removed
      var hasChangedStructure = removeDefinitionColumns.Count > 0;
      // The view selects from BoltPartDefinitions, so it is deleted before any column is dropped
      // and rebuilt below. With no removals, UpdateClass is told that the structure is unchanged.
      if (hasChangedStructure)
      {
        dataHandler.DeleteView("BoltPartDefinitions_VIEW", true);
      }
      dataHandler.UpdateClass("BoltPartDefinitions", rtvData, hasChangedStructure);
      // reset datahandler cause updating tables can lead to unknown SqlLite errors
      // it is necessary to free all sqlite resources and re-connect... 
      dataHandler = SettingsManager.Instance.BoltCalculationData.ResetDataHandler(settings.BoltCatalogInternal, settings.BoltCatalogDbType);
      // create views
      var selectString = @"SELECT DISTINCT
   [Specs].[Spec] [Spec], 
   [FlangeStandards].[FlangeStandard] [FlangeStandard], 
   [FlangeStandards].[Comment] [Comment], 
   [Joints].[JointName] [JointName], 
   [Joints].[EndConditions1] [EndConditions1], 
   [Joints].[EndConditions2] [EndConditions2], 
   [Joints].[IsLugSet] [IsLugSet], 
   [PressureClasses].[PressureClass] [PressureClass], 
   [NominalDiameters].[NominalDiameter] [NominalDiameter], 
   [NominalDiameters].[NominalUnit] [NominalUnit], 
   [BoltPartDefinitions].[PartType] [PartType], 
   [BoltPartDefinitions].[BoltCompatibleStd] [BoltCompatibleStd], 
   [BoltPartDefinitions].[BoltSize] [BoltSize], 
   [BoltPartDefinitions].[NumberInSet] [NumberInSet], 
   [BoltPartDefinitions].[ShortDescription] [ShortDescription], 
   [BoltPartDefinitions].[PartFamilyLongDesc] [PartFamilyLongDesc], 
   [BoltPartDefinitions].[PartSizeLongDesc] [PartSizeLongDesc], 
   [BoltPartDefinitions].[Length] [Length], 
   [BoltPartDefinitions].[StudTypeDescription] [StudTypeDescription], 
   [BoltPartDefinitions].[StudDescription] [StudDescription], 
   [BoltPartDefinitions].[CompatibleStandard] [CompatibleStandard], 
   [BoltPartDefinitions].[Manufacturer] [Manufacturer], 
   [BoltPartDefinitions].[Material] [Material], 
   [BoltPartDefinitions].[MaterialCode] [MaterialCode], 
   [BoltPartDefinitions].[ItemCode] [ItemCode], 
   [BoltPartDefinitions].[DesignStd] [DesignStd], 
   [BoltPartDefinitions].[DesignPressureFactor] [DesignPressureFactor], 
   [BoltPartDefinitions].[Weight] [Weight], 
   [BoltPartDefinitions].[WeightUnit] [WeightUnit], 
   [BoltPartDefinitions].[GasketStd] [GasketStd], 
   [BoltPartDefinitions].[Facing] [Facing], 
   [BoltPartDefinitions].[FlangeThickness] [FlangeThickness], 
   [BoltPartDefinitions].[Schedule] [Schedule], 
   [BoltPartDefinitions].[WallThickness] [WallThickness], 
   [BoltPartDefinitions].[EngagementLength] [EngagementLength], 
   [BoltPartDefinitions].[ContentIsoSymbolTypeDefinition] [ContentIsoSymbolTypeDefinition], 
   [BoltPartDefinitions].[ContentIsoSymbolSKeyDefinition] [ContentIsoSymbolSKeyDefinition], ";
      // Extra columns come after the fixed ones and before the Guid block, in the order they
      // entered missingDefinitionColumns: reference catalog columns first, then kept custom
      // columns. Each line ends with a comma because the Guid block always follows.
      foreach (var missingColumn in missingDefinitionColumns)
      {
        selectString += $@"
   [{"BoltPartDefinitions"}].[{missingColumn}] [{missingColumn}], ";
      }

      // The joins climb the Parent links from each definition up to its spec. Because every join
      // is INNER, a definition whose chain breaks at any level does not appear in the view.
      selectString += @"
   [Specs].[Guid] [SpecGuid], 
   [FlangeStandards].[Guid] [FlangeStandardGuid], 
   [Joints].[Guid] [JointGuid],
   [PressureClasses].[Guid] [PressureClassGuid],
   [NominalDiameters].[Guid] [NominalDiameterGuid],
   [BoltPartDefinitions].[Guid] [BoltPartDefinitionGuid]
FROM   ([BoltPartDefinitions]
   INNER JOIN [NominalDiameters] ON [BoltPartDefinitions].[Parent] = [NominalDiameters].[Guid])
   INNER JOIN [PressureClasses] ON [NominalDiameters].[Parent] = [PressureClasses].[Guid]
   INNER JOIN [Joints] ON [PressureClasses].[Parent] = [Joints].[Guid]
   INNER JOIN [FlangeStandards] ON [Joints].[Parent] = [FlangeStandards].[Guid]
   INNER JOIN [Specs] ON [FlangeStandards].[Parent] = [Specs].[Guid];";
      // The keys are the view's output aliases. The extra columns are appended after the Guid
      // aliases here, although the select places them before the Guid columns.
      var keysList = new List<string>
      {
        "Spec",
        "FlangeStandard",
        "Comment",
        "JointName",
        "EndConditions1",
        "EndConditions2",
        "IsLugSet",
        "PressureClass",
        "NominalDiameter",
        "NominalUnit",
        "PartType",
        "BoltCompatibleStd",
        "BoltSize",
        "NumberInSet",
        "ShortDescription",
        "PartFamilyLongDesc",
        "PartSizeLongDesc",
        "Length",
        "StudTypeDescription",
        "StudDescription",
        "CompatibleStandard",
        "Manufacturer",
        "Material",
        "MaterialCode",
        "ItemCode",
        "DesignStd",
        "DesignPressureFactor",
        "Weight",
        "WeightUnit",
        "GasketStd",
        "Facing",
        "FlangeThickness",
        "Schedule",
        "WallThickness",
        "EngagementLength",
        "ContentIsoSymbolTypeDefinition",
        "ContentIsoSymbolSKeyDefinition",
        "SpecGuid",
        "FlangeStandardGuid",
        "JointGuid",
        "PressureClassGuid",
        "NominalDiameterGuid",
        "BoltPartDefinitionGuid",
      };
      foreach (var missingColumn in missingDefinitionColumns)
      {
        keysList.Add(missingColumn);
      }
      // update Views
      dataHandler.UpdateView("BoltPartDefinitions_VIEW", selectString, keysList);
    }

    /// <summary>
    /// Describes BoltPartDefinitionsLink, whose rows point at a definition through Parent. It holds
    /// one bool flag column, defaulting to false, for each definition column outside the propagate
    /// exceptions. The column set is read from the live BoltPartDefinitions table, so this check
    /// has to run after the definitions check.
    /// </summary>
    private static void CheckBoltPartBoltPartDefinitionsLinkTables(BoltCalculationData dataManager, BoltCalculationSettings settings, DataHandler.DataHandler dataHandler, List<string> mustHaveDefinitionColumns, List<string> missingDefinitionColumns)
    {
      // logic behind this is:
      // 1. we need the structure from old version!
      // 2. add new columns as they are missing from table
      
      DataTable rtvData = new DataTable();
      // Starts as the existing link table's columns, or empty if the table has none. Every column
      // the new description also has is removed from it, so anything left is a column about to
      // disappear. For example, after "Remark" is dropped from the definitions, "Remark" remains
      // here and forces the view to be deleted.
      var oldLinkDefinitions = dataHandler.GetTableColumnNames("BoltPartDefinitionsLink", true) ?? new List<string>();
      DataColumn boltPartGuid_RtvDataColumn = new DataColumn("Guid", typeof(Guid))
      {
        Unique = true, AllowDBNull = false
      };
      rtvData.Columns.Add(boltPartGuid_RtvDataColumn);
      mustHaveDefinitionColumns.Add("Guid");
      if(oldLinkDefinitions.Contains(boltPartGuid_RtvDataColumn.ColumnName))
      {
        oldLinkDefinitions.Remove(boltPartGuid_RtvDataColumn.ColumnName);
      }
      // These definition columns get no flag column in the link table and no _Link alias in the
      // view; they appear only as values from BoltPartDefinitions.
      List<string> propagateExceptions = new List<string>()
      {
        "Guid",
        "PartType",
        "Parent",
        "BoltCompatibleStd",
        "PartFamilyLongDesc",
        "PartSizeLongDesc",
      };
      // Names are read from the definitions table as UpdateClass just left it, so the flags follow
      // its current columns, including extra and kept custom ones.
      foreach (var columnName in dataHandler.GetTableColumnNames("BoltPartDefinitions", false))
      {
        if (oldLinkDefinitions.Contains(columnName))
        {
          oldLinkDefinitions.Remove(columnName);
        }
        if (!propagateExceptions.Contains(columnName))
        {
          // Each flag takes the same name as its definition column. For example, "Material" in
          // BoltPartDefinitions gives a bool "Material" in BoltPartDefinitionsLink.
          DataColumn link_RtvDataColumn = new DataColumn(columnName, typeof(bool))
          {
            DefaultValue = false,
          };
          rtvData.Columns.Add(link_RtvDataColumn);
          mustHaveDefinitionColumns.Add(columnName);
        }
      }
      DataColumn boltPartDefinitionGuid = new DataColumn("Parent", typeof(Guid))
      {
        AllowDBNull = false
      };
      rtvData.Columns.Add(boltPartDefinitionGuid);
      mustHaveDefinitionColumns.Add("Parent");
      
      if(oldLinkDefinitions.Contains(boltPartDefinitionGuid.ColumnName))
      {
        oldLinkDefinitions.Remove(boltPartDefinitionGuid.ColumnName);
      }
      // This is true only when the old link table had a column with no counterpart in the new
      // description; only then are the view and the structure rebuilt.
      var hasChangedStructure = oldLinkDefinitions.Count > 0;
      if (hasChangedStructure)
      {
        dataHandler.DeleteView("BoltPartDefinitionsLink_VIEW", true);
      }
      dataHandler.UpdateClass("BoltPartDefinitionsLink", rtvData, hasChangedStructure);
      // create views
      var selectString = $@"SELECT DISTINCT
   [Specs].[Spec] [Spec], 
   [FlangeStandards].[FlangeStandard] [FlangeStandard], 
   [FlangeStandards].[Comment] [Comment], 
   [Joints].[JointName] [JointName], 
   [Joints].[EndConditions1] [EndConditions1], 
   [Joints].[EndConditions2] [EndConditions2], 
   [Joints].[IsLugSet] [IsLugSet], 
   [PressureClasses].[PressureClass] [PressureClass], 
   [NominalDiameters].[NominalDiameter] [NominalDiameter], 
   [NominalDiameters].[NominalUnit] [NominalUnit], ";
      foreach (var columnName in dataHandler.GetTableColumnNames("BoltPartDefinitions", false))
      {
        if (columnName == "Guid")
        {
          continue;
        }
        selectString += $@"
   [{"BoltPartDefinitions"}].[{columnName}] [{columnName}], ";
        if (!propagateExceptions.Contains(columnName))
        {
          selectString += $@"
   [{"BoltPartDefinitionsLink"}].[{columnName}] [{columnName + ColLinkAdd}], ";
        }
      }
      // The FROM starts at the link table, so only definitions that have a link row reach this
      // view.
      selectString += $@"
   [Specs].[Guid] [SpecGuid], 
   [FlangeStandards].[Guid] [FlangeStandardGuid], 
   [Joints].[Guid] [JointGuid],
   [PressureClasses].[Guid] [PressureClassGuid],
   [NominalDiameters].[Guid] [NominalDiameterGuid],
   [BoltPartDefinitions].[Guid] [BoltPartDefinitionGuid], 
   [BoltPartDefinitionsLink].[Guid] [BoltPartDefinitionGuid_Link]
FROM   ([BoltPartDefinitionsLink]
   INNER JOIN [BoltPartDefinitions] ON [BoltPartDefinitionsLink].[Parent] = [BoltPartDefinitions].[Guid])
   INNER JOIN [NominalDiameters] ON [BoltPartDefinitions].[Parent] = [NominalDiameters].[Guid]
   INNER JOIN [PressureClasses] ON [NominalDiameters].[Parent] = [PressureClasses].[Guid]
   INNER JOIN [Joints] ON [PressureClasses].[Parent] = [Joints].[Guid]
   INNER JOIN [FlangeStandards] ON [Joints].[Parent] = [FlangeStandards].[Guid]
   INNER JOIN [Specs] ON [FlangeStandards].[Parent] = [Specs].[Guid];";
      // PartType and BoltCompatibleStd are added by the loop below from the table columns, in the
      // same order as in the select.
      var keysList = new List<string>
      {
        "Spec",
        "FlangeStandard",
        "Comment",
        "JointName",
        "EndConditions1",
        "EndConditions2",
        "IsLugSet",
        "PressureClass",
        "NominalDiameter",
        "NominalUnit"
      };
      // This repeats the loop that built the select, so the keys follow the same column order:
      // hierarchy names, then value and flag per column, then the Guid aliases.
      foreach (var columnName in dataHandler.GetTableColumnNames("BoltPartDefinitions", false))
      {
        if (columnName == "Guid")
        {
          continue;
        }
        keysList.Add(columnName);
        if (!propagateExceptions.Contains(columnName))
        {
          keysList.Add(columnName + ColLinkAdd);
        }
      }
      // create views
      var additionalKeysList = new List<string>
      {
        "SpecGuid",
        "FlangeStandardGuid",
        "JointGuid",
        "PressureClassGuid",
        "NominalDiameterGuid",
        "BoltPartDefinitionGuid",
        "BoltPartDefinitionGuid_Link",
      };
      {
        foreach (var keyName in additionalKeysList)
        {
          keysList.Add(keyName);
        }
      }
      // update Views
      dataHandler.UpdateView("BoltPartDefinitionsLink_VIEW", selectString, keysList);
    }

    /// <summary>
    /// Brings the whole bolt catalog schema up to date, and the order of the checks matters. Each
    /// table's Parent refers to the table checked before it. The definitions check relies on the
    /// must-have names gathered by the earlier checks. The link check reads the definitions table
    /// that the previous step just updated. The two lists live only for this run. Indexes are
    /// ensured once every table exists, and the settings are saved only if they report changes, for
    /// example after the keep choice in the dialog.
    /// </summary>
    public static void CheckBoltPartTables()
    {
      var dataManager = SettingsManager.Instance.BoltCalculationData;
      BoltCalculationSettings settings = SettingsManager.Instance.BoltCalculationData.Settings;
      var dataHandler = SettingsManager.Instance.BoltCalculationData.GetDataHandler(settings.BoltCatalogInternal, settings.BoltCatalogDbType);
      List<string> mustHaveDefinitionColumns = new List<string>();
      List<string> missingDefinitionColumns = new List<string>();
      // sorted alwasy, First the most important Tables!
      CheckBoltPartSpecsTables(dataManager, settings, dataHandler, mustHaveDefinitionColumns, missingDefinitionColumns);
      CheckBoltPartFlangeStandardsTables(dataManager, settings, dataHandler, mustHaveDefinitionColumns, missingDefinitionColumns);
      CheckBoltPartJointsTables(dataManager, settings, dataHandler, mustHaveDefinitionColumns, missingDefinitionColumns);
      CheckBoltPartPressureClassesTables(dataManager, settings, dataHandler, mustHaveDefinitionColumns, missingDefinitionColumns);
      CheckBoltPartNominalDiametersTables(dataManager, settings, dataHandler, mustHaveDefinitionColumns, missingDefinitionColumns);
      CheckBoltPartBoltPartDefinitionsTables(dataManager, settings, dataHandler, mustHaveDefinitionColumns, missingDefinitionColumns);
      CheckBoltPartBoltPartDefinitionsLinkTables(dataManager, settings, dataHandler, mustHaveDefinitionColumns, missingDefinitionColumns);
      dataManager.EnsureBoltCatalogIndexes();
      if (settings.HasChanges())
      {
        settings.Save();
      }
    }
    #endregion

    /// <summary>
    /// The root node returns an empty display name.
    /// </summary>
    public override string GetDisplayName()
    {
      return string.Empty;
    }

    /// <summary>
    /// Sort options used by GetSpecsList. Natural and case-insensitive sorting default to true,
    /// while descending sorting defaults to false, because its field in the Save region is left
    /// uninitialized.
    /// </summary>
    public bool IsSortNatural
    {
      get => _isSortNatural; set => _isSortNatural = value;
    }

    private bool _isSortNatural = true;

    public bool IsSortDescending
    {
      get => _isSortDescending; set => _isSortDescending = value;
    }

    public bool IsSortIgnoreCase
    {
      get => _isSortIgnoreCase; set => _isSortIgnoreCase = value;
    }

    private bool _isSortIgnoreCase = true;

    private Guid _guid = Guid.Empty;

    private Dictionary<string, string> _projectSpecsList;

    /// <summary>
    /// The pipe specs of the current project (the .pspx spec files in its folder) by name, with
    /// their short description (empty: the spec files carry none here). Read once.
    /// </summary>
    public Dictionary<string, string> ProjectSpecsList
    {
      // Spec files are searched recursively, and keys are file names without extension compared
      // case-insensitively. For example, "CS150.pspx" found in two subfolders gives one key,
      // "CS150". A missing folder leaves an empty dictionary that stays cached, so later reads do
      // not search again.
      get
      {
        if (_projectSpecsList == null)
        {
          _projectSpecsList = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
          string projectFolder = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;
          if (!string.IsNullOrEmpty(projectFolder) && System.IO.Directory.Exists(projectFolder))
          {
            foreach (string specFile in System.IO.Directory.GetFiles(projectFolder, "*.pspx", System.IO.SearchOption.AllDirectories))
            {
              _projectSpecsList[System.IO.Path.GetFileNameWithoutExtension(specFile)] = string.Empty;
            }
          }
        }
        return _projectSpecsList;
      }
    }

    /// 
    /// @return The method returns a boolean value.
    public override bool GetIsFreshAdded() => _isFreshAdded;

    /// 
    /// The function sets the value of the private variable _isFreshAdded to the value passed in the parameter
    /// isFreshAdded.
    /// @param isFreshAdded true if the object is freshly added to the database, false if it is an existing
    /// object that has been modified.
    public override void SetIsFreshAdded(bool isFreshAdded) => _isFreshAdded = isFreshAdded;

    /// 
    /// The function returns the value of the private boolean variable _isNew.
    /// @return The method GetIsNew() is returning a boolean value.
    public override bool GetIsNew() => _isNew;

    /// 
    /// The function sets the value of the isNew flag to true or false.
    /// @param isNew true if the object is new, false if it is not.
    public override void SetIsNew(bool isNew) => _isNew = isNew;

    /// 
    /// The function returns the value of the private variable _isDeleted.
    /// @return The method is returning a boolean value.
    public override bool GetIsDeleted() => _isDeleted;
    /// The root has no parent level, so it is never copied under another item.
    public override BoltPartsBase CopyTo(BoltPartsBase parent, out bool isUpdated, bool checkDuplicates = false, bool replace = false, bool extendChildren = false)
    {
      // Returning null with isUpdated false tells the caller that no copy was made.
      isUpdated = false;
      return null;
    }


    /// 
    /// The function SetIsDeleted() sets the _isDeleted variable to the value of the isDeleted parameter and
    /// then iterates through the SpecsList collection and sets the IsDeleted property of each item in the
    /// collection to the value of the isDeleted parameter
    /// @param isDeleted A boolean value that indicates whether the object has been deleted or not.
    /// @param forAllChildren If true, the deletion also marks its children.
    public override void SetIsDeleted(bool isDeleted, bool forAllChildren = true)
    {
      // The deleted flag passes to each spec's own SetIsDeleted, which receives forAllChildren as
      // well. With forAllChildren false, only the root's flag changes.
      _isDeleted = isDeleted;
      if (forAllChildren)
      {
        if (SpecsList != null)
        {
          foreach (var item in SpecsList)
          {
            item.SetIsDeleted(isDeleted, forAllChildren);
          }
        }
      }
    }

    /// 
    /// Returns true if the specs list is not null and at least one spec has deleted items.
    /// @return The method GetHasDeleted() is returning a boolean value.
    public override bool GetHasDeleted()
    {
      if (SpecsList != null)
      {
        // Delegates to each spec's HasDeleted; with no specs loaded, or an empty list, the result
        // is false.
        return SpecsList.Where(o => o.HasDeleted).ToList().Count > 0;
      }

      return false;
    }

    /// 
    /// If the specs list is not null and has at least one element that has changes, return
    /// true
    public bool HasChanges
    {
      get
      {
        if (SpecsList != null)
        {
          // Only the specs are consulted; the root's own flags do not count, so a root with no
          // specs loaded reports no changes. ApplyChanges uses this value as its gate.
          return SpecsList.Where(o => o.HasChanges).ToList().Count > 0;
        }

        return false;
      }
    }

    /// 
    /// It returns true if there are errors in specs of the list that are not deleted
    public bool HasErrors
    {
      get
      {
        if (SpecsList != null)
        {
          // Errors in specs marked deleted are ignored. For example, a spec with errors that is
          // also deleted does not make IsValid return false.
          return SpecsList.Where(o => o.HasErrors && !o.IsDeleted).ToList().Count > 0;
        }

        return false;
      }
    }

    /// 
    /// It checks if there are any errors in the list of specs.
    /// @return The method returns a boolean value.
    public bool IsValid()
    {
      return !HasErrors;
    }

    /// 
    /// The HasChildren property returns true if the children are not loaded yet, otherwise if the specs list is not
    /// null and has a count greater than 0
    public bool HasChildren
    {
      get
      {
        // Before loading, this answers true without querying anything, so CopyChildren goes on to
        // read Specs, which triggers the load.
        if (!HasChildsLoaded)
        {
          return true;
        }
        return SpecsList != null && SpecsList.Count > 0;
      }
    }

    /// 
    /// It returns true if the specified definition is a BoltPartsSpec and if a spec with the same name
    /// is already in the list
    /// @param definition The definition to check for.
    /// @return The method returns a boolean value.
    public override bool ContainsDefinition(BoltPartsBase definition)
    {
      // At this level only specs count as definitions. Names are compared exactly and
      // case-sensitively, and reading Specs loads the list first if needed.
      var spec = definition as BoltPartsSpec;
      return spec != default(BoltPartsSpec) && Specs.Where(o => o.SpecName == spec.SpecName).ToList().Count > 0;
    }

    /// <summary>
    /// Runs only when some spec reports changes. Each spec applies its own changes against prj, and
    /// its IsUpdated receives the running OR of the results so far. For example, results false,
    /// true, false set IsUpdated to false, true, true. The data handler commits only if at least
    /// one spec reported a change.
    /// </summary>
    public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
    {
      var hasChanges = this.HasChanges;
      var prjChanges = false;
      if (hasChanges && SpecsList != null)
      {
        // The root's three flags are captured before the spec loop and written back afterwards, so
        // they end with the values they had before it.
        var isNew = this._isNew;
        var isFreshAdded = this._isFreshAdded;
        var isDeleted = this._isDeleted;
        if (SpecsList != null)
        {
          foreach (var calcSpec in SpecsList)
          {
            calcSpec.IsUpdated = prjChanges |= calcSpec.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
          }
        }
        this._isNew = isNew;
        this._isFreshAdded = isFreshAdded;
        this._isDeleted = isDeleted;
        // The commit runs only after some spec reported a change, and Reset(true) runs only if the
        // commit returns true. A failed commit leaves the spec flags and pending deletions
        // untouched.
        if (prjChanges)
        {
          prjChanges = this.DataHandler.Commit();
        }
        if (prjChanges)
        {
          Reset(true);
        }
      }
      // prjDbChanges is ORed, so a caller looping over several projects collects a result across
      // calls. The return value says whether changes existed, not whether they were committed.
      prjDbChanges = prjDbChanges || prjChanges;
      return hasChanges;
    }

    /// 
    /// It resets the changes made to the object
    /// @param afterApply if true, the reset is done after the changes have been applied to the database
    public void Reset(bool afterApply = false)
    {
      // Reset works in two modes. After an apply, only specs flagged IsUpdated are handled:
      // deleted ones are removed from the list and the rest take a new save copy. Otherwise every
      // spec is handled: new ones are removed and the rest roll back through ResetChanges.
      // Removals wait until after the loop, since a List cannot change during foreach.
      List<BoltPartsSpec> deleteSpecsChildren = new List<BoltPartsSpec>();
      if (SpecsList != null)
      {
        foreach (var itemBasics in SpecsList)
        {
          // Since && binds tighter than ||, this reads (afterApply && IsUpdated) || !afterApply;
          // the line below is grouped the same way.
          if (afterApply && itemBasics.IsUpdated || !afterApply)
          {
            if (afterApply && itemBasics.IsDeleted || !afterApply && itemBasics.IsNew)
            {
              deleteSpecsChildren.Add(itemBasics);
            }
            else if (afterApply)
            {
              itemBasics?.MakeSaveCopy();
            }
            else
            {
              itemBasics.ResetChanges();
            }
            itemBasics.IsNew = false;
            itemBasics.IsFreshAdded = false;
            itemBasics.IsDeleted = false;
            itemBasics.IsUpdated = false;
            itemBasics.IsModified = false;
          }
        }
      }
      this._isNew = false;
      this._isFreshAdded = false;
      this._isDeleted = false;
      this.IsUpdated = false;
      this.IsModified = false;
      foreach (var itemSingleModuleDimConditionBasics in deleteSpecsChildren)
      {
        SpecsList.Remove(itemSingleModuleDimConditionBasics);
      }
    }

    /// ************ Specs (Base level) ************
    /// <summary>
    /// SpecDataTable is a property that returns a DataTable object that contains the values of the Specs table in the database
    /// </summary>
    /// <value> A DataTable object.</value>
    public DataTable SpecDataTable
    {
      get
      {
        // An empty table is treated like null and read again, so a Specs table without rows is
        // queried on every access.
        if (_specDataTable == null || _specDataTable.Rows.Count == 0)
        {
          _specDataTable = this.DataHandler.GetValues("Specs", null, null, false);
        }

        return _specDataTable;
      }

      set => _specDataTable = value;
    }

    private DataTable _specDataTable;

    /// <summary>
    /// If the flag HasChildsLoaded is not set, load the specs list from the database, and then set the flag.
    /// </summary>
    /// <value> A list of BoltPartsSpec objects.</value>
    public List<BoltPartsSpec> Specs
    {
      // On the first read, each Specs row becomes a spec that carries the root's deleted flag and
      // its own save copy. The rows are appended to any specs already in SpecsList, CollectionSave
      // then snapshots the list, and the root takes a save copy if it has none. The loaded flag is
      // set before the rows are read.
      get
      {
        if (!HasChildsLoaded)
        {
          if (SpecsList == null)
          {
            SpecsList = new List<BoltPartsSpec>();
          }

          HasChildsLoaded = true;
          DataTable specsList = SpecDataTable;
          if (specsList != null)
          {
            foreach (DataRow item in specsList.Rows)
            {
              var specName = item["Spec"].ToString();
              Guid specGuid = (Guid) item["Guid"];

              BoltPartsSpec quantitySpec = new BoltPartsSpec(this, specName, specGuid, IsDeleted);
              quantitySpec?.MakeSaveCopy();
              SpecsList.Add(quantitySpec);
            }
            CollectionSave();
          }
          // The overloaded == goes through the static Equals, so this is true only when SaveCopy
          // is null.
          if (SaveCopy == default(BoltParts))
          {
            MakeSaveCopy();
          }
        }
        return SpecsList;
      }
      // Assigning a list marks the children as loaded, so the database rows are never merged into
      // it afterwards.
      set
      {
        HasChildsLoaded = true;
        SpecsList = value;
      }
    }

    /// <summary>
    /// This is the raw list: unlike Specs it never loads anything, so it stays null until Specs is
    /// read or a list is assigned.
    /// </summary>
    public List<BoltPartsSpec> SpecsList
    {
      get => _specsList; set => _specsList = value;
    }

    private List<BoltPartsSpec> _specsList;

    /// 
    /// The function adds a spec to the list of specs.
    /// @param specName The name of the spec.
    /// @param comment string.
    /// @return BoltPartsSpec object.
    public BoltPartsSpec AddSpec(string specName, string comment = null)
    {
      // A new spec gets a fresh Guid, IsNew true and no deleted flag. Adding it through Specs
      // loads the existing specs first, so the new one is appended after them.
      BoltPartsSpec specNew = new BoltPartsSpec(this, specName, Guid.NewGuid(), false)
      {
        IsNew = true
      };
      Specs.Add(specNew);
      return specNew;
    }

    /// 
    /// It returns a list of BoltPartsSpec objects that have a name that ends with the specified language.
    /// @param language The language of the specs.
    /// @return A list of BoltPartsSpec objects.
    public List<BoltPartsSpec> GetLocalizedSpecs(string language)
    {
      // Without a language, the live Specs list itself is returned. With one, a new list holds the
      // specs whose name ends in "[language]", compared case-insensitively. For example, "de"
      // matches "CS150 [DE]" but not "CS150 [de] old".
      var list = Specs;
      if (!string.IsNullOrEmpty(language))
      {
        var regStr = @"\A.*\[" + language + @"\]\z";
        list = Specs.Where(o => Regex.IsMatch(o.Name, regStr, RegexOptions.IgnoreCase)).ToList();
      }
      return list;
    }

    /// 
    /// If the language is not null or empty, then the regStr is changed to include the language.
    /// 
    /// The Regex.IsMatch method is a static method that returns true if the input string matches the
    /// specified regular expression pattern.
    /// @param specName The name of the spec to find.
    /// @param language The language of the spec
    /// @return The first element that matches the regular expression.
    public BoltPartsSpec this[string specName, string language]
    {
      get
      {
        // specName is matched literally. Trailing whitespace before the optional "[lang]" suffix
        // is allowed.
        var regStr = @"\A" + Regex.Escape(specName) + @"\s*\z";
        // For example, specName "CS150" with language "en" matches "CS150 [EN]" and "CS150[en]".
        // Without a language, it matches "CS150" and "CS150  " but not "CS150 [EN]". Find returns
        // the first match, or null.
        if (!string.IsNullOrEmpty(language))
        {
          regStr = @"\A" + Regex.Escape(specName) + @"\s*" + @"\[" + language + @"\]\z";
        }

        return Specs.Find(o => Regex.IsMatch(o.Name, regStr, RegexOptions.IgnoreCase));
      }
    }

    public BoltPartsSpec this[string specName]
    {
      get
      {
        // The match is exact and case-sensitive, and unlike the two-argument indexer, trailing
        // spaces count. The result is null when no spec matches.
        return Specs.Find(o => o.Name == specName);
      }
    }

    public BoltPartsSpec this[Guid guid]
    {
      get
      {
        // Matches the spec Guid exactly and returns null when none matches; reading Specs loads
        // the list first.
        return Specs.Find(o => o.Guid == guid);
      }
    }

    public List<string> SpecNamesList
    {
      // Reading this loads the specs if needed and builds a new list of names on each call.
      get => Specs.Select(o => o.Name).ToList();
    }

    /// <summary>
    /// Starts from the project's spec names. With baseInit true, the result is the union of project
    /// specs and catalog specs. With baseInit false, it is the project specs minus those already in
    /// the catalog, keeping currentEditStd. For example, project {A, B, C}, catalog {A, B} and
    /// editing B give {B, C}.
    /// </summary>
    public DataTable GetSpecsList(bool baseInit, string currentEditStd = null)
    {
      DataTable listSpecs = new DataTable();
      listSpecs.Columns.Add(new DataColumn("Spec", typeof(string)));
      listSpecs.Columns.Add(new DataColumn("ShortDescription", typeof(string)));
      List<string> specsList = new List<string>(this.BoltParts.ProjectSpecsList.Keys.ToList());
      if (Specs != null)
      {
        foreach (var spec in Specs)
        {
          if (baseInit)
          {
            if (!specsList.Contains(spec.Name))
            {
              specsList.Add(spec.Name);
            }
          }
          else
          {
            if (spec.Name != currentEditStd && specsList.Contains(spec.Name))
            {
              specsList.Remove(spec.Name);
            }
          }
        }
      }
      // Cache handed to NaturalCompare; it is shared only by the comparisons of this one sort.
      Dictionary<string, string[]> _treeSortDict = new Dictionary<string, string[]>();
      specsList.Sort(delegate(string firstVal, string secondVal)
      {
        // Two non-null names are upper-cased when IsSortIgnoreCase is set. They are then compared
        // with NaturalCompare or with the culture-sensitive string.CompareTo, and the result is
        // negated when sorting descending. A null name sorts last in ascending order and first in
        // descending order.
        if (firstVal != null && secondVal != null)
        {
          string firstValueCompare = IsSortIgnoreCase ? firstVal.ToUpper() : firstVal;
          string secondValueCompare = IsSortIgnoreCase ? secondVal.ToUpper() : secondVal;
          int val = 0;
          if (IsSortNatural)
          {
            val = NaturalCompare(firstValueCompare, secondValueCompare, _treeSortDict);
          }
          else
          {
            val = firstValueCompare.CompareTo(secondValueCompare);
          }

          return IsSortDescending ? -val : val;
        }

        if (firstVal != null)
        {
          return IsSortDescending ? 1 : -1;
        }

        if (secondVal != null)
        {
          return IsSortDescending ? -1 : 1;
        }

        return 0;
      });
      foreach (var specName in specsList)
      {
        var dataRow = listSpecs.NewRow();
        dataRow["Spec"] = specName;
        // ProjectSpecsList values are empty strings, so project specs get an empty description,
        // while catalog-only specs show their own name instead.
        if (this.BoltParts.ProjectSpecsList.ContainsKey(specName))
        {
          dataRow["ShortDescription"] = this.BoltParts.ProjectSpecsList[specName];
        }
        else
        {
          dataRow["ShortDescription"] = specName;
        }
        listSpecs.Rows.Add(dataRow);
      }
      return listSpecs;
    }

    /// <summary>
    /// SpecsSave is a property of type List<BoltPartsSpec> that saves the state of the Specs list so that it can be restored later
    /// </summary>
    /// <value> A list of BoltPartsSpec objects.</value>
    public List<BoltPartsSpec> SpecsSave
    {
      get => _specListSave; set => _specListSave = value;
    }

    private List<BoltPartsSpec> _specListSave;

    /// 
    /// If the saved collection is not null, then the specsList is set to a copy of it and each spec in the
    /// specsList is reset.
    /// 
    /// The saved collection is then set to null.
    public void CollectionReset()
    {
      // Membership is restored from the snapshot into a new list. The snapshot holds the same spec
      // objects, not copies, so each spec's own state is rolled back by ResetChanges. The snapshot
      // is then dropped, so the next CollectionSave takes a fresh one.
      if (SpecsSave != null)
      {
        SpecsList = new List<BoltPartsSpec>(SpecsSave);
        foreach (var specNamesList in SpecsList)
        {
          specNamesList.ResetChanges();
        }
      }

      SpecsSave = null;
    }

    /// 
    /// The CollectionSave() function saves the current state of the collection to a list
    public void CollectionSave()
    {
      var specsList = SpecsList;
      // A snapshot is taken only while none exists, so repeated calls keep the first one until
      // CollectionReset clears it. Each spec snapshots its own children before the list itself is
      // copied.
      if (SpecsSave == null && specsList != null)
      {
        foreach (var quantitySpec in specsList)
        {
          quantitySpec.CollectionSave();
        }

        SpecsSave = new List<BoltPartsSpec>(specsList);
      }
    }

    /// 
    /// The function checks if the object has children, if it does, it creates a
    /// new list of copies of them and adds them to the parent object.
    /// @param parentBoltParts The parent object to which this object will be copied.
    /// @param checkDuplicates If set to true, the method will check for duplicates.
    /// @param replaceItem If true, the item will be replaced with the copied item.
    public void CopyChildren(BoltParts parentBoltParts, bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
    {
      // The target's current list is snapshotted and then replaced by an empty list. Each spec of
      // this object is copied with the target as parent, and only copies reported as updated are
      // added. Without children, the target is left untouched.
      if (this.HasChildren)
      {
        parentBoltParts.CollectionSave();
        parentBoltParts.SpecsList = new List<BoltPartsSpec>();
        foreach (var quantitySpec in Specs)
        {
          var specItemCopy = quantitySpec.Copy(out var specItemCopyIsUpdated, parentBoltParts, checkDuplicates, replaceItem);
          if (specItemCopyIsUpdated)
          {
            parentBoltParts.SpecsList.Add(specItemCopy);
          }
        }
        parentBoltParts.HasChildsLoaded = true;
      }
    }

    #region Save

    private BoltParts _saveCopy;
    private bool _isNew;
    private bool _isFreshAdded;
    private bool _isDeleted;
    private bool _isSortDescending;

    /// 
    /// It creates a copy of the current object and stores it in the SaveCopy property
    public void MakeSaveCopy()
    {
      // Stores whatever Clone returns; see Clone for what that object contains.
      SaveCopy = Clone();
    }

    /// <summary>
    /// SaveCopy is a property of type BoltParts that is used to store a copy of the object.
    /// </summary>
    /// <value> A BoltParts object.</value>
    public BoltParts SaveCopy
    {
      get => _saveCopy; set => _saveCopy = value;
    }

    /// 
    /// The function creates a new instance of the class and returns it.
    /// @return A new instance of the BoltParts class.
    public BoltParts Clone()
    {
      // The new root comes from the constructor, with a new Guid, no specs loaded and default sort
      // settings; none of this object's state is carried over.
      BoltParts quantityCalculationSpecSetting = new BoltParts();

      return quantityCalculationSpecSetting;
    }

    #endregion

    #region Helper Jobs

    #region Flang Std Helper

    private Dictionary<string, string> _catalogFlangeStandardsList;

    /// 
    /// If the flange standards list is null, then create it and populate it with the flange standards from the
    /// specs of the bolt catalog, then populate it with the flange standards from the reference catalog.
    public Dictionary<string, string> CatalogFlangeStandardsList
    {
      get
      {
        // Built in three passes with case-insensitive keys, where the first entry for a key wins.
        // Pass one takes standards with no language key, or one equal to the UI culture's full
        // name (such as "de-DE") or its two-letter name (such as "de"), adding base name and
        // comment. Other languages are set aside and add their base name in pass two only if it is
        // still free. Pass three adds values from the reference catalog. The result stays null,
        // and is rebuilt on the next read, if no pass found any entry.
        if (_catalogFlangeStandardsList == null)
        {
          Dictionary<string, BoltPartsFlangeStandard> foundCultureMappingFlangeStandardsList = new Dictionary<string, BoltPartsFlangeStandard>();
          // add flange standards -> Specs DataBase
          foreach (var spec in this.Specs)
          {
            foreach (var flangeStandard in spec.FlangeStandards)
            {
              if (_catalogFlangeStandardsList == null)
              {
                _catalogFlangeStandardsList = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
              }

              var key = flangeStandard.FlangeStandardName;
              if (string.IsNullOrWhiteSpace(flangeStandard.FlangeStandardLanguageKey) || flangeStandard.FlangeStandardLanguageKey.Equals(PlantToolsResources.Culture.Name, StringComparison.CurrentCultureIgnoreCase) || flangeStandard.FlangeStandardLanguageKey.Equals(PlantToolsResources.Culture.TwoLetterISOLanguageName, StringComparison.CurrentCultureIgnoreCase))
              {
                var key2 = flangeStandard.FlangeStandardBaseName;
                // base key
                if (!string.IsNullOrEmpty(key2))
                {
                  if (!_catalogFlangeStandardsList.ContainsKey(key2))
                  {
                    _catalogFlangeStandardsList.Add(key2, flangeStandard.Comment);
                  }
                }
              }
              else
              {
                if (!string.IsNullOrEmpty(key) && !_catalogFlangeStandardsList.ContainsKey(key))
                {
                  if (!foundCultureMappingFlangeStandardsList.ContainsKey(key))
                  {
                    foundCultureMappingFlangeStandardsList.Add(key, flangeStandard);
                  }
                }
              }
            }
          }

          foreach (var foundCultureMappingFlangeStandard in foundCultureMappingFlangeStandardsList)
          {
            var key2 = foundCultureMappingFlangeStandard.Value.FlangeStandardBaseName;
            // base key
            if (!string.IsNullOrEmpty(key2))
            {
              if (!_catalogFlangeStandardsList.ContainsKey(key2))
              {
                _catalogFlangeStandardsList.Add(key2, foundCultureMappingFlangeStandard.Value.Comment);
              }
            }
          }

          // add flange standards -> RefDataBase
          DataHandler.DataHandler dataHandlerRef = this.BoltCalculationDataManager.GetDataHandler(this.BoltCalculationSettings.ReferenceCatalogInternal, DatabaseType.SQLite);
          // A blank FlangeStandardProperty setting falls back to the reference catalog column
          // "FlangeStd".
          var name = this.BoltCalculationSettings.FlangeStandardProperty.Trim();
          if (string.IsNullOrEmpty(name))
          {
            name = "FlangeStd";
          }
          var flangeStandardValues = dataHandlerRef.GetValues("EngineeringItems", new List<string>
          {
            name,
            "ShortDescription",
          }, null, true);

          foreach (DataRow item in flangeStandardValues.Rows)
          {
            if (_catalogFlangeStandardsList == null)
            {
              _catalogFlangeStandardsList = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            }

            // Values are trimmed, and keys already taken by the specs keep their spec comment; the
            // first row wins among duplicates.
            var key = item[name].ToString().Trim();
            if (!string.IsNullOrEmpty(key) && !_catalogFlangeStandardsList.ContainsKey(key))
            {
              _catalogFlangeStandardsList.Add(key, item["ShortDescription"].ToString());
            }
          }
        }

        return _catalogFlangeStandardsList;
      }
    }

    #endregion

    #region Pressure Helper

    public List<string> PressureClassesList
    {
      get
      {
        // Merges non-null PressureClass values from the reference catalog's EngineeringItems with
        // the bolt catalog's PressureClasses_VIEW, reference values first. Duplicates are dropped
        // only on exact, case-sensitive matches, so "cl150" and "CL150" both stay. The list is
        // sorted with NaturalCompare on upper-cased values and cached until the setter assigns a
        // new one; assigning null forces a rebuild.
        if (_pressureClassesList == null)
        {
          _pressureClassesList = new List<string>();
          {
            // add pressure classes -> RefDataBase
            if (!string.IsNullOrEmpty(this.BoltParts.BoltCalculationSettings.ReferenceCatalogInternal))
            {
              DataHandler.DataHandler dataHandlerRef = this.BoltParts.BoltCalculationDataManager.GetDataHandler(this.BoltParts.BoltCalculationSettings.ReferenceCatalogInternal, DatabaseType.SQLite);
              var fillterColumnNames = new List<string>
              {
                "PressureClass"
              };
              // The column name passes through DecorateNameForSqlQuery before it forms the IS NOT
              // NULL filter, so null classes are excluded by the query itself.
              var condition = string.Format("{0} IS NOT NULL", FenroNor.PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("PressureClass"));
              var dataTableRef = dataHandlerRef.GetValues("EngineeringItems", fillterColumnNames, condition, true);
              if (dataTableRef != null && dataTableRef.Rows != null)
              {
                foreach (var dataRowObj in dataTableRef.Rows)
                {
                  var dataRow = (DataRow) dataRowObj;
                  var key = dataRow["PressureClass"].ToString();
                  if (!_pressureClassesList.Contains(key))
                  {
                    _pressureClassesList.Add(key);
                  }
                }
              }
            }
          }
          {
            // add pressure classes -> Bolt DataBase
            var dataHandlerRef = this.BoltParts.BoltCalculationDataManager.GetDataHandler(this.BoltParts.BoltCalculationSettings.BoltCatalogInternal, this.BoltParts.BoltCalculationSettings.BoltCatalogDbType);
            var dataTableRef = dataHandlerRef.GetValues("PressureClasses_VIEW", null, null, false);
            if (dataTableRef != null && dataTableRef.Rows != null)
            {
              foreach (var dataRowObj in dataTableRef.Rows)
              {
                var dataRow = (DataRow) dataRowObj;
                var key = dataRow["PressureClass"].ToString();
                if (!_pressureClassesList.Contains(key))
                {
                  _pressureClassesList.Add(key);
                }
              }
            }
          }
          Dictionary<string, string[]> sortDict = new Dictionary<string, string[]>();
          _pressureClassesList.Sort(delegate(string x, string y) { return NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict); });
        }

        return _pressureClassesList;
      }
      set
      {
        _pressureClassesList = value;
      }
    }

    private List<string> _pressureClassesList;

    #endregion

    #region Nominal Diameter Helper

    public List<NominalDiameterClass> NominalDiameterList
    {
      get
      {
        // Builds the list under a wait form. The predefined diameters come first, then reference
        // catalog diameters with a new key, then bolt catalog view rows with a new key. The
        // finally block closes the form and discards the manager, so each rebuild creates a new
        // one. Assigning null through the setter forces a rebuild.
        if (_nominalDiametersList == null)
        {
          if (_nominalDiameterEditorWaitFormManager == null)
          {
            _nominalDiameterEditorWaitFormManager = new SplashScreenManager(null, typeof(WaitFormDlg), true, true, false);
          }
          if (_nominalDiameterEditorWaitFormManager != null)
          {
            if (!_nominalDiameterEditorWaitFormManager.IsSplashFormVisible)
            {
              _nominalDiameterEditorWaitFormManager.ShowWaitForm();
            }
            _nominalDiameterEditorWaitFormManager.SetWaitFormLocation();
            _nominalDiameterEditorWaitFormManager.SetWaitFormCaption(PlantToolsResources.Loding_NominalDiameters_Caption);
          }
          try
          {
            bool isUpdate = false;
            _nominalDiametersList = PlantNominalDiameters.GetPredefinedNominalDiameters(_nominalDiameterEditorWaitFormManager);
            if (!string.IsNullOrEmpty(this.BoltParts.BoltCalculationSettings.ReferenceCatalogInternal))
            {
              _nominalDiameterEditorWaitFormManager.SetWaitFormDescription(PlantToolsResources.Loding_ReferenceCatalogNominalDiameters_Caption);
              List<NominalDiameterClass> metalList = PlantNominalDiameters.GetNominalDiametersFromCatalog(this.BoltParts.BoltCalculationSettings.ReferenceCatalogInternal);
              if (metalList != null)
              {
                if (_nominalDiametersList == null)
                {
                  _nominalDiametersList = new List<NominalDiameterClass>(metalList);
                }
                else
                {
                  foreach (var nominalClass in metalList)
                  {
                    // Matching by NominalDiameterKey means a diameter and unit found in two
                    // sources appears once, as the object from the earlier source.
                    var existingDiameter = _nominalDiametersList.Find(o => o.NominalDiameterKey == nominalClass.NominalDiameterKey);
                    if (existingDiameter == null)
                    {
                      _nominalDiametersList.Add(nominalClass);
                      isUpdate = true;
                    }
                  }
                }
              }
            }
            _nominalDiameterEditorWaitFormManager.SetWaitFormDescription(PlantToolsResources.Loding_BoltCatalogNominalDiameters_Caption);
            var dataHandlerRef = this.BoltParts.DataHandler;
            var dataTableRef = dataHandlerRef.GetValues("NominalDiameters_VIEW", null, null, false);
            if (dataTableRef != null && dataTableRef.Rows != null)
            {
              foreach (var dataRowObj in dataTableRef.Rows)
              {
                var dataRow = (DataRow) dataRowObj;
                double nominalDiameter = Convert.ToDouble(dataRow["NominalDiameter"]);
                string nominalUnit = dataRow["NominalUnit"].ToString();
                // Bolt catalog rows are keyed with GenerateNominalKey from value and unit, so they
                // are compared the same way as the catalog entries above.
                var nominalDiameterKey = NominalDiameterClass.GenerateNominalKey(nominalDiameter, nominalUnit);
                var existingDiameter = _nominalDiametersList.Find(o => o.NominalDiameterKey == nominalDiameterKey);
                if (existingDiameter == null)
                {
                  var nominalClass = PlantNominalDiameters.GetNominalDiameterClass(nominalDiameter, nominalUnit);
                  _nominalDiametersList.Add(nominalClass);
                  isUpdate = true;
                }
              }
            }
            // Sorting is skipped when nothing was appended, leaving the predefined order as it
            // came.
            if (isUpdate)
            {
              PlantNominalDiameters.SortNominals(_nominalDiametersList);
            }
          }
          finally
          {
            // This runs even if loading throws, so the wait form never stays open; the manager is
            // set to null afterwards.
            if (_nominalDiameterEditorWaitFormManager != null)
            {
              if (_nominalDiameterEditorWaitFormManager.IsSplashFormVisible)
              {
                _nominalDiameterEditorWaitFormManager.CloseWaitForm();
              }
              _nominalDiameterEditorWaitFormManager = null;
            }
          }
        }

        return _nominalDiametersList;
      }
      set
      {
        _nominalDiametersList = value;
      }
    }

    private List<NominalDiameterClass> _nominalDiametersList;
    private SplashScreenManager _nominalDiameterEditorWaitFormManager;

    /* This is an event declaration. It defines an event called NominalDiameterAdded that can be subscribed
    to by other classes. */
    public event EventHandler NominalDiameterAdded;

    /* Adds a nominal diameter to the list if it is not contained yet, sorts the list and raises
    NominalDiameterAdded. */
    public void AddNominalDiameter(NominalDiameterClass nominalClass, BoltPartsBase selectedData = null)
    {
      // The null check goes through the BoltParts held by the settings singleton, which may build
      // that object's list. The add, sort and event then work on this object's
      // NominalDiameterList, which is built on first read. Contains relies on NominalDiameterClass
      // equality, and the event fires only when an item was actually added.
      if (nominalClass != null)
      {
        if (SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.NominalDiameterList != null)
        {
          if (!NominalDiameterList.Contains(nominalClass))
          {
            NominalDiameterList.Add(nominalClass);
            PlantNominalDiameters.SortNominals(NominalDiameterList);

            NominalDiameterAdded?.Invoke(this, EventArgs.Empty);
          }
        }
      }
    }
    #endregion
    #endregion

    /// <summary>
    /// Any non-null BoltParts compares equal to this one, since no fields are compared; only null
    /// gives false.
    /// </summary>
    public bool Compare(BoltParts second)
    {
      if (second == null)
      {
        return false;
      }
      return true;
    }

    // Static method to test the equality of two objects.
    public static bool Equals(object first, object second)
    {
      // Two nulls are equal and a single null is unequal. Otherwise both arguments are cast to
      // BoltParts, so passing any other type throws InvalidCastException.
      if (first == null && second == null)
      {
        return true;
      }
      if (first == null)
      {
        return false;
      }
      if (second == null)
      {
        return false;
      }
      return ((BoltParts) first).Compare((BoltParts) second);
    }

    // The override of the Object.Equals method.
    public override bool Equals(object second)
    {
      if (second == null)
      {
        return false;
      }

      // A non-BoltParts argument returns false here instead of throwing, unlike the static Equals.
      if (second is BoltParts other)
      {
        return this.Compare(other);
      }
      return false;
    }

    // The definition of the operator "==". 
    public static bool operator ==(BoltParts first, BoltParts second)
    {
      // Inside the class this calls the static Equals(object, object) above, so a == b is true for
      // two nulls and for any two non-null roots.
      return Equals(first, second);
    }

    // The definition of the operator "!=". 
    public static bool operator !=(BoltParts first, BoltParts second)
    {
      return !Equals(first, second);
    }

    // The override of the Object.GetHashCode() method.
    public override int GetHashCode()
    {
      // 7 * 3 is the constant 21, XORed with the list object's own hash; SpecsList must not be
      // null when this runs.
      return unchecked(7 * 3) ^ SpecsList.GetHashCode();
    }

    #region Ex Im

    /// <summary>
    /// ExImportDataTable is a property that returns an empty DataTable object that is used to export and import the bolt part catalog
    /// </summary>
    /// <value> A DataTable object with the structure of the data that will be exported to the file.</value>
    public DataTable ExImportDataTable
    {
      get
      {
        // UseSpecLink picks the link view, otherwise the definitions view. GetStructure's table is
        // cloned, which copies the schema without rows. The Guid aliases are made read-only and
        // given MappingType.Hidden for XML mapping. The table is renamed "BoltPart" and cleared,
        // and a new table is built on each access.
        DataTable rtnData;
        List<string> excludeColumnNames;
        if (SettingsManager.Instance.BoltCalculationData.Settings.UseSpecLink)
        {
          rtnData = this.DataHandler.GetStructure("BoltPartDefinitionsLink_VIEW", null, null)?.Clone();
          excludeColumnNames = new List<string>
          {
            "SpecGuid",
            "FlangeStandardGuid",
            "JointGuid",
            "PressureClassGuid",
            "NominalDiameterGuid",
            "BoltPartDefinitionGuid",
            "BoltPartDefinitionGuid" + ColLinkAdd,
          };
        }
        else
        {
          rtnData = this.DataHandler.GetStructure("BoltPartDefinitions_VIEW", null, null)?.Clone();
          excludeColumnNames = new List<string>
          {
            "SpecGuid",
            "FlangeStandardGuid",
            "JointGuid",
            "PressureClassGuid",
            "NominalDiameterGuid",
            "BoltPartDefinitionGuid",
          };
        }
        foreach (var excludeColumnName in excludeColumnNames)
        {
          // Each excluded name must exist in the chosen view, since Columns[name] returns null for
          // an unknown name. The link variant also hides BoltPartDefinitionGuid_Link.
          var columnToCheck = rtnData.Columns[excludeColumnName];
          columnToCheck.ReadOnly = true;
          columnToCheck.ColumnMapping = MappingType.Hidden;
        }
        // setting view name to serialized part...
        rtnData.TableName = "BoltPart";
        rtnData.Clear();
        return rtnData;
      }
    }

    #endregion
  }
}
