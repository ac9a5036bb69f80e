/*
 * Builds and caches the DevExpress lookup editors that the bolt-parts setup grids use for
 * long-description formulas, unit columns and pressure classes. Formula lists sit in a static
 * two-level cache keyed first by column name and then by part type. They are filled from the
 * BoltPartDefinitions table, then from every definition, then from built-in defaults. The
 * expression editor adds new formulas to that cache and writes them to the selected part. Pressure
 * class names entered in the grid are checked against sibling classes, and names without errors
 * join a shared, naturally sorted list in the settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList.Columns;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
  public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
  {
    /// <summary>
    /// Returns null unless the class type resolves to Part, the part type is non-empty and the
    /// selected tree node is a BoltPartsDiameter. Otherwise it tries four sources in turn and takes
    /// the first non-empty one: the cache, a query filtered by part type (skipped when baseInit is
    /// true), an unfiltered query, and hard-coded defaults. Only the filtered query result is
    /// stored in the cache.
    /// </summary>
    private List<string> GetPartLongDescFormulaList( bool isFamilyLongDesc, bool baseInit, string partType, BoltPartsClassType propertyClassType = BoltPartsClassType.None)
    {
      List<string> longDescFormulaList = null;
      // One name serves both as the first-level cache key and as the database column that is read.
      string columnName = !isFamilyLongDesc ? "PartSizeLongDesc" : "PartFamilyLongDesc";
      Dictionary<string, List<string>> partTypeFormulaLists = null;
      // An empty part type or a None class type falls back to the control's current selection, so
      // callers may pass null or defaults.
      if (string.IsNullOrEmpty(partType))
        partType = this.PropertyPartType;
      if (propertyClassType == BoltPartsClassType.None)
        propertyClassType = this.PropertyClassType;
      if (propertyClassType == BoltPartsClassType.Part)
      {
        if (!string.IsNullOrEmpty(partType))
        {
          BoltPartsDiameter selectedTreeData = this.SelectedTreeData as BoltPartsDiameter;
          if (selectedTreeData != null)
          {
            // The cache is static, so every instance of this control shares it. It is created
            // lazily and maps column name to part type to a sorted formula list.
            if (PlantProjectSetupControlBoltCalculationPartsContent._partLongDescFormulaLists == null)
              PlantProjectSetupControlBoltCalculationPartsContent._partLongDescFormulaLists = new Dictionary<string, Dictionary<string, List<string>>>();
            if (PlantProjectSetupControlBoltCalculationPartsContent._partLongDescFormulaLists.ContainsKey(columnName))
              partTypeFormulaLists = PlantProjectSetupControlBoltCalculationPartsContent._partLongDescFormulaLists[columnName];
            else
              PlantProjectSetupControlBoltCalculationPartsContent._partLongDescFormulaLists[columnName] = partTypeFormulaLists = new Dictionary<string, List<string>>();
            if (partTypeFormulaLists.ContainsKey(partType))
              longDescFormulaList = partTypeFormulaLists[partType];
            // A cached but empty list counts as a miss, so the lookup moves on to the database
            // again.
            if (longDescFormulaList == null || longDescFormulaList.Count == 0)
            {
              if (!baseInit)
              {
                // Single quotes are doubled so the part type can be embedded in the SQL literal.
                // For example, a'b becomes 'a''b'.
                string queryExpr = string.Format("{0} = '{1}'", DataHandler.DecorateNameForSqlQuery("PartType"), partType.Replace("'", "''"));
                longDescFormulaList = selectedTreeData.DataHandler.GetValues("BoltPartDefinitions", new List<string>()
                {
                  columnName
                }, queryExpr, true).AsEnumerable().Select<DataRow, string>(o => o.Field<string>(columnName)).ToList<string>();
                longDescFormulaList.Sort();
                // The result is cached even when it is empty. Because empty entries count as
                // misses, the next call queries again.
                partTypeFormulaLists[partType] = longDescFormulaList;
              }
              // With nothing found for this part type, the column is read across all part
              // definitions. This result is not cached, so the query repeats on every such call.
              if (longDescFormulaList == null || longDescFormulaList.Count == 0)
              {
                longDescFormulaList = selectedTreeData.DataHandler.GetValues("BoltPartDefinitions", new List<string>()
                {
                  columnName
                }, null, true).AsEnumerable().Select<DataRow, string>(r => r.Field<string>(columnName)).ToList<string>();
                longDescFormulaList.Sort();
              }
              // The last fallback is built-in formulas. The family description has one fixed form.
              // The size description depends on whether the part type's length standard is a bolt
              // class.
              if (longDescFormulaList == null || longDescFormulaList.Count == 0)
              {
                if (isFamilyLongDesc)
                {
                  longDescFormulaList = new List<string>()
                  {
                    "[ShortDescription]+' ' +[BoltSize]"
                  };
                }
                else
                {
                  // The indexer result is null-checked, so a part type with no length standard
                  // takes the single-formula branch.
                  FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards.BoltLengthStandardsPartType lengthStandardsPartType = this.BoltParts.BoltCalculationSettings.BoltLengthStandards[partType];
                  if (lengthStandardsPartType != null && lengthStandardsPartType.IsBoltClass)
                  {
                    // The three bolt-class variants differ only in how the length is formatted:
                    // decimal, inch or architectural.
                    longDescFormulaList = new List<string>()
                    {
                      "[ShortDescription]+' '+[BoltSize]+'x'+[LengthAsDecimal]+', '+[BoltCompatibleStd]",
                      "[ShortDescription]+' '+[BoltSize]+'x'+[LengthAsInch]+', '+[BoltCompatibleStd]",
                      "[ShortDescription]+' '+[BoltSize]+'x'+[LengthAsArchitectural]+', '+[BoltCompatibleStd]"
                    };
                  }
                  else
                  {
                    longDescFormulaList = new List<string>()
                    {
                      "[ShortDescription]+' ' +[BoltSize]+', '+[BoltCompatibleStd]"
                    };
                  }
                }
                longDescFormulaList.Sort();
              }
            }
          }
        }
      }
      return longDescFormulaList;
    }

    /// <summary>
    /// Appends a formula to the cache for the given column and part type, creating either level
    /// when it is missing, and keeps the list sorted. It does not check for duplicates;
    /// CallExpressionEditor checks membership before calling it.
    /// </summary>
    private void AddPartLongDescFormulaList(bool isFamilyLongDesc, string expression,
      string partType)
    {
      List<string> formulaList = null;
      string key = !isFamilyLongDesc ? "PartSizeLongDesc" : "PartFamilyLongDesc";
      Dictionary<string, List<string>> partTypeFormulaLists = null;
      if (string.IsNullOrEmpty(partType))
        partType = this.PropertyPartType;
      if (PlantProjectSetupControlBoltCalculationPartsContent._partLongDescFormulaLists == null)
        PlantProjectSetupControlBoltCalculationPartsContent._partLongDescFormulaLists = new Dictionary<string, Dictionary<string, List<string>>>();
      if (PlantProjectSetupControlBoltCalculationPartsContent._partLongDescFormulaLists.ContainsKey(key))
        partTypeFormulaLists = PlantProjectSetupControlBoltCalculationPartsContent._partLongDescFormulaLists[key];
      else
        PlantProjectSetupControlBoltCalculationPartsContent._partLongDescFormulaLists[key] = partTypeFormulaLists = new Dictionary<string, List<string>>();
      if (partTypeFormulaLists.ContainsKey(partType))
        formulaList = partTypeFormulaLists[partType];
      else
        partTypeFormulaLists[partType] = formulaList = new List<string>();
      formulaList.Add(expression);
      formulaList.Sort();
    }

    /// <summary>
    /// Builds the lookup's data source with one row per formula. Display holds the formula
    /// evaluated against the part, Value holds the raw formula, and Tooltip holds both separated by
    /// a blank line. Returns null when there is no diameter node, no part of this type or no
    /// formula. The class type comes from the part itself rather than from the control.
    /// </summary>
    private DataTable GetPartLongDescFormulaLDataTable(bool isFamilyLongDesc, bool baseInit, string partType)
    {
      DataTable descFormulaLdataTable = null;
      if (string.IsNullOrEmpty(partType))
        partType = this.PropertyPartType;
      BoltPartsDiameter selectedTreeData = this.SelectedTreeData as BoltPartsDiameter;
      if (selectedTreeData != null)
      {
        BoltPartsPart boltPartsPart = selectedTreeData[partType];
        if (boltPartsPart != null)
        {
          List<string> descFormulaList = this.GetPartLongDescFormulaList(isFamilyLongDesc, baseInit, partType, boltPartsPart.ClassType);
          if (descFormulaList != null && descFormulaList.Count > 0)
          {
            descFormulaLdataTable = new DataTable();
            descFormulaLdataTable.Columns.Add(new DataColumn("Display", typeof (string)));
            descFormulaLdataTable.Columns.Add(new DataColumn("Value", typeof (string)));
            descFormulaLdataTable.Columns.Add(new DataColumn("Tooltip", typeof (string)));
            foreach (string formula in descFormulaList)
            {
              string evaluated = boltPartsPart.GetEvaluatedLongDescription(formula, true);
              string[] itemArray = new string[3]
              {
                evaluated,
                formula,
                evaluated + "\n\n" + formula
              };
              descFormulaLdataTable.Rows.Add(itemArray);
            }
          }
        }
      }
      return descFormulaLdataTable;
    }

    /// <summary>
    /// Shows the expression editor repeatedly until a non-empty expression is obtained. OK with
    /// text stores it on the part. OK with empty text shows the dialog again under an error title.
    /// Cancel copies the part's current formula into the expression, which ends the loop when that
    /// formula is not empty.
    /// </summary>
    private void CallExpressionEditor(bool isFamilyLongDesc, string partType, BoltPartsClassType propertyClassType = BoltPartsClassType.None)
    {
      if (string.IsNullOrEmpty(partType))
        partType = this.PropertyPartType;
      if (propertyClassType == BoltPartsClassType.None)
        propertyClassType = this.PropertyClassType;
      if (propertyClassType == BoltPartsClassType.Part)
      {
        if (string.IsNullOrEmpty(partType))
          return;
        BoltPartsDiameter selectedTreeData = this.SelectedTreeData as BoltPartsDiameter;
        if (selectedTreeData == null)
          return;
        BoltPartsPart boltPartsPart = selectedTreeData[partType];
        // The part is converted to its list of categorized properties, which the editor receives
        // as its list of fields.
        List<CategorizedProperty> partProperties = (List<CategorizedProperty>) boltPartsPart;
        // The editor starts from a new string with the same characters as the part's current
        // formula.
        ExpressionEditor expressionEditor = new ExpressionEditor(new string((isFamilyLongDesc ? boltPartsPart.PartFamilyLongDesc : boltPartsPart.PartSizeLongDesc).ToCharArray()), partProperties);
        string expression = string.Empty;
        string messageBoxText = !isFamilyLongDesc ? PlantToolsResources.BoltCalculationSetup_PartSizeLongDescription_EditButton_Tooltip : PlantToolsResources.BoltCalculationSetup_PartFamilyLongDescription_EditButton_Tooltip;
        while (string.IsNullOrEmpty(expression))
        {
          if (expressionEditor.ShowDialog(this, messageBoxText) == System.Windows.Forms.DialogResult.OK)
          {
            expression = expressionEditor.Expression;
            if (!string.IsNullOrEmpty(expression))
            {
              // baseInit true skips the part-type query, so this only checks the cached list, or
              // the unfiltered list when the cache is empty. Only formulas not already listed are
              // added.
              if (!this.GetPartLongDescFormulaList(isFamilyLongDesc, true, partType, boltPartsPart.ClassType).Contains(expression))
                this.AddPartLongDescFormulaList(isFamilyLongDesc, expression, partType);
              // The value is assigned through the named property object. Then the three grids are
              // refreshed and a change is reported; when the property object is missing, none of
              // this happens.
              CategorizedPropertyObject propertyObject = boltPartsPart[isFamilyLongDesc ? "PartFamilyLongDesc" : "PartSizeLongDesc"];
              if (propertyObject != null)
              {
                propertyObject.ValueObject = expression;
                this._dgBoltDefSet.RefreshDataSource();
                this._dgBoltDefParts.RefreshDataSource();
                this._dgProperties.RefreshDataSource();
                this.RaiseNotifyHasChangesEvent();
              }
            }
            else
              messageBoxText = PlantToolsResources.BoltCalculationSetup_LongDescription_ExpressionEditor_Error_Title;
          }
          else
            expression = new string((isFamilyLongDesc ? boltPartsPart.PartFamilyLongDesc : boltPartsPart.PartSizeLongDesc).ToCharArray());
        }
      }
    }

    /// <summary>
    /// The editor is created once and its event handlers are attached once. Every call then
    /// replaces its data source with the formula table for the given part type, so one shared
    /// editor shows the formulas of whichever part is being edited.
    /// </summary>
    public RepositoryItem GetPartFamilyLongDescEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
    {
      if (this._lePartFamilyLongDescEdit == null)
      {
        this._lePartFamilyLongDescEdit = this.GetLongDescriptionEditor(true, partType);
        this._lePartFamilyLongDescEdit.EditValueChanged += new EventHandler(this.OnPartFamilyLongDescEdit_EditValueChanged);
        this._lePartFamilyLongDescEdit.Popup += new EventHandler(this.OnPartFamilyLongDescEdit_Popup);
      }
      RepositoryItemLookUpEditHints item = this._lePartFamilyLongDescEdit;
      DataTable formulaLdataTable = this.GetPartLongDescFormulaLDataTable(true, false, partType);
      item.DataSource = formulaLdataTable;
      return item;
    }

    /// <summary>
    /// Uses the control's current part type and class type, not values tied to the clicked cell.
    /// </summary>
    private void OnPartFamilyLongDescEdit_Click(object sender, EventArgs e)
    {
      this.CallExpressionEditor(true, this.PropertyPartType, this.PropertyClassType);
    }

    /// <summary>
    /// Any choice made in the lookup marks the settings as changed.
    /// </summary>
    private void OnPartFamilyLongDescEdit_EditValueChanged(object sender, EventArgs e)
    {
      this.RaiseNotifyHasChangesEvent();
    }

    private void OnPartFamilyLongDescEdit_Popup(object sender, EventArgs e)
    {
      // Matches the popup's width to the editor so long formula texts line up with the cell.
      LookUpEdit lookUpEdit = sender as LookUpEdit;
      PopupLookUpEditForm popupWindow = ((IPopupControl) lookUpEdit).PopupWindow as PopupLookUpEditForm;
      popupWindow.Width = lookUpEdit.Width;
    }

    /// <summary>
    /// Mirrors the family-description editor, but reads the PartSizeLongDesc column and builds a
    /// size-description table.
    /// </summary>
    public RepositoryItem GetPartSizeLongDescEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
    {
      if (this._lePartSizeLongDescEdit == null)
      {
        this._lePartSizeLongDescEdit = this.GetLongDescriptionEditor(false, partType);
        this._lePartSizeLongDescEdit.EditValueChanged += new EventHandler(this.OnPartSizeLongDescEdit_EditValueChanged);
        this._lePartSizeLongDescEdit.Popup += new EventHandler(this.OnPartSizeLongDescEdit_Popup);
      }
      RepositoryItemLookUpEditHints item = this._lePartSizeLongDescEdit;
      DataTable formulaLdataTable = this.GetPartLongDescFormulaLDataTable(false, false, partType);
      item.DataSource = formulaLdataTable;
      return item;
    }

    private void OnPartSizeLongDescEdit_Click(object sender, EventArgs e)
    {
      this.CallExpressionEditor(false, this.PropertyPartType, this.PropertyClassType);
    }

    private void OnPartSizeLongDescEdit_EditValueChanged(object sender, EventArgs e)
    {
      this.RaiseNotifyHasChangesEvent();
    }

    private void OnPartSizeLongDescEdit_Popup(object sender, EventArgs e)
    {
      LookUpEdit lookUpEdit = sender as LookUpEdit;
      PopupLookUpEditForm popupWindow = ((IPopupControl) lookUpEdit).PopupWindow as PopupLookUpEditForm;
      popupWindow.Width = lookUpEdit.Width;
    }

    /// <summary>
    /// Creates a new lookup over a plain string list on every call. Typed text that is not in the
    /// list is rejected, the popup fits all rows and its content width, and the header and footer
    /// are hidden.
    /// </summary>
    public RepositoryItemLookUpEdit GetListEditor(string name, List<string> valueList)
    {
      RepositoryItemLookUpEdit listEditor = new RepositoryItemLookUpEdit();
      listEditor.AcceptEditorTextAsNewValue = DefaultBoolean.False;
      listEditor.AutoHeight = false;
      listEditor.BestFitMode = BestFitMode.BestFit;
      listEditor.BestFitRowCount = valueList.Count;
      listEditor.PopupWidthMode = PopupWidthMode.ContentWidth;
      listEditor.Name = name;
      listEditor.ShowFooter = false;
      listEditor.ShowHeader = false;
      listEditor.DataSource = valueList;
      return listEditor;
    }

    /// <summary>
    /// Weight gets kg and lb. Nominal, length and any other unit type get mm and in; only the
    /// editor name differs between them.
    /// </summary>
    public RepositoryItemLookUpEdit GetUnitEditor(UnitType unitType)
    {
      string name = null;
      List<string> valueList = null;
      // One length list is shared by the three length cases within a call, but every call builds
      // new lists.
      List<string> lengthUnits = new List<string>()
      {
        "mm",
        "in"
      };
      switch (unitType)
      {
        case UnitType.WeightUnit:
          name = "_leNWeightUnitEdit";
          valueList = new List<string>()
          {
            "kg",
            "lb"
          };
          break;
        case UnitType.NominalUnit:
          name = "_leNominalUnitEdit";
          valueList = lengthUnits;
          break;
        case UnitType.LengtUnit:
          name = "_leLengthUnitEdit";
          valueList = lengthUnits;
          break;
        default:
          name = "_leDefaultUnitEdit";
          valueList = lengthUnits;
          break;
      }
      return this.GetListEditor(name, valueList);
    }

    public RepositoryItem GetNominalUnitEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
    {
      if (this._leNominalUnitEdit == null)
      {
        // Built only on the first call; every later call returns the same editor and its handlers.
        this._leNominalUnitEdit = this.GetUnitEditor(UnitType.NominalUnit);
        this._leNominalUnitEdit.EditValueChanged += new EventHandler(this.OnNominalUnitEdit_EditValueChanged);
        this._leNominalUnitEdit.Popup += new EventHandler(this.OnNominalUnitEdit_Popup);
      }
      return this._leNominalUnitEdit;
    }

    private void OnNominalUnitEdit_EditValueChanged(object sender, EventArgs e)
    {
      this.RaiseNotifyHasChangesEvent();
    }

    private void OnNominalUnitEdit_Popup(object sender, EventArgs e)
    {
      LookUpEdit lookUpEdit = sender as LookUpEdit;
      PopupLookUpEditForm popupWindow = ((IPopupControl) lookUpEdit).PopupWindow as PopupLookUpEditForm;
      popupWindow.Width = lookUpEdit.Width;
    }

    public RepositoryItem GetLengthUnitEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
    {
      if (this._leLengthUnitEdit == null)
      {
        this._leLengthUnitEdit = this.GetUnitEditor(UnitType.LengtUnit);
        this._leLengthUnitEdit.EditValueChanged += new EventHandler(this.OnLengthUnitEdit_EditValueChanged);
        this._leLengthUnitEdit.Popup += new EventHandler(this.OnLengthUnitEdit_Popup);
      }
      return this._leLengthUnitEdit;
    }

    private void OnLengthUnitEdit_EditValueChanged(object sender, EventArgs e)
    {
      this.RaiseNotifyHasChangesEvent();
    }

    private void OnLengthUnitEdit_Popup(object sender, EventArgs e)
    {
      LookUpEdit lookUpEdit = sender as LookUpEdit;
      PopupLookUpEditForm popupWindow = ((IPopupControl) lookUpEdit).PopupWindow as PopupLookUpEditForm;
      popupWindow.Width = lookUpEdit.Width;
    }

    public RepositoryItem GetWeightUnitEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
    {
      if (this._leWeightUnitEdit == null)
      {
        this._leWeightUnitEdit = this.GetUnitEditor(UnitType.WeightUnit);
        // Shows the first weight unit, kg, when the cell is empty. The cast relies on
        // GetListEditor having set a List<string> as the data source.
        this._leWeightUnitEdit.NullText = (this._leWeightUnitEdit.DataSource as List<string>)[0];
        this._leWeightUnitEdit.EditValueChanged += new EventHandler(this.OnWeightUnitEdit_EditValueChanged);
        this._leWeightUnitEdit.Popup += new EventHandler(this.OnWeightUnitEdit_Popup);
      }
      return this._leWeightUnitEdit;
    }

    private void OnWeightUnitEdit_EditValueChanged(object sender, EventArgs e)
    {
      this.RaiseNotifyHasChangesEvent();
    }

    private void OnWeightUnitEdit_Popup(object sender, EventArgs e)
    {
      LookUpEdit lookUpEdit = sender as LookUpEdit;
      PopupLookUpEditForm popupWindow = ((IPopupControl) lookUpEdit).PopupWindow as PopupLookUpEditForm;
      popupWindow.Width = lookUpEdit.Width;
    }

    /// <summary>
    /// The pressure editor takes typed text as a new value, autocompletes against the list and
    /// rejects null input. Its data source is the full class list, built once on the first call and
    /// not rebuilt afterwards. Every call forces isReadOnly to false.
    /// </summary>
    public RepositoryItem GetPressureClassEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
    {
      if (this._lePressureClassEdit == null)
      {
        this._lePressureClassEdit = new RepositoryItemLookUpEdit()
        {
          AcceptEditorTextAsNewValue = DefaultBoolean.True,
          AllowNullInput = DefaultBoolean.False,
          AutoHeight = false,
          BestFitMode = BestFitMode.BestFitResizePopup,
          Name = "_lePressureClassEdit",
          SearchMode = SearchMode.AutoComplete,
          TextEditStyle = TextEditStyles.Standard,
          ValidateOnEnterKey = true,
          ValueMember = "PressureClass",
          DisplayMember = "PressureClass"
        };
        this._lePressureClassEdit.DataSource = this.GetPressureClassDataTable(true, null);
        this._lePressureClassEdit.Validating += new CancelEventHandler(this.OnPressureClassEdit_Validating);
        this._lePressureClassEdit.Closed += new ClosedEventHandler(this.OnPressureClassEdit_Closed);
      }
      isReadOnly = false;
      return this._lePressureClassEdit;
    }

    /// <summary>
    /// With baseInit, returns a copy of the shared list and ignores currentPressureClass. Otherwise
    /// it keeps a class when no used list is given, when the class is unused, or when it equals the
    /// current class. For example, list A, B, C with A and B used and current B gives B, C. The
    /// result is always a new list, so callers can change it freely.
    /// </summary>
    private List<string> GetPressureClassesList(bool baseInit, string currentPressureClass = null, List<string> usedPressureClasses = null)
    {
      List<string> pressureClassList = null;
      BoltParts boltParts = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts;
      if (baseInit)
        currentPressureClass = null;
      if (baseInit)
      {
        pressureClassList = new List<string>(boltParts.PressureClassesList);
      }
      else
      {
        pressureClassList = new List<string>();
        foreach (string pressureClass in boltParts.PressureClassesList)
        {
          if (usedPressureClasses == null || !usedPressureClasses.Contains(pressureClass) || !(pressureClass != currentPressureClass))
            pressureClassList.Add(pressureClass);
        }
      }
      return pressureClassList;
    }

    /// <summary>
    /// Adds the class only when the shared settings list lacks it, using a case-sensitive check. It
    /// then sorts the list in place with StringUtils.NaturalCompare on upper-cased copies, passing
    /// a dictionary that is created fresh for this one sort.
    /// </summary>
    private void AddToPressureClassList(string pressure)
    {
      BoltParts boltParts = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts;
      if (boltParts.PressureClassesList.Contains(pressure))
        return;
      boltParts.PressureClassesList.Add(pressure);
      List<string> pressureClassesList = boltParts.PressureClassesList;
      Dictionary<string, string[]> sortDict = new Dictionary<string, string[]>();
      Comparison<string> comparison = (x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict);
      pressureClassesList.Sort(comparison);
    }

    private DataTable GetPressureClassDataTable(bool baseInit, string currentPressureClass = null, List<string> usedPressureClasses = null)
    {
      DataTable pressureClassDataTable = new DataTable();
      // The column name must match the editor's ValueMember and DisplayMember.
      DataColumn column = new DataColumn("PressureClass", typeof (string))
      {
        MaxLength = 255,
        Caption = PlantToolsResources.BoltCalculationSetup_PressureClass_Caption
      };
      pressureClassDataTable.Columns.Add(column);
      foreach (string classesClass in this.GetPressureClassesList(baseInit, currentPressureClass, usedPressureClasses))
        pressureClassDataTable.Rows.Add(classesClass);
      return pressureClassDataTable;
    }

    /// <summary>
    /// Assumes the selected tree node is a BoltPartsPressure with a parent joint. The trimmed text
    /// is written to the node before it is checked, so the node is already among its siblings. A
    /// duplicate therefore shows as more than one case-insensitive match: siblings 150 and 300,
    /// with 300 entered on the first, give two matches. e.Cancel is never set, so an error is
    /// recorded on the node without keeping focus.
    /// </summary>
    private void OnPressureClassEdit_Validating(object sender, CancelEventArgs e)
    {
      TextEdit textEdit = sender as TextEdit;
      BoltPartsPressure selectedTreeData = this.SelectedTreeData as BoltPartsPressure;
      BoltPartsJoint parent = selectedTreeData.Parent;
      string pressure = textEdit.EditValue.ToString().Trim();
      selectedTreeData.Pressure = pressure;
      selectedTreeData.PressureClassErrorText = null;
      if (string.IsNullOrEmpty(pressure))
        selectedTreeData.PressureClassErrorText = PlantToolsResources.BoltCalculationSetup_Error_EmptyPressureClassName;
      else if (parent.PressureClasses != null && parent.PressureClasses.Where<BoltPartsPressure>(o => o.Pressure.Equals(pressure, StringComparison.CurrentCultureIgnoreCase)).ToList<BoltPartsPressure>().Count > 1)
        selectedTreeData.PressureClassErrorText = PlantToolsResources.BoltCalculationSetup_Error_DuplicatePressureClass;
      // Only error-free names go into the shared list. The tree is refreshed and a change is
      // reported in either case.
      if (!selectedTreeData.PressureClassHasError)
        this.AddToPressureClassList(pressure);
      this.UpdateTreeData(true);
      this.RaiseNotifyHasChangesEvent();
    }

    /// <summary>
    /// Validation runs again only when the value changed. == compares object references here, so
    /// equal text held in different string instances also counts as a change.
    /// </summary>
    public void OnPressureClassEdit_Closed(object sender, ClosedEventArgs e)
    {
      TextEdit textEdit = sender as TextEdit;
      if (textEdit.EditValue == textEdit.OldEditValue)
        return;
      this.OnPressureClassEdit_Validating(sender, new CancelEventArgs(false));
    }

    /// <summary>
    /// Picks the first class in the shared sorted list that the joint does not already use. When
    /// none is left, it builds numbered placeholders from the Undefined text padded to three
    /// digits, 1 giving 001 and 12 giving 012, and counts up until one is unused.
    /// </summary>
    private string GenerateNewPressureClassName(BoltPartsJoint joint)
    {
      List<string> usedPressureClasses = joint.UsedPressureClasses;
      List<string> classesList = this.GetPressureClassesList(false, null, usedPressureClasses);
      string pressureClassName = PlantToolsResources.BoltCalculationSetup_Undefined;
      if (classesList != null && classesList.Count > 0)
      {
        pressureClassName = classesList[0];
      }
      else
      {
        int index = 1;
        do
        {
          pressureClassName = string.Format("<{0} {1:000}>", PlantToolsResources.BoltCalculationSetup_Undefined, index);
          ++index;
        }
        while (usedPressureClasses.Contains(pressureClassName));
      }
      return pressureClassName;
    }
  }
}
