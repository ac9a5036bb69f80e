/*
 * Keeps one configured calculated property current for every object of one class. It does this
 * through an expression evaluator built from the class definition and from drawing and project
 * user properties. The constructor validates the configuration and caches whether the property is
 * acquisition-driven and what its data type is. It then subscribes to data-change and
 * tag-dialog-closed events, and Dispose removes both subscriptions. UpdateCalculationsInProject
 * recalculates all objects in bulk, and the handlers recalculate single objects when an expression
 * input is edited, queuing them while the tag dialog is open. Every write goes through
 * UpdateCalculationForObject.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Utilities;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PluginUtils.Calculations;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantDataManager.Calculations;
using log4net;

namespace FenroNor.PlantDataManager.Calculations;

internal class CalculationUpdater : IDisposable
{
    private readonly CalculationHandler _handler;
    private readonly ProjectPartManager _projectPart;
    private readonly CalculationStatusDetails _status = new ();
    private readonly CalculatedExpressionEvaluator _evaluator;
    /// <summary>
    /// Objects whose recalculation was deferred because the tag dialog was open; entries are not
    /// deduplicated, so an object edited twice is recalculated twice on close.
    /// </summary>
    private readonly List<PlantObjectId> _pendingObjects = new ();
    /// <summary>
    /// True only during UpdateCalculationsInProject, so data-change events arriving then are
    /// ignored instead of recalculating the same objects again.
    /// </summary>
    private bool _updatingInternal;
    private bool _disposed;
    /// <summary>
    /// Both are cached once in the constructor; _propertyDataType stays null when the class yields
    /// no property definition, which turns coercion into a pass-through.
    /// </summary>
    private readonly bool _isAcquisitionProperty;
    private readonly Type? _propertyDataType;

    private static ILog Log => LogHelper.Log();

    public CalculationUpdater (CalculationHandler handler, ProjectPartManager? projectPart)
    {
        try
        {
            this._handler = handler;
            this._projectPart = projectPart;

            // Checked before ValidateConfiguration because every later step reads the
            // configuration's class, property and expression.
            if (this._handler.Configuration == null)
                throw new ArgumentNullException(nameof(handler));

            // Throws PTException with a localized message for a missing class, a missing property
            // or an expression the evaluator rejects.
            ValidateConfiguration();

            IClassDefinition? classDefinition = this._projectPart.Database.GetClassDefinition(this._handler.Configuration.ClassName);
            if(classDefinition == null)
            {
                throw new Exception(string.Format(PlantToolsResources.ClassMissing, this._handler.Configuration.ClassName));
            }
            this._isAcquisitionProperty = this._projectPart.Database.IsAcquisitionProperty(this._handler.Configuration.ClassName, this._handler.Configuration.PropertyName);
            this._propertyDataType = classDefinition.GetProperty(this._handler.Configuration.PropertyName)?.DataType;


            var drawingUserProperties = CalculationsUtils.GetDrawingCategorizedProperties(this._projectPart.ProjectPart);
            var projectUserProperties = CalculationsUtils.GetProjectCategorizedProperties(this._projectPart.ProjectPart.PlantProject);

            // Built the same way as the throwaway evaluator in ValidateConfiguration, but kept for
            // every later evaluation.
            this._evaluator = new CalculatedExpressionEvaluator(classDefinition, drawingUserProperties, projectUserProperties, this._handler.Configuration.Expression);

            // Subscribing only after the evaluator is assigned means no handler can run against a
            // null evaluator; TagDialogClosed is a static event, so this registration keeps the
            // updater reachable until Dispose removes it.
            this._projectPart.ChangesManager.DataChangesEvent += OnChangesManager_DataChangesEvent;
            TagUIUtils.TagDialogClosed += OnTagUIUtils_TagDialogClosed;

            this._status.Status = CalculationStatus.Running;
        }
        catch (Exception)
        {
            // Removes whatever subscriptions were made before the failure; removing a handler that
            // was never added does nothing.
            Dispose();
            throw;
        }
    }


    /// <summary>
    /// Current status of the calculation updater.
    /// </summary>
    public CalculationStatusDetails StatusDetails => this._status;



    /// <summary>
    /// If updater is disposed.
    /// </summary>
    public bool IsDisposed => this._disposed;



    /// <summary>
    /// Dispose the updater and unsubscribe from events.
    /// </summary>
    public void Dispose ()
    {
        // Each unsubscription has its own try, so a failure in the first still lets the second
        // run.
        try
        {
            this._projectPart.ChangesManager.DataChangesEvent -= OnChangesManager_DataChangesEvent;
        }
        catch (Exception e)
        {
            Log.Error($"[Dispose] - disconnect from table event", e);
        }

        try
        {
            TagUIUtils.TagDialogClosed -= OnTagUIUtils_TagDialogClosed;
        }
        catch (Exception e)
        {
            Log.Error($"[Dispose] - disconnect tag closed event", e);
        }

        // Set even when unsubscribing failed, so both handlers check it and ignore any event still
        // delivered.
        this._disposed = true;
    }



    /// <summary>
    /// Update all calculations in the project for the defined class and property.
    /// </summary>
    public List<(long rowId, string errorMessage, string propertiesText)> UpdateCalculationsInProject ()
    {
        List<(long rowId, string errorMessage, string propertiesText)> errors = new ();
        try
        {
            // The writes below may raise data-change events, which the handler skips while this
            // flag is set.
            this._updatingInternal = true;

            var objects = this._projectPart.Database.GetObjectsOfClassType(this._handler.Configuration.ClassName);

            // A failing object does not stop the loop; its row id, exception message and the
            // values of the expression's properties are collected and logged.
            foreach (PlantObjectId oi in objects)
            {
                try
                {
                    UpdateCalculationForObject(oi);
                }
                catch (Exception e)
                {
                    string propsText = string.Empty;
                    // Gathering the property text is best effort; if it fails, the error is still
                    // recorded with an empty text.
                    try
                    {
                        ObjectPropertyAccessor accessor = new ObjectPropertyAccessor(oi, this._projectPart.ChangesManager);
                        propsText = this._evaluator.GetUsedPropertiesValuesText(accessor);
                    }
                    catch (Exception) { }

                    errors.Add((oi.RowId, e.Message, propsText));
                    Log.Error($"[UpdateCalculationsInProject] PnPID {oi.RowId}" +
                        (string.IsNullOrEmpty(propsText) ? string.Empty : $"\n   {propsText}"), e);
                }
            }
        }
        finally
        {
            // Reset in finally so that a throw while fetching the objects cannot leave change
            // events suppressed.
            this._updatingInternal = false;
        }

        // Empty when every object updated without an exception.
        return errors;
    }



    /// <summary>
    /// Validates that the calculation configuration is valid for the current class and property.
    /// </summary>
    private void ValidateConfiguration()
    {
        IClassDefinition? classDef = this._projectPart.Database.GetClassDefinition(this._handler.Configuration.ClassName);
        if ( classDef == null )
        {
            throw new PTException(string.Format(PlantToolsResources.ClassMissing, this._handler.Configuration.ClassName));
        }

        if (!classDef.HasProperty(this._handler.Configuration.PropertyName,false))
        {
            throw new PTException(string.Format(PlantToolsResources.ClassPropertyMissing, this._handler.Configuration.PropertyName, classDef.LocalizedDisplayName));
        }

        try
        {
            var drawingUserProperties = CalculationsUtils.GetDrawingCategorizedProperties(this._projectPart.ProjectPart);
            var projectUserProperties = CalculationsUtils.GetProjectCategorizedProperties(this._projectPart.ProjectPart.PlantProject);

            // Built only to surface expression errors and then discarded; any exception becomes a
            // PTException carrying the original message.
            _ = new CalculatedExpressionEvaluator(classDef, drawingUserProperties, projectUserProperties, this._handler.Configuration.Expression);
        }
        catch (Exception ex)
        {
            throw new PTException(string.Format(PlantToolsResources.Calculations_ConfigNotValid_InvalidExpression, ex.Message));
        }
    }



    /// <summary>
    /// Update a single calculated feild.
    /// </summary>
    private void UpdateCalculationForObject (PlantObjectId poi)
    {
        ObjectPropertyAccessor objectPropertyAccessor = new ObjectPropertyAccessor(poi, this._projectPart.ChangesManager);

        object? result = this._evaluator.Evaluate(objectPropertyAccessor);
        result = CoerceToPropertyType(result);

        // A null result is replaced by DBNull.Value before it is written.
        result ??= DBNull.Value;

        // For an acquisition property the value is written only when the object's mode for it is
        // Acquire; in any other mode nothing is written and nothing is logged.
        if (this._isAcquisitionProperty)
        {
            if(this._projectPart.ChangesManager.GetAcquisitionMode(poi, this._handler.Configuration.PropertyName) == PlantToolsCommon.AcquisitionMode.Acquire)
            {
                this._projectPart.ChangesManager.SetNewData(poi, this._handler.Configuration.PropertyName, result);
            }
        }
        else
        {
            this._projectPart.ChangesManager.SetNewData(poi, this._handler.Configuration.PropertyName, result);
        }
    }

    /// <summary>
    /// Coerces the evaluator's result into the calculated property's declared CLR type before writing. 
    /// </summary>
    private object? CoerceToPropertyType (object? value)
    {
        // Null, DBNull or an unknown property type pass through unchanged.
        if (value == null || value == DBNull.Value || this._propertyDataType == null)
            return value;

        // Nullable targets are unwrapped, so int? converts like int.
        Type target = Nullable.GetUnderlyingType(this._propertyDataType) ?? this._propertyDataType;

        // string property or value already of the target type: keep as is
        if (target == typeof(string) || value.GetType() == target)
            return value;

        try
        {
            // Convert.ChangeType throws on an empty string for a non-string target, so an empty
            // string becomes DBNull instead.
            if (value is string s && string.IsNullOrEmpty(s))
                return DBNull.Value;
            // Invariant culture makes "1.5" parse as one and a half whatever the user's locale; a
            // double 2.5 converted to int gives 2, because Convert rounds half to even.
            return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            Log.Error($"[CoerceToPropertyType] - cannot convert '{value}' ({value.GetType()}) to {target} for property '{this._handler.Configuration.PropertyName}'", e);
            // On failure the unconverted value is returned, so the caller still writes it with its
            // original type.
            return value;
        }
    }


    /*
     * EVENTS
     */


    /// <summary>
    /// When tag dialog is closed, update pending objects.
    /// </summary>
    private void OnTagUIUtils_TagDialogClosed (object? sender, EventArgs e)
    {
        if (IsDisposed)
        {
            return;
        }

        try
        {
            if (this._pendingObjects.Count > 0)
            {
                // Iterating a copy lets _pendingObjects change during the loop without breaking
                // the enumeration.
                var pending = new List<PlantObjectId>(this._pendingObjects);
                // The queue is emptied first, so a failing object is logged and not retried on the
                // next close.
                this._pendingObjects.Clear();
                foreach (var poi in pending)
                {
                    try
                    {
                        // Each pending object has its own try, so one failure does not block the
                        // rest.
                        UpdateCalculationForObject(poi);
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"OnTagUIUtils_TagDialogClosed - PnPID {poi.RowId}", ex);
                    }
                }
            }
        }
        catch (Exception ex)
        {            
            Log.Error($"OnTagUIUtils_TagDialogClosed - ex", ex);
        }
    }

    /// <summary>
    /// Handler for data changes event.
    /// </summary> 
    private void OnChangesManager_DataChangesEvent (object? sender, PlantObjectChangesEventArgs e)
    {
        if (IsDisposed)
        {
            return;
        }

        // Skips everything raised during a bulk update, which already recalculates every object of
        // the class.
        if (this._updatingInternal)
        {
            return;
        }

        foreach (var change in e.Changes)
        {
            // Work is triggered only by edit proposals on objects that IsKindOf the configured
            // class, for a property listed in UsedClassProperties; a null list means no edit
            // triggers a recalculation.
            if (change.ObjClassDefinition.IsKindOf(this._handler.Configuration.ClassName) && change.ChangeType == ChangeType.EditProposal)
            {
                if (change is PlantObjectEditProposalInfo propChange && 
                    this._handler.Configuration.UsedClassProperties != null && 
                    this._handler.Configuration.UsedClassProperties.Contains(propChange.PropertyName))
                {
                    try
                    {
                        // While the tag dialog is open, the object is queued and recalculated in
                        // OnTagUIUtils_TagDialogClosed instead.
                        if (TagUIUtils.IsTagDialogOpened)
                        {
                            this._pendingObjects.Add(propChange.PlantObjectId);
                            // Moves on to the next change, so later changes in the same event are
                            // queued too.
                            continue;
                        }
                        UpdateCalculationForObject(propChange.PlantObjectId);
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"[OnChangesManager_DataChangesEvent] {this._handler.Name}",ex);
                    }

                }
            }
        }
    }

}
