/*
 * Collects per-category sync outcomes for one target project and folds them into a single project
 * result type. Each added CategorySyncResult is kept in order and may raise the project result.
 * Error outranks everything and is never lowered afterwards, and Success replaces NothingToSync.
 * SetErrorState records a project-wide exception and forces Error.
 */
using FenroNor.PlantSyncCommon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenroNor.PlantSyncCommon
{
    public class ProjectSyncResult
    {
        private readonly List<CategorySyncResult> _categoriesResults = new List<CategorySyncResult>();

        #region -- Constructor --

        public ProjectSyncResult(string targetProjectName, string targetProjectPath)
        {
            TargetProjectName = targetProjectName;
            TargetProjectPath = targetProjectPath;
        }

        #endregion -- Constructor --

        #region -- Public Properties --

        public string TargetProjectName { get; }

        public string TargetProjectPath { get; }

        public SyncResultType ResultType { get; private set; }

        public ReadOnlyCollection<CategorySyncResult> CategoriesResults => _categoriesResults.AsReadOnly();
        public Exception Exception { get; private set; }

        #endregion -- Public Properties --

        #region -- Public Methods --
        public void AddCategorySyncResult(CategorySyncResult categoryResult)
        {
            _categoriesResults.Add(categoryResult);
            // Error is sticky because neither branch can change ResultType once it is Error. For
            // example, adding Success, then Error, then Success ends as Error.
            if (categoryResult.ResultType == SyncResultType.Error)
            {
                ResultType = SyncResultType.Error;
                return;
            }
            // This only lifts NothingToSync to Success, so a NothingToSync category never lowers
            // an existing Success.
            if (categoryResult.ResultType == SyncResultType.Success && ResultType == SyncResultType.NothingToSync)
            {
                ResultType = SyncResultType.Success;
            }
        }

        public void SetErrorState(Exception error)
        {
            Exception = error;
            ResultType = SyncResultType.Error;
        }
        #endregion -- Public Methods --
    }


    /// <summary>
    /// Plain data carrier that SyncCategoryBase.Synchronize fills with the category's display name,
    /// result type and any caught exception.
    /// </summary>
    public class CategorySyncResult
    {
        public string ResultDescription { get; set; }

        public SyncResultType ResultType { get; set; }

        public Exception Exception { get; set; }

        public string CategoryName { get; set; }
    }
}
