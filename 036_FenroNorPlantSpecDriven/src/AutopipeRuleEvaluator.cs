/*
 * Decides whether an autopipe rule's condition text holds for an object and its opposite object by
 * evaluating it as a DataTable filter. IsConditionFulfilled parses the rule into condition
 * parameters. For each parameter it fetches a property value and its type from the database or the
 * spec link, adds a column of that type to a one-row table, and rewrites the parameter's
 * expression in the query to that column's name. The two private helpers do the same binding for
 * main-object and opposite-object port properties, sharing the table, the value dictionary and the
 * query passed by reference. Once every parameter is bound, the single row is filled and
 * DataTable.Select runs the rewritten query, with "!=" turned into "<>".
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDriven
{
    //AP_Rule evaluator
    internal class AutopipeRuleEvaluator
    {
        #region fields        
        /// <summary>
        /// Rule whose Conditions string is evaluated; its Parse result decides which columns are
        /// built.
        /// </summary>
        private readonly AutopipeNPORule _rule;
        /// <summary>
        /// Main object; the Object and ObjectPort* parameters read their properties from it through
        /// _database.
        /// </summary>
        private readonly PlantObjectId _objId;
        /// <summary>
        /// Opposite object; the OppositeObject* parameters read from it, and their column names
        /// carry an "OppositeObject_" or "OppositeObjectCatalog_" prefix.
        /// </summary>
        private readonly PlantObjectId _oppositeObjId;
        private readonly IDatabase_ _database;
        /// <summary>
        /// When this is null, catalog and port parameters are skipped without error, so their
        /// expressions stay unreplaced in the query.
        /// </summary>
        private readonly PlantSpecDrivenCommon.ISpecLink _specLink;
        /// <summary>
        /// Port names handed to the spec link to build port property names, one for each side.
        /// </summary>
        private readonly PortName _portNumber;
        private readonly PortName _oppositePortNumber;
        private static ILog Log => PlantToolLogger.LogHelper.Log();
        #endregion

        #region constructors
        /// <summary>
        /// Only stores the arguments; none are checked here, and the catch block just logs and
        /// rethrows.
        /// </summary>
        public AutopipeRuleEvaluator(AutopipeNPORule rule, PlantObjectId objId, PlantObjectId oppositeObjId, IDatabase_ database, PlantSpecDrivenCommon.ISpecLink specLink,
            PortName portNumber, PortName oppositePortNumber)
        {
            try
            {
                _rule = rule;
                _objId = objId;
                _oppositeObjId = oppositeObjId;
                _database = database;
                _specLink = specLink;
                _portNumber = portNumber;
                _oppositePortNumber = oppositePortNumber;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns true when the one-row table matches the rewritten condition. Example: if a
        /// parameter with expression E binds property Size, the query "E != 2" becomes "Size
        /// &lt;&gt; 2"; with a stored Size of 3 the row matches, Select returns one row, and the
        /// result is true.
        /// </summary>
        internal bool IsConditionFulfilled()
        {
            try
            {
                var conditionParameters = _rule.Parse();
                // A rule that parses to nothing is treated as an invalid expression and raises an
                // illegal-operation exception, not a false result.
                if ((conditionParameters == null) || (conditionParameters.Count == 0))
                {
                    var msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidExpressionAutopipeRule, _rule.Conditions);
                    throw new AcPlantException(PlantToolsCommon.ErrorType.IllegalOperation, msg);
                }
                var query = _rule.Conditions;
                // dictValue holds each column's value until the loop ends, so the row is created
                // only after all columns exist.
                var dt = new DataTable();
                var dictValue = new Dictionary<string, object>();
                foreach (var conditionParameter in conditionParameters)
                {
                    #region object
                    // Object parameters use the property name itself as the column name.
                    if (conditionParameter.ParameterType == ConditionParameterType.Object)
                    {
                        CheckAddObjectColumn(dt, conditionParameter.PropertyName, conditionParameter, dictValue, ref query);
                    }
                    #endregion
                    #region opposite object
                    else if (conditionParameter.ParameterType == ConditionParameterType.OppositeObject)
                    {
                        // The prefix keeps this column apart from a main-object column with the
                        // same property name.
                        var oppositePropertyName = "OppositeObject_" + conditionParameter.PropertyName;
                        // An existing column means an earlier parameter already bound this
                        // property; String.Replace has already substituted every occurrence of
                        // that same expression.
                        if (!dt.Columns.Contains(oppositePropertyName))
                        {
                            // A null type means the opposite object has no such property, which is
                            // reported as an invalid rule.
                            var propColumnType = _database.GetObjectPropertyDataType(_oppositeObjId, conditionParameter.PropertyName);
                            if (propColumnType != null)
                            {
                                dt.Columns.Add(oppositePropertyName, propColumnType);
                                var value = _database.GetObjectProperty(_oppositeObjId, conditionParameter.PropertyName);
                                dictValue.Add(oppositePropertyName, value);
                                query = query.Replace(conditionParameter.ParameterExpression, oppositePropertyName);
                            }
                            else
                            {
                                var msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidExpressionAutopipeRule_PropertyNotFound, _rule.Conditions, conditionParameter.PropertyName);
                                throw new AcPlantException(PlantToolsCommon.ErrorType.IllegalOperation, msg);
                            }
                        }
                    }
                    #endregion
                    #region opposite catalog
                    else if (conditionParameter.ParameterType == ConditionParameterType.OppositeObjectCatalog)
                    {
                        if (_specLink != null)
                        {
                            var oppositetCatalogPropertyName = "OppositeObjectCatalog_" + conditionParameter.PropertyName;
                            if (!dt.Columns.Contains(oppositetCatalogPropertyName))
                            {
                                // The spec link returns the catalog value and, through the out
                                // parameter, its column type; a null type means the catalog
                                // property was not found.
                                var value = _specLink.GetCatalogPropertyValue(_oppositeObjId, conditionParameter.PropertyName, out var propColumnType);
                                if (propColumnType != null)
                                {
                                    dt.Columns.Add(oppositetCatalogPropertyName, propColumnType);
                                    dictValue.Add(oppositetCatalogPropertyName, value);
                                    query = query.Replace(conditionParameter.ParameterExpression, oppositetCatalogPropertyName);
                                }
                                else
                                {
                                    var msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidExpressionAutopipeRule_PropertyNotFound, _rule.Conditions, conditionParameter.PropertyName);
                                    throw new AcPlantException(PlantToolsCommon.ErrorType.IllegalOperation, msg);
                                }
                            }
                        }
                    }
                    #endregion
                    #region port endtype
                    else if (conditionParameter.ParameterType == ConditionParameterType.ObjectPortEndType)
                    {
                        if (_specLink != null)
                        {
                            // The port end-type property name is generated from this object's port
                            // and then read from the object like any plain property.
                            var prop = _specLink.GeneratePortEndTypeName(_portNumber);
                            CheckAddObjectColumn(dt, prop, conditionParameter, dictValue, ref query);
                        }
                    }
                    #endregion
                    #region port size
                    else if (conditionParameter.ParameterType == ConditionParameterType.ObjectPortSize)
                    {
                        if (_specLink != null)
                        {
                            var prop = _specLink.GeneratePortSizeName(_portNumber);
                            CheckAddObjectColumn(dt, prop, conditionParameter, dictValue, ref query);
                        }
                    }
                    #endregion
                    #region port
                    else if (conditionParameter.ParameterType == ConditionParameterType.ObjectPort)
                    {
                        if (_specLink != null)
                        {
                            var prop = _specLink.GeneratePortPropertyName(_portNumber, conditionParameter.PropertyName);
                            CheckAddObjectColumn(dt, prop, conditionParameter, dictValue, ref query);
                        }
                    }
                    #endregion
                    #region opposite endtype
                    else if (conditionParameter.ParameterType == ConditionParameterType.OppositeObjectPortEndType)
                    {
                        if (_specLink != null)
                        {
                            // The name is built from the opposite port; the helper adds the
                            // "OppositeObject_" prefix and reads the value from the opposite
                            // object.
                            var prop = _specLink.GeneratePortEndTypeName(_oppositePortNumber);
                            CheckAddOppositeObjectColumn(dt, prop, conditionParameter, dictValue, ref query);
                        }
                    }
                    #endregion
                    #region opposite port size
                    else if (conditionParameter.ParameterType == ConditionParameterType.OppositeObjectPortSize)
                    {
                        if (_specLink != null)
                        {
                            var prop = _specLink.GeneratePortSizeName(_oppositePortNumber);
                            CheckAddOppositeObjectColumn(dt, prop, conditionParameter, dictValue, ref query);
                        }
                    }
                    #endregion
                    #region opposite port
                    else if (conditionParameter.ParameterType == ConditionParameterType.OppositeObjectPort)
                    {
                        if (_specLink != null)
                        {
                            var prop = _specLink.GeneratePortPropertyName(_oppositePortNumber, conditionParameter.PropertyName);
                            CheckAddOppositeObjectColumn(dt, prop, conditionParameter, dictValue, ref query);
                        }
                    }
                    #endregion
                }

                // All values go into one row, so Select returns either that row or nothing, and
                // the result is true only for a length of exactly 1.
                var dr = dt.NewRow();
                foreach (var kv in dictValue)
                    dr[kv.Key] = kv.Value;
                dt.Rows.Add(dr);
                // The query is converted first, because DataTable filter syntax uses "<>" rather
                // than "!=".
                return dt.Select(UpdateQueryToSqlQuery(query)).Length == 1;

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #region private methods
        /// <summary>
        /// Binds one main-object property: it adds the column, stores the value and replaces the
        /// parameter's expression with the column name. A null or empty name, or a column that
        /// already exists, makes this a no-op. A property with no data type throws.
        /// </summary>
        private void CheckAddObjectColumn(DataTable dt, string propertyName, ConditionParameter conditionParameter, Dictionary<string, object> propValueDict, ref string query)
        {
            try
            {
                if (!string.IsNullOrEmpty(propertyName)
                    && !dt.Columns.Contains(propertyName))
                {
                    var propColumnType = _database.GetObjectPropertyDataType(_objId, propertyName);
                    if (propColumnType != null)
                    {
                        dt.Columns.Add(propertyName, propColumnType);
                        var value = _database.GetObjectProperty(_objId, propertyName);
                        propValueDict.Add(propertyName, value);
                        query = query.Replace(conditionParameter.ParameterExpression, propertyName);
                    }
                    else
                    {
                        var msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidExpressionAutopipeRule_PropertyNotFound, _rule.Conditions, propertyName);
                        throw new AcPlantException(PlantToolsCommon.ErrorType.IllegalOperation, msg);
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
        /// Opposite-object counterpart of CheckAddObjectColumn. The column is named with the
        /// "OppositeObject_" prefix, but the database lookups use the unprefixed property name.
        /// </summary>
        private void CheckAddOppositeObjectColumn(DataTable dt, string propertyName, ConditionParameter conditionParameter, Dictionary<string, object> propValueDict, ref string query)
        {
            try
            {
                var oppositePropertyName = "OppositeObject_" + propertyName;
                if (!dt.Columns.Contains(oppositePropertyName))
                {
                    var propColumnType = _database.GetObjectPropertyDataType(_oppositeObjId, propertyName);
                    if (propColumnType != null)
                    {
                        dt.Columns.Add(oppositePropertyName, propColumnType);
                        var value = _database.GetObjectProperty(_oppositeObjId, propertyName);
                        propValueDict.Add(oppositePropertyName, value);
                        // Only the parameter's expression is replaced, so other parts of the query
                        // naming the same property are left as written.
                        query = query.Replace(conditionParameter.ParameterExpression, oppositePropertyName);
                    }
                    else
                    {
                        var msg = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_InvalidExpressionAutopipeRule_PropertyNotFound, _rule.Conditions, propertyName);
                        throw new AcPlantException(PlantToolsCommon.ErrorType.IllegalOperation, msg);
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
        /// rumating to sql query
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static string UpdateQueryToSqlQuery(string query)
        {
            try
            {
                // Example: "A != 1 AND B = 2" becomes "A <> 1 AND B = 2".
                // BranchSymbolRuleEvaluator also calls this before its Select.
                return query.Replace("!=", "<>");
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion
        #endregion
    }
}
