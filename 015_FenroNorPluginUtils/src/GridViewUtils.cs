/*
 * Sets a grid column to display drawing numbers through a hypertext label. When the text is shown,
 * the cell value is split at the delimiter passed to the constructor, the parts are sorted with
 * StringUtils.NaturalCompare, each part is formatted by FormatUtils.FormatDwgDisplaySubText, and
 * the parts are joined again with the delimiter string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraGrid.Columns;
using GridControl=DevExpress.XtraGrid.GridControl;

namespace FenroNor.PluginUtils
{
    public sealed class GridViewUtils
    {
        private readonly string _drawingNumberDelimiter;

        private static log4net.ILog Log => LogHelper.Log();

        public GridViewUtils(string drawingNumberDelimiter)
        {
            _drawingNumberDelimiter = drawingNumberDelimiter;
        }

        public void SetRepositoryItemHypertextLabel(GridColumn gridCol, GridControl gridControl)
        {
            DevExpress.XtraEditors.Repository.RepositoryItemHypertextLabel repositoryItemHypertextLabel = new DevExpress.XtraEditors.Repository.RepositoryItemHypertextLabel();
            repositoryItemHypertextLabel.BeginInit();
            gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                repositoryItemHypertextLabel});
            repositoryItemHypertextLabel.Name = "_repositoryItemHypertextLabel";
            repositoryItemHypertextLabel.CustomDisplayText += OnRepositoryItemHypertextLabel_CustomDisplayText;

            repositoryItemHypertextLabel.EndInit();

            // The new repository item is added to the grid's RepositoryItems and then assigned to
            // the column, so each call adds one more item to that grid.
            gridCol.ColumnEdit = repositoryItemHypertextLabel;
        }

        private void OnRepositoryItemHypertextLabel_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            // Blank display text is left as it is. Otherwise the text is rebuilt from e.Value and
            // not from the text already formatted.
            if (!string.IsNullOrWhiteSpace(e.DisplayText))
            {
                // get a custom value...
                e.DisplayText = FormatDwgDisplay(e.Value?.ToString());
            }
        }

        private string FormatDwgDisplay(string workText)
        {
            string result = string.Empty;
            // A blank value, or a null or empty delimiter, makes the cell show an empty string.
            if (string.IsNullOrWhiteSpace(workText) || string.IsNullOrEmpty(_drawingNumberDelimiter))
            {
                return result;
            }

            // Each character of the delimiter works as a separator here, while the join below
            // inserts the whole delimiter string.
            List<string> workItems = workText.Split(_drawingNumberDelimiter.ToCharArray()).ToList();

            var sortDict = new Dictionary<string, string[]>();
            // sortDict is shared by all comparisons within this one sort.
            workItems.Sort((x, y) => StringUtils.NaturalCompare(x, y, sortDict));

            bool isFirst = true;
            foreach (string item in workItems)
            {
                if (!isFirst)
                { result += _drawingNumberDelimiter; }

                result += FormatUtils.FormatDwgDisplaySubText(item);
                isFirst = false;
            }

            return result;
        }
    }
}
