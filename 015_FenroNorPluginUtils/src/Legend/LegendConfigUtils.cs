/*
 * Supports legend configuration: it builds the per-user settings folder path and checks filter
 * expressions that the user types. Each validator compiles the expression with
 * CalculatedExpressionEvaluator and runs it once against the current drawing's project part, or
 * against the P&ID part when no drawing part is found. It treats any exception, or any result that
 * isn't a bool, as invalid. Failures go into a caller-owned message list through
 * UpdateErrorMessageList, which puts each message under a header and drops repeats, so one list
 * can collect errors from several checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PluginUtils.Calculations;
using log4net;

namespace FenroNor.PluginUtils.Legend
{
    public static class LegendConfigUtils
    {
        #region Properties

        /// <summary>
        /// Fetched from LogHelper on each access instead of being cached in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion

        #region User Settings

        /// <summary>
        /// Builds a path under the roaming application-data folder. Nothing here creates the
        /// folder.
        /// </summary>
        public static string GetCurrentProjectUserSettingsPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                @"FenroNor\PlantTools\PlantLegend\Settings");
        }

        #endregion

        #region Validation

        /// <summary>
        /// Returns true without evaluating anything when the expression is blank or the project is
        /// null. The outer catch only sees exceptions thrown outside the inner try; it logs them
        /// and rethrows.
        /// </summary>
        public static bool GeneralFilter_Validate(IPlantProject_ iPlantProject, string expression, ref List<string> errorMessages)
        {
            try
            {
                var isValid = true;
                try
                {
                    if (!string.IsNullOrWhiteSpace(expression) && iPlantProject != null)
                    {
                        var evaluator = new DevExpressUtils.CalculatedExpressionEvaluator(
                            LegendConfiguration.GetExpressionProperties(iPlantProject, false), expression);
                        var drawProjectPart = LegendConfiguration.GetCurrentDrawingProjectPart(iPlantProject);
                        // Falls back to the P&ID part. If that is null too, reading PartType below
                        // throws, and the inner catch reports the exception as a validation error.
                        if (drawProjectPart == null) 
                            drawProjectPart = iPlantProject.PnIdProjectPart;
                        var formulaPropertyAccessor = new ProjectAndDrawingPropertyAccessor(drawProjectPart,
                            drawProjectPart.PartType, true);
                        // Runs the expression once against real project values. The result must be
                        // exactly bool, so an expression that yields 1 is rejected. A null result
                        // makes GetType throw, and the catch records that as an error.
                        var result = evaluator.Evaluate(formulaPropertyAccessor);
                        // The value is read and discarded. Any exception from this getter is
                        // handled by the catch below, the same as an evaluation error.
                        _ = evaluator.FieldNamesInExpression;
                        if (result.GetType() != typeof(bool))
                        {
                            UpdateErrorMessageList(
                                PlantToolsResources.ClassWizardPage_GlobalFilter_ErrorMessage_NoBooleanResult,
                                PlantToolsResources.ClassWizardPage_GlobalFilter_ErrorMessage_Header, ref errorMessages);
                            isValid = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    UpdateErrorMessageList(ex.Message, PlantToolsResources.ClassWizardPage_GlobalFilter_ErrorMessage_Header,
                        ref errorMessages);
                    isValid = false;
                }
                return isValid;
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace after logging.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Works like GeneralFilter_Validate, but the properties come from an
        /// EvaluatingPropertyAccessor for className, and there is no outer log-and-rethrow. A null
        /// project or a blank class name returns true without any checks.
        /// </summary>
        public static bool ClassFilter_Validate(IPlantProject_ iPlantProject, string className, string expression, ref List<string> errorMessages)
        {
            var isValid = true;
            if (iPlantProject != null && !string.IsNullOrWhiteSpace(className))
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(expression))
                    {
                        var drawProjectPart = LegendConfiguration.GetCurrentDrawingProjectPart(iPlantProject);
                        if (drawProjectPart == null)
                            drawProjectPart = iPlantProject.PnIdProjectPart;

                        // The same accessor gives the evaluator its field definitions and then
                        // supplies the values during evaluation.
                        var accessor = new EvaluatingPropertyAccessor(className, drawProjectPart, drawProjectPart.PartType, true);
                        var evaluator = new DevExpressUtils.CalculatedExpressionEvaluator(accessor.CategorizedProperties, expression);
                        var result = evaluator.Evaluate(accessor);
                        _ = evaluator.FieldNamesInExpression;
                        if (result.GetType() != typeof(bool))
                        {
                            // The class name is put into the message, so errors for different
                            // classes stay distinct in a shared list.
                            UpdateErrorMessageList(
                                string.Format(PlantToolsResources.ClassWizardPage_ClassFilter_ErrorMessage_NoBooleanResult,
                                    className),
                                PlantToolsResources.ClassWizardPage_ClassFilter_ErrorMessage_Header, ref errorMessages);
                            isValid = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    UpdateErrorMessageList(ex.Message, PlantToolsResources.ClassWizardPage_ClassFilter_ErrorMessage_Header,
                        ref errorMessages);
                    isValid = false;
                }
            }
            return isValid;
        }

        /// <summary>
        /// The list is passed by ref, so a null list can be replaced with a new one that the caller
        /// then sees.
        /// </summary>
        public static void UpdateErrorMessageList(string errMessage, string errHeader, ref List<string> errorMessages)
        {
            try
            {
                if (errorMessages == null) errorMessages = new List<string>();
                if (!string.IsNullOrWhiteSpace(errMessage))
                {
                    // Messages are indented deeper than headers. For example, header "Filter" and
                    // message "Bad" add "* Filter" and then "    * Bad". Repeating the same call
                    // adds nothing, and a new message under the same header adds only its own
                    // line.
                    string validatedErrMessage = "    * " + errMessage;
                    if (!errorMessages.Contains(validatedErrMessage))
                    {
                        if (!string.IsNullOrWhiteSpace(errHeader))
                        {
                            string validatedErrHeader = "* " + errHeader;
                            if (!errorMessages.Contains(validatedErrHeader))
                            {
                                // A header is matched anywhere in the list, so a message from a
                                // later call is added at the end and may not sit directly under
                                // its header.
                                errorMessages.Add(validatedErrHeader);
                            }
                        }
                        errorMessages.Add(validatedErrMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                throw;
            }
        }

        #endregion
    }
}
