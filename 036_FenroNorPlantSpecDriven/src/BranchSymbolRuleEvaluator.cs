/*
 * Evaluates a branch-symbol rule's condition for a main line and branch line pair, binding values
 * into a one-row DataTable the way the autopipe evaluator does. The constructor reads the project
 * part manager, data links manager, PnP database and active document; if no project manager exists
 * these stay null, and the line and Acad getters then return false. IsConditionFulfilled parses
 * the rule and dispatches on each parameter's type. Line and line-group values come from PnP rows
 * cached per row id, drawing entity values are read inside a locked document transaction, and a
 * FromTo value is derived from the line direction flags. Any getter returning false stops the loop
 * and makes the rule unfulfilled. FromToKey exposes the derived FROM/TO value and computes it on
 * demand.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Enums = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDriven
{
    internal class BranchSymbolRuleEvaluator
    {
        #region fields        
        private readonly BranchClass _rule;
        /// <summary>
        /// PnP row ids of the two lines; -1 makes the line and Acad getters return false.
        /// </summary>
        private readonly int _mainLine;
        private readonly int _branchLine;
        /// <summary>
        /// Chooses FROM (true) or TO (false) when the branch line has both directions.
        /// </summary>
        private readonly bool _isFirst;
        private readonly BranchSymbolLines _linesToUpdateBranchSymbol;
        private readonly DataLinkAction _action;
        private readonly ProjectPartManager _pipingProjectPartMng;
        private readonly DataLinksManager _dataLinksManager;
        private readonly PnPDatabase _pnPDatabase;
        private readonly Document _document;

        /// <summary>
        /// Row cache for this evaluator, keyed "LD:&lt;id&gt;" for line rows and "GD:&lt;id&gt;"
        /// for line group rows (see GetRowDataKey).
        /// </summary>
        private Dictionary<string, PnPRow> _lineRowData;
        /// <summary>
        /// Set by GetFromToProperty to "FROM" or "TO"; read through FromToKey.
        /// </summary>
        private string _fromToKey;

        private static ILog Log => PlantToolLogger.LogHelper.Log();
        #endregion

        #region constructors
        public BranchSymbolRuleEvaluator(BranchClass rule, BranchSymbolLines linesToUpdateBranchSymbol, bool isFirst)
        {
            _rule = rule;
            _mainLine = linesToUpdateBranchSymbol.MainLine;
            _branchLine = linesToUpdateBranchSymbol.BranchLine;
            _action = linesToUpdateBranchSymbol.Action;
            _linesToUpdateBranchSymbol = linesToUpdateBranchSymbol;
            _isFirst = isFirst;

            // The cache is created before the early return, so it is never null even when no
            // project is loaded.
            _lineRowData = new(); ;

            // Returning here leaves the managers, database and document null for the life of this
            // instance.
            if ((Manager.Instance.CurrentProjectManager == null)
                || (Manager.Instance.CurrentProjectManager.PipingProjectPartManager == null))
                return;
            _pipingProjectPartMng = Manager.Instance.CurrentProjectManager.PidProjectPartManager;
            _dataLinksManager = _pipingProjectPartMng.DataLinksManager;
            _pnPDatabase = _dataLinksManager.GetPnPDatabase();
            _document = Application.DocumentManager.MdiActiveDocument;

        }
        #endregion

        #region methods
        internal bool IsConditionFulfilled()
        {
            var conditionParameters = _rule.Parse();
            var isOk = true;
            if ((conditionParameters == null) || (conditionParameters.Count == 0))
            {
                var msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidExpressionAutopipeRule, _rule.Conditions);
                throw new AcPlantException(PlantToolsCommon.ErrorType.IllegalOperation, msg);
            }
            var query = _rule.Conditions;
            var dt = new DataTable();
            var dictValue = new Dictionary<string, object>();
            foreach (var conditionParameter in conditionParameters)
            {
                // Evaluation stops at the first parameter that could not be bound.
                if (!isOk)
                {
                    break;
                }
                switch (conditionParameter.ParameterType)
                {
                    #region main line
                    case ConditionParameterType.MainLine:
                        // No SubName reads the PnP row property, and SubName "Acad" reads a
                        // drawing entity property; any other SubName binds nothing and leaves isOk
                        // unchanged.
                        if (string.IsNullOrEmpty(conditionParameter.SubName))
                        {
                            isOk = GetLineData(_mainLine, false, dt, conditionParameter, dictValue, ref query);
                        }
                        else
                        {
                            if (conditionParameter.SubName.Equals("Acad", StringComparison.CurrentCultureIgnoreCase))
                            {

                                isOk = GetAcadProperty(_mainLine, dt, conditionParameter, dictValue, ref query);
                            }
                        }
                        break;
                    #endregion
                    #region branch line
                    case ConditionParameterType.BranchLine:
                        if (string.IsNullOrEmpty(conditionParameter.SubName))
                        {
                            // FromTo is not a database column; its value comes from the branch
                            // direction flags.
                            if (conditionParameter.PropertyName.Equals("FromTo", StringComparison.InvariantCultureIgnoreCase))
                            {
                                isOk = GetFromToProperty(_linesToUpdateBranchSymbol, _isFirst, dt, conditionParameter, dictValue, ref query);
                            }
                            else
                            { 
                                isOk = GetLineData(_branchLine, false, dt, conditionParameter, dictValue, ref query); 
                            }
                        }
                        else
                        {
                            if (conditionParameter.SubName.Equals("Acad", StringComparison.CurrentCultureIgnoreCase))
                            {

                                isOk = GetAcadProperty(_branchLine, dt, conditionParameter, dictValue, ref query);
                            }
                        }
                        break;
                    #endregion
                    #region main line group
                    case ConditionParameterType.MainLineGroup:
                        isOk = GetLineData(_mainLine, true, dt, conditionParameter, dictValue, ref query);
                        break;
                    #endregion
                    #region branch line group
                    case ConditionParameterType.BranchLineGroup:
                        isOk = GetLineData(_branchLine, true, dt, conditionParameter, dictValue, ref query);
                        break;
                    #endregion
                    // Parameter types not listed here are ignored, so their expressions remain in
                    // the query as written.
                    default:
                        break;
                }
            }
            // A failed binding returns false without running the query.
            if (isOk)
            {
                var dr = dt.NewRow();
                foreach (var kv in dictValue)
                    dr[kv.Key] = kv.Value;
                dt.Rows.Add(dr);
                return dt.Select(AutopipeRuleEvaluator.UpdateQueryToSqlQuery(query)).Length == 1;
            }
            return false;
        }
        /// <summary>
        /// Binds a line (or, with isLineGroup, its line group) property into the table. Returns
        /// true when bound or when the column already exists. Returns false for rowId -1, no
        /// database, a null parameter, no row, or a row whose table lacks the property. Throws when
        /// the column's type is null.
        /// </summary>
        internal bool GetLineData(int rowId, bool isLineGroup, DataTable dt, ConditionParameter conditionParameter, Dictionary<string, object> propValueDict, ref string query)
        {
            if (rowId != -1 && _pnPDatabase != null && conditionParameter != null)
            {
                if (!dt.Columns.Contains(conditionParameter.DTPropertyFullName))
                {
                    PnPRow row = null;
                    // The key depends only on the id and the group flag, so main and branch lines
                    // with the same id share a cached row. Example: rowId 42 without group gives
                    // "LD:42".
                    var keyRow = GetRowDataKey(rowId, isLineGroup ? ConditionParameterType.MainLineGroup : ConditionParameterType.MainLine);
                    if (_lineRowData.ContainsKey(keyRow))
                    {
                        row = _lineRowData[keyRow];
                    }
                    else
                    {

                        if (isLineGroup)
                        {
                            // The line's group id is resolved first; -1 means no group, leaving
                            // row null and the result false.
                            var lineGroupId = _pipingProjectPartMng.GetPipeLinePipeLineGroup(rowId);
                            if (isLineGroup && (lineGroupId != -1))
                            {
                                row = _pnPDatabase.GetRow(lineGroupId);
                            }
                        }
                        else
                        {
                            row = _pnPDatabase.GetRow(rowId);
                        }
                        if (row != null)
                        {
                            // Only found rows are cached, so a missing row is looked up again on
                            // the next call.
                            _lineRowData[keyRow] = row;
                        }
                    }
                    if (row != null)
                    {
                        if (!row.Table.AllColumns.Contains(conditionParameter.PropertyName))
                        {
                            return false;
                        }

                        var propColumnType = row.Table.AllColumns[conditionParameter.PropertyName].ColumnType;
                        if (propColumnType != null)
                        {
                            // DTPropertyFullName is both the column name and the text that
                            // replaces the parameter expression in the query.
                            dt.Columns.Add(conditionParameter.DTPropertyFullName, propColumnType);
                            var value = row[conditionParameter.PropertyName];
                            propValueDict.Add(conditionParameter.DTPropertyFullName, value);
                            query = query.Replace(conditionParameter.ParameterExpression, conditionParameter.DTPropertyFullName);
                            return true;
                        }
                        else
                        {
                            var msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidExpressionBranchSymbolRule_PropertyNotFound, _rule.Conditions, conditionParameter.PropertyFullName);
                            throw new AcPlantException(PlantToolsCommon.ErrorType.IllegalOperation, msg);
                        }
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the cache key; for example, 42 with MainLineGroup gives "GD:42", and any other
        /// type gives null.
        /// </summary>
        private string GetRowDataKey(int rowId, ConditionParameterType type)
        {
            switch (type)
            {
                case ConditionParameterType.MainLine:
                    return $"LD:{rowId}";
                case ConditionParameterType.MainLineGroup:
                    return $"GD:{rowId}";
                default:
                    return null;
            }
        }
        /// <summary>
        /// Binds a property of the first live drawing entity linked to the row. Returns false for
        /// rowId -1, no data links manager, a null parameter, a SubName other than "Acad", or no
        /// linked objects. Returns true without binding when no entity or value is found, and also
        /// when the column already exists.
        /// </summary>
        internal bool GetAcadProperty(int rowId, DataTable dt, ConditionParameter conditionParameter, Dictionary<string, object> propValueDict, ref string query)
        {
            if (rowId != -1 && _dataLinksManager != null && conditionParameter != null)
            {
                if (string.IsNullOrWhiteSpace(conditionParameter.SubName) || !conditionParameter.SubName.Equals("Acad", StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }
                if (!dt.Columns.Contains(conditionParameter.DTPropertyFullName))
                {
                    // These are the drawing object ids linked to the PnP row.
                    var objIds = _dataLinksManager.FindAcPpObjectIds(rowId);
                    if (objIds == null || objIds.Count == 0)
                    {
                        return false;
                    }
                    object value = null;
                    var propName = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AdditionalAcadPropertiesExtension.AdditionalProperty(conditionParameter.PropertyName);
                    using (_document.LockDocument())
                    {
                        using (var tr = _document.Database.TransactionManager.StartTransaction())
                        {
                            Entity ent = null;
                            // The first id that maps to a valid, non-erased Entity is used, and
                            // the rest are ignored.
                            foreach (var objId in objIds)
                            {
                                if (!objId.IsNull)
                                {
                                    var acobjId = _dataLinksManager.MakeAcDbObjectId(objId);
                                    if (acobjId.IsValid && !acobjId.IsErased && !acobjId.IsEffectivelyErased)
                                    {
                                        ent = tr.GetObject(acobjId, OpenMode.ForRead) as Entity;
                                        if (ent != null)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            if (ent != null)
                            {
                                // Maps the configured property to the entity member; unlisted
                                // properties leave value null, so nothing is bound.
                                switch (propName)
                                {
                                    case FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AdditionalAcadProperties.ColorIndex:
                                        value = ent.ColorIndex;
                                        break;
                                    case FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AdditionalAcadProperties.Layer:
                                        value = ent.Layer;
                                        break;
                                    case FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AdditionalAcadProperties.LineType:
                                        value = ent.Linetype;
                                        break;
                                    case FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AdditionalAcadProperties.LineWeight:
                                        value = ent.LineWeight;
                                        break;
                                    case FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AdditionalAcadProperties.LineTypeScale:
                                        value = ent.LinetypeScale;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // The transaction only reads, so committing it changes nothing in the
                            // drawing.
                            tr.Commit();
                        }
                    }

                    if (value != null)
                    {
                        // The column type comes from the property enum, not from the entity value.
                        var propColumnType = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.AdditionalAcadPropertiesExtension.DataType(propName);
                        if (propColumnType != null)
                        {
                            dt.Columns.Add(conditionParameter.DTPropertyFullName, propColumnType);
                            propValueDict.Add(conditionParameter.DTPropertyFullName, value);
                            query = query.Replace(conditionParameter.ParameterExpression, conditionParameter.DTPropertyFullName);
                            return true;
                        }
                        else
                        {
                            var msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidExpressionBranchSymbolRule_PropertyNotFound, _rule.Conditions, conditionParameter.PropertyFullName);
                            throw new AcPlantException(PlantToolsCommon.ErrorType.IllegalOperation, msg);
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Binds the FromTo value as a string column. If both From and To are set, isFirst picks
        /// "FROM", otherwise "TO". If only From is set, the value is "FROM"; in every other case,
        /// including neither flag set, it is "TO". Example: From=true, To=true, isFirst=false gives
        /// "TO". Returns false only for a null parameter.
        /// </summary>
        internal bool GetFromToProperty(BranchSymbolLines linesToUpdateBranchSymbol, bool isFirst, DataTable dt, ConditionParameter conditionParameter, Dictionary<string, object> propValueDict, ref string query)
        {
            if (conditionParameter != null)
            {
                // An existing column returns true without touching _fromToKey.
                if (!dt.Columns.Contains(conditionParameter.DTPropertyFullName))
                {
                    _fromToKey = null;
                    object value = null;
                    if (linesToUpdateBranchSymbol.IsDirectionFrom && linesToUpdateBranchSymbol.IsDirectionTo)
                    {
                        if (isFirst)
                        {
                            value = "FROM";
                        }
                        else
                        {
                            value = "TO";
                        }
                    }
                    else
                    {
                        if (linesToUpdateBranchSymbol.IsDirectionFrom)
                        {
                            value = "FROM";
                        }
                        else
                        {
                            value = "TO";
                        }
                    }    
                    if (value != null)
                    {
                        var propColumnType = typeof(string);
                        if (propColumnType != null)
                        {
                            dt.Columns.Add(conditionParameter.DTPropertyFullName, propColumnType);
                            propValueDict.Add(conditionParameter.DTPropertyFullName, value);
                            query = query.Replace(conditionParameter.ParameterExpression, conditionParameter.DTPropertyFullName);

                            // Records the chosen direction so FromToKey can report it after
                            // evaluation.
                            _fromToKey = value.ToString();
                            return true;
                        }
                        else
                        {
                            var msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidExpressionBranchSymbolRule_PropertyNotFound, _rule.Conditions, conditionParameter.PropertyFullName);
                            throw new AcPlantException(PlantToolsCommon.ErrorType.IllegalOperation, msg);
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// If the condition had no FromTo parameter, this evaluates one on a throwaway table and
        /// query just to set _fromToKey. On that fresh table the key is always set to "FROM" or
        /// "TO".
        /// </summary>
        public string FromToKey
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_fromToKey))
                {
                    var query = _rule.Conditions;
                    DataTable dt = new DataTable();
                    Dictionary<string, object> dictValue = new Dictionary<string, object>();
                    ConditionParameter conditionParameter = new ConditionParameter("[BranchLine.FromTo]='FROM'",
                        "BranchLine.FromTo", "FromTo", "BranchLine", null, ConditionParameterType.BranchLine);
                    GetFromToProperty(_linesToUpdateBranchSymbol, _isFirst, dt, conditionParameter, dictValue, ref query);
                }
                return _fromToKey;
            }
        }
        #endregion
    }
}
