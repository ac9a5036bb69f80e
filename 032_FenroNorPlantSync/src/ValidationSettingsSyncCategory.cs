/*
 * Compares a project's validation settings in the source and target P&ID project parts and copies
 * them from source to target. PreSyncInternal reads five ValidationState flags and thirteen
 * report-error flags from both projects. It records each as target text then source text in two
 * top-level SyncItems, the second split into two child items. SynchronizeInternal later reads
 * those two items back by position. For each item that reports changes, it rewrites every flag in
 * that group on the target with the value read fresh from the source. The string constants are the
 * keys shared by the read and the write calls, so a key must stay identical in both methods.
 */
using log4net;

using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;

using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectDbClasses;

namespace FenroNor.PlantSync
{
    internal class ValidationSettingsSyncCategory : SyncCategory
    {
        /// <summary>
        /// Keys for the P&amp;ID object checks, passed unchanged to GetReportErrorStateString and
        /// SetReportErrorStateString; PreSyncInternal shows these seven under the P&amp;ID objects
        /// child item, and SynchronizeInternal writes them in the same order.
        /// </summary>
        private const string SizeMismatchError = "sizeMismatch";
        private const string SpecMismatchError = "specMismatch";
        private const string NonTerminatingLineError = "nonTerminatingLine";
        private const string ApparentConnectionError = "apparentConnection";
        private const string FlowDirectionConflictError = "flowDirectionConflict";
        private const string OrphanedAnnotationError = "orphanedAnnotation";
        private const string UnresolvedOffPageArrowError = "unresolvedOffPageArrow";

        /// <summary>
        /// Keys for the AutoCAD object checks, shown under the second child item; like the seven
        /// above, each key is used both to read the source flag and to write the target flag.
        /// </summary>
        private const string AllEntitiesError = "allEntities";
        private const string LineError = "line";
        private const string PolylineError = "polyline";
        private const string CircleError = "circle";
        private const string AnnotationError = "annotation";
        private const string BlockError = "block";

        #region private

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion private

        internal ValidationSettingsSyncCategory(ProjectSynchronizer syncMng, SimpleSyncInfo syncInfo)
          : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get { return PlantToolsResources.ValidationSettingsText; }
        }

        /// <summary>
        /// True because the error reporting item holds child items rather than fields of its own.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return true; }
        }

        /// <summary>
        /// Builds the comparison tree. The order of the two _items.Add calls fixes the positions
        /// that SynchronizeInternal reads back: index 0 is validation state and index 1 is error
        /// reporting.
        /// </summary>
        protected override void PreSyncInternal()
        {
            // Both sides come from the P&ID part of each project, and every read below goes
            // through these two references.
            Project srcProj = _prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtProj = _prjSyncer.TargetProject.PnIdProjectPart;

            SyncItem validStatusItem = new SyncItem(PlantToolsResources.ValidationStateText);
            _items.Add(validStatusItem);

            // Each AddField call passes the target value before the source value. Both states are
            // bools turned into text by ToString, so a flag shows as True or False.
            validStatusItem.AddField(PlantToolsResources.PlotPublishText, 
                tgtProj.GetValidationState(ValidationState.AllowPlotAndPublish).ToString(),
                srcProj.GetValidationState(ValidationState.AllowPlotAndPublish).ToString());

            validStatusItem.AddField(PlantToolsResources.ReportValidationText,
                tgtProj.GetValidationState(ValidationState.AllowReportValidation).ToString(),
                srcProj.GetValidationState(ValidationState.AllowReportValidation).ToString());

            validStatusItem.AddField(PlantToolsResources.LoadProjectText,
                tgtProj.GetValidationState(ValidationState.AllowProjectLoad).ToString(),
                srcProj.GetValidationState(ValidationState.AllowProjectLoad).ToString());

            validStatusItem.AddField(PlantToolsResources.RefreshProjectText,
                tgtProj.GetValidationState(ValidationState.AllowProjectRefresh).ToString(),
                srcProj.GetValidationState(ValidationState.AllowProjectRefresh).ToString());

            validStatusItem.AddField(PlantToolsResources.ArchiveProjectText,
                tgtProj.GetValidationState(ValidationState.AllowProjectArchive).ToString(),
                srcProj.GetValidationState(ValidationState.AllowProjectArchive).ToString());

            // Has no fields of its own; its two children carry all thirteen report-error flags.
            SyncItem errReportingItem = new SyncItem(PlantToolsResources.ReportErrorText);
            _items.Add(errReportingItem);

            SyncItem blIntegriItem = new SyncItem(PlantToolsResources.PIDObjectsText);
            errReportingItem.AddChild(blIntegriItem);

            // GetReportErrorStateString yields a bool, as its use in
            // SetTargetReportErrorStateString shows, so ToString gives True or False text here as
            // well.
            blIntegriItem.AddField(PlantToolsResources.SizeMismatchesText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.SizeMismatchError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.SizeMismatchError).ToString());
            blIntegriItem.AddField(PlantToolsResources.SpecMismatchesText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.SpecMismatchError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.SpecMismatchError).ToString());
            blIntegriItem.AddField(PlantToolsResources.NonTerminatingLinesText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.NonTerminatingLineError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.NonTerminatingLineError).ToString());
            blIntegriItem.AddField(PlantToolsResources.ApparentConnectionText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.ApparentConnectionError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.ApparentConnectionError).ToString());
            blIntegriItem.AddField(PlantToolsResources.FlowDirectionConflictText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.FlowDirectionConflictError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.FlowDirectionConflictError).ToString());
            blIntegriItem.AddField(PlantToolsResources.OrphanedAnnotationText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.OrphanedAnnotationError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.OrphanedAnnotationError).ToString());
            blIntegriItem.AddField(PlantToolsResources.UnresolvedOffPageArrowText,
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.UnresolvedOffPageArrowError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.UnresolvedOffPageArrowError).ToString());

            // Second child of the error reporting item, holding the six AutoCAD object flags.
            SyncItem objIntegriItem = new SyncItem(PlantToolsResources.AutoCADObjectsText);
            errReportingItem.AddChild(objIntegriItem);

            objIntegriItem.AddField(PlantToolsResources.AllEntitiesText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.AllEntitiesError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.AllEntitiesError).ToString());
            objIntegriItem.AddField(PlantToolsResources.LinesText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.LineError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.LineError).ToString());
            objIntegriItem.AddField(PlantToolsResources.PolylinesText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.PolylineError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.PolylineError).ToString());
            objIntegriItem.AddField(PlantToolsResources.CirclesText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.CircleError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.CircleError).ToString());
            objIntegriItem.AddField(PlantToolsResources.AnnotationsText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.AnnotationError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.AnnotationError).ToString());
            objIntegriItem.AddField(PlantToolsResources.BlocksText, 
                tgtProj.GetReportErrorStateString(ValidationSettingsSyncCategory.BlockError).ToString(), srcProj.GetReportErrorStateString(ValidationSettingsSyncCategory.BlockError).ToString());
        }

        /// <summary>
        /// Applies changes per group, not per flag: a change in any one flag of a group rewrites
        /// every flag in that group from the source, and unchanged flags are simply written with
        /// the value they already had.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            // Any count other than the two items built by PreSyncInternal leaves nothing to map by
            // position, so it returns without touching the target.
            if (_items.Count != 2) return;

            SyncItem validStatusItem = _items[0];
            SyncItem errReportingItem = _items[1];

            Project srcProj = _prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtProj = _prjSyncer.TargetProject.PnIdProjectPart;

            // Five writes, one per ValidationState; the display name passed with each is used only
            // in the exception message.
            if (validStatusItem.HasChanges)
            {
                SetTargetSetValidationState(ValidationState.AllowPlotAndPublish, PlantToolsResources.PlotPublishText);
                SetTargetSetValidationState(ValidationState.AllowReportValidation, PlantToolsResources.ReportValidationText);
                SetTargetSetValidationState(ValidationState.AllowProjectLoad, PlantToolsResources.LoadProjectText);
                SetTargetSetValidationState(ValidationState.AllowProjectRefresh, PlantToolsResources.RefreshProjectText);
                SetTargetSetValidationState(ValidationState.AllowProjectArchive, PlantToolsResources.ArchiveProjectText);
            }
            // Thirteen writes covering both child items, with each key paired with the same
            // display name as in PreSyncInternal.
            if (errReportingItem.HasChanges)
            {
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.SizeMismatchError, PlantToolsResources.SizeMismatchesText);
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.SpecMismatchError, PlantToolsResources.SpecMismatchesText);
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.NonTerminatingLineError, PlantToolsResources.NonTerminatingLinesText);
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.ApparentConnectionError, PlantToolsResources.ApparentConnectionText);
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.FlowDirectionConflictError, PlantToolsResources.FlowDirectionConflictText);
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.OrphanedAnnotationError, PlantToolsResources.OrphanedAnnotationText);
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.UnresolvedOffPageArrowError, PlantToolsResources.UnresolvedOffPageArrowText);

                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.AllEntitiesError, PlantToolsResources.AllEntitiesText);
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.LineError, PlantToolsResources.LinesText);
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.PolylineError, PlantToolsResources.PolylinesText);
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.CircleError, PlantToolsResources.CirclesText);
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.AnnotationError, PlantToolsResources.AnnotationsText);
                SetTargetReportErrorStateString(ValidationSettingsSyncCategory.BlockError, PlantToolsResources.BlocksText);
            }
        }

        /// <summary>
        /// Reads the flag from the source at sync time rather than reusing the text recorded during
        /// pre-sync, so a source change made in between is also copied. A false return from the
        /// target setter throws PlantSyncException naming the setting, and the throw skips every
        /// write that follows it in SynchronizeInternal.
        /// </summary>
        private void SetTargetReportErrorStateString(string errorState, string errorDisplayName)
        {
            bool srcErrotState = this._prjSyncer.SourceProject.PnIdProjectPart.GetReportErrorStateString(errorState);
            if (!this._prjSyncer.TargetProject.PnIdProjectPart.SetReportErrorStateString(errorState, srcErrotState))
            {
                throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotSetValidationState, errorDisplayName));
            }
        }

        /// <summary>
        /// Same read-then-write pattern for one ValidationState flag, with the same exception and
        /// message format when the target rejects the value.
        /// </summary>
        private void SetTargetSetValidationState(ValidationState valState, string errorDisplayName)
        {
            bool srcErrotState = this._prjSyncer.SourceProject.PnIdProjectPart.GetValidationState(valState);
            if (!this._prjSyncer.TargetProject.PnIdProjectPart.SetValidationState(valState, srcErrotState))
            {
                throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotSetValidationState, errorDisplayName));
            }
        }
    }
}
