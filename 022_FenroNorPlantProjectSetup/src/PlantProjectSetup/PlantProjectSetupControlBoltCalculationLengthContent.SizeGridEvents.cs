/*
 * Handles the events of a length grid whose rows are grouped by size key. Each group row is drawn
 * by hand with two embedded buttons, add and copy, plus a warning icon when the group has errors.
 * The buttons come from a hidden ButtonEdit that is built once, and the width of each button is
 * cached in that control's Tag. Painting, mouse hit testing and tooltips all share one rectangle
 * from GetButtonBounds and those cached widths. Sorting goes through Compare, which orders rows by
 * name and then by length, and the expand and collapse handlers keep _standard.ExpandedGroups
 * matching the group rows that are open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Resources = FenroNor.PlantToolResources.Resources;
using BorderStyles = DevExpress.XtraEditors.Controls.BorderStyles;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
  public partial class PlantProjectSetupControlBoltCalculationLengthContent : XtraFormWithHelpButton
  {
    #region GRIDCONTROL_LENGTH_EVENTS

    /// <summary>
    /// Builds the tooltip for the point under the mouse: a button's tooltip or a group summary on
    /// group rows, and an error text or general text on data cells.
    /// </summary>
    private void OnLength_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      // Tooltips from other controls on the same controller are left untouched.
      if (e.SelectedControl == _dgLength)
      {
        GridHitInfo info = _gvLength.CalcHitInfo(e.ControlMousePosition);
        // The key joins row handle and column, so each cell counts as its own tooltip object and a
        // new tooltip appears when the mouse moves to another cell.
        string key = string.Format("{0} - {1}", info.RowHandle, info.Column);
        string toolTip = null;

        if (info.InGroupRow)
        {
          List<BoltLengthStandardsSize> lstBoltLengths = _standard.StandardLengths;

          GridGroupRowInfo rowInfo = info.RowInfo as GridGroupRowInfo;

          if (rowInfo != null)
          {
            // Test if mouse is on a row group button, and get its associated custom tooltip
            var button = GetGroupRowEditorButtonAt(e.ControlMousePosition, rowInfo);
            // A button tooltip takes the place of the group summary. Anywhere else on the group
            // row, the summary is built from every length that has this group's size key.
            if (button != null)
              toolTip = button.ToolTip;
            else
            {

              // For example, a group of 5 lengths with 2 new, 0 deleted and 1 with errors gives
              // the total line, then a new line and an error line, each on its own indented line;
              // the deleted line is left out because its count is zero.
              toolTip = string.Format(Resources.PlantToolsResources.PlantProjectSetupControl_GroupRow_TotalNumber_ToolTip,
                                                                                                                        lstBoltLengths.Where(o => o.SizeKey == rowInfo.EditValue.ToString()).ToList().Count);

              string strNewLine = "\n\t";
              int iTotalNew = lstBoltLengths.Where(o => o.SizeKey == rowInfo.EditValue.ToString() && o.IsNew).ToList().Count;
              if (iTotalNew > 0)
                toolTip += strNewLine + string.Format(Resources.PlantToolsResources.PlantProjectSetupControl_GroupRow_TotalNew_ToolTip, iTotalNew);

              int iTotalDeleted = lstBoltLengths.Where(o => o.SizeKey == rowInfo.EditValue.ToString() && o.IsDeleted).ToList().Count;
              if (iTotalDeleted > 0)
                toolTip += strNewLine + string.Format(Resources.PlantToolsResources.PlantProjectSetupControl_GroupRow_TotalDeleted_ToolTip, iTotalDeleted);

              // Lengths that are both deleted and in error are not counted as errors.
              int iTotalErrors = lstBoltLengths.Where(o => o.SizeKey == rowInfo.EditValue.ToString() && o.HasErrors && !o.IsDeleted).ToList().Count;
              if (iTotalErrors > 0)
                toolTip += strNewLine + string.Format(Resources.PlantToolsResources.PlantProjectSetupControl_GroupRow_TotalErrors_ToolTip, iTotalErrors);
            }
          }
        }
        else if (info.InRowCell && info.RowHandle != -1 && info.Column != null)
        {
          // A null row object leaves toolTip null, so an empty tooltip is set.
          BoltLengthStandardsSize handle = GetRowPropertyData(info.RowHandle);
          if (handle != null)
          {
            string sErrorText = null;
            if (info.Column == _dgLengthSizeNameColumn)
            {
              sErrorText = handle.SizeKeyErrorText;
            }
            else if (info.Column == _dgLengthLengthColumn)
            {
              sErrorText = handle.StandardLengthErrorText;
            }

            // An error on the hovered column (size name or length) wins over the row's general
            // tooltip; other columns always show the general tooltip.
            toolTip = string.IsNullOrEmpty(sErrorText) ? handle.ToolTip : sErrorText;
          }
        }

        e.Info = new DevExpress.Utils.ToolTipControlInfo(key, toolTip);
      }
    }

    /// <summary>
    /// Sorts both the size name and length columns in the one direction given by _isSortDescending.
    /// </summary>
    private void SortLengthGrid()
    {
      // Wrapping the changes in BeginSort/EndSort applies them as a single re-sort, and the
      // finally block makes sure EndSort still runs if a step throws.
      _gvLength.BeginSort();
      try
      {
        _gvLength.ClearSorting();
        // Column to sort
        _dgLengthSizeNameColumn.SortOrder = _isSortDescending ? DevExpress.Data.ColumnSortOrder.Descending : DevExpress.Data.ColumnSortOrder.Ascending;
        _dgLengthLengthColumn.SortOrder = _isSortDescending ? DevExpress.Data.ColumnSortOrder.Descending : DevExpress.Data.ColumnSortOrder.Ascending;
      }
      finally
      {
        _gvLength.EndSort();
      }
    }

    /// <summary>
    /// Replaces the grid's own ordering with Compare for columns that use custom sorting; Handled
    /// must be true or the grid ignores Result.
    /// </summary>
    private void OnLength_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
    {
      e.Result = Compare(e.RowObject1 as BoltLengthStandardsSize, e.RowObject2 as BoltLengthStandardsSize);
      e.Handled = true;
    }

    /// <summary>
    /// Orders two lengths by name, then by StandardLength, and reverses the result when
    /// _isSortDescending is set. Null rows are handled after the two-row case.
    /// </summary>
    public int Compare(BoltLengthStandardsSize firstNode, BoltLengthStandardsSize secondNode)
    {
      if (firstNode != null && secondNode != null)
      {
        // Case is ignored by comparing upper-case copies of the names. Natural compare uses
        // _SortDict; otherwise ordinal culture CompareTo is used.
        string value1 = _isSortIgnoreCase ? firstNode.Name.ToUpper() : firstNode.Name;
        string value2 = _isSortIgnoreCase ? secondNode.Name.ToUpper() : secondNode.Name;
        int iResult = 0;
        if (_isSortNatural)
        {
          iResult = StringUtils.NaturalCompare(value1, value2, _SortDict);
        }
        else
        {
          iResult = value1.CompareTo(value2);
        }

        // Equal names fall back to the numeric length, so lengths of one size come out in length
        // order.
        if (iResult == 0)
        {
          iResult = firstNode.StandardLength.CompareTo(secondNode.StandardLength);
        }

        return _isSortDescending == false ? iResult : (iResult * -1);
      }

      // With one null, the non-null row goes first in ascending order and last in descending
      // order; two nulls compare equal.
      if (firstNode != null)
        return _isSortDescending == false ? -1 : 1;
      if (secondNode != null)
        return _isSortDescending == false ? 1 : -1;
      return 0;
    }

    // Get the EditorButton located under the mouse pointer position.
    int GetGroupRowEditorButtonIdxAt(Point mousePos, GridGroupRowInfo info)
    {
      // Get the area occupied by the RepositoryItem buttons.
      Rectangle buttonBounds = GetButtonBounds(info);

      // Test if the mouse pointer is within this area.
      if (buttonBounds.Contains(mousePos))
      {
        // Individual EditorButton bounds are calculated failed because of an unpublished "EmbeddedNavigatruePainter.AddWidthForDefaultEditorButton" constant.
        // This hard to fix at this time. Instead, the width of each EditorButton is computed in the constructor of this class.
        // Get these widths.
        List<int> buttonWidths = ((Control)GetGroupRowButtonEdit()).Tag as List<int>;

        // Loop over the EditorButtons.
        int totalWidth = buttonBounds.Right;
        // Walks the buttons from the right edge leftwards. For example, with Right = 498 and
        // cached widths [18, 18], button 1 covers 480–498 and button 0 covers 462–480; a point at
        // 470 returns 0.
        for (int i = buttonWidths.Count - 1; i >= 0; i--)
        {
          totalWidth -= buttonWidths[i];

          // Build its bounds.
          Rectangle childButtonBounds = new Rectangle(totalWidth, buttonBounds.Y, buttonWidths[i], buttonBounds.Height);

          // Test if the mouse pointer is within this bounds.
          if (childButtonBounds.Contains(mousePos))
            return i;
        }
      }
      // -1 means the point is outside the area or in a part of it that no button covers.
      return -1;
    }

    /// <summary>
    /// Maps the hit index onto the hidden ButtonEdit's Buttons collection, whose order matches the
    /// cached widths.
    /// </summary>
    EditorButton GetGroupRowEditorButtonAt(Point mousePos, GridGroupRowInfo info)
    {
      int buttonIdx = GetGroupRowEditorButtonIdxAt(mousePos, info);
      if (buttonIdx > -1)
        return GetGroupRowButtonEdit().Properties.Buttons[buttonIdx];

      return null;
    }

    /// <summary>
    /// A click on a group row's button acts on that group's size key, using the same hit test as
    /// the tooltip.
    /// </summary>
    private void OnLength_RowClick(object sender, RowClickEventArgs e)
    {
      // Test if this is a group row.
      if (_gvLength.IsGroupRow(e.RowHandle))
      {
        // Get the associated group row info.
        GridGroupRowInfo info = (_gvLength.GetViewInfo() as GridViewInfo).RowsInfo.GetInfoByHandle(e.RowHandle) as GridGroupRowInfo;

        // CLick on group row button
        EditorButton button = GetGroupRowEditorButtonAt(e.Location, info);
        if (button != null)
        {
          string sSizeKey = info.EditValue.ToString();

          // The button Tag holds the action constant passed to the EditorButton constructor in
          // GetGroupRowButtonEdit; other tags do nothing.
          switch (button.Tag.ToString())
          {
            case ButtonAction_Add:
              AddNewStandardsLength(sSizeKey);
              break;

            case ButtonAction_Copy:
              OnStandardsLengthCopyRange_ButtonClick(sSizeKey);
              break;

            default:
              break;
          }
        }
      }
    }

    /// <summary>
    /// Draws a group row in full by hand: the styling, the standard group content, an optional
    /// warning icon and the two embedded buttons.
    /// </summary>
    private void OnLength_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
    {
      List<BoltLengthStandardsSize> lstBoltLengths = _standard.StandardLengths;
      GridGroupRowInfo info = e.Info as GridGroupRowInfo;
      List<BoltLengthStandardsSize> lstHandle = lstBoltLengths.Where(o => o.SizeKey == info.EditValue.ToString()).ToList();

      // If no length has this key, both counts are zero, so the row gets both the disabled italic
      // style and bold.
      if (lstHandle.Where(o => o.IsDeleted).Count() == lstHandle.Count)
      {
        info.Appearance.Font = new System.Drawing.Font(info.Appearance.Font.Name, info.Appearance.Font.Size, System.Drawing.FontStyle.Italic);
        info.Appearance.ForeColor = PlantProjectSetup.DisabledTextColor;
      }

      // New is prior on deleted
      if (lstHandle.Where(o => o.IsNew).Count() == lstHandle.Count)
      {
        e.Appearance.Font = new System.Drawing.Font(e.Appearance.Font.Name, e.Appearance.Font.Size, e.Appearance.Font.Style | System.Drawing.FontStyle.Bold);
      }

      // Let the painter draw the standard object info.
      e.Painter.DrawObject(e.Info);

      // The warning icon appears only when some length in the group that is not deleted has
      // errors.
      if (lstHandle.Where(o => o.SizeKey == info.EditValue.ToString() && o.HasErrors && !o.IsDeleted).Count() > 0)
      {
        Image image = Resources.PlantToolsResources.Image_Warning_16x16;
        Point warningIconPosition = new Point(info.ButtonBounds.Right, info.ButtonBounds.Y);

        Graphics g = e.Graphics;
        Font f = info.Appearance.Font;

        string text = _gvLength.GetGroupRowDisplayText(e.RowHandle);
        int stringWidth = Convert.ToInt32(g.MeasureString(text, f).Width);
        int Margin = 5;
        // The icon goes just after the group text, e.g. ButtonBounds.Right 20 plus text width 120
        // plus margin 5 places it at X = 145.
        Point textLocation = new Point(warningIconPosition.X + stringWidth + Margin, warningIconPosition.Y);

        e.Graphics.DrawImage(image, textLocation);
      }

      // Paint the custom buttons.
      Rectangle buttonBounds = GetButtonBounds(info);
      // A new view info and painter are made from the hidden ButtonEdit's properties on each
      // paint, so the buttons are drawn without the control ever being shown.
      ButtonEditViewInfo viewInfo = (ButtonEditViewInfo)GetGroupRowButtonEdit().Properties.CreateViewInfo();
      ButtonEditPainter painter = (ButtonEditPainter)GetGroupRowButtonEdit().Properties.CreatePainter();

      viewInfo.Bounds = buttonBounds;
      viewInfo.CalcViewInfo(e.Graphics);
      ControlGraphicsInfoArgs info_ = new ControlGraphicsInfoArgs(viewInfo, new GraphicsCache(e.Graphics), buttonBounds);
      painter.Draw(info_);
      // The GraphicsCache made for this draw is disposed right after painting.
      info_.Cache.Dispose();

      // Skip the default painting of this row.
      e.Handled = true;
    }

    // Return the associated group row buttons (in a single Rectangle).
    Rectangle GetButtonBounds(GridGroupRowInfo info)
    {
      Rectangle buttonBounds = info.ButtonBounds;
      // Only the Y and height of ButtonBounds last, because Location.X is replaced below. For
      // example, with Bounds.Right 500 and a button width of 12, X = 458 and the 40-pixel area
      // spans 458–498.
      buttonBounds.Offset(info.ButtonBounds.Width * 2, 0);
      buttonBounds.Width = 40;
      buttonBounds.Location = new Point(info.Bounds.Right - info.ButtonBounds.Width - 30, buttonBounds.Location.Y);
      return buttonBounds;
    }

    /// <summary>
    /// Records the expanded group's value as a string in _standard.ExpandedGroups, adding it only
    /// once.
    /// </summary>
    private void OnLength_GroupRowExpanded(object sender, RowEventArgs e)
    {
      string key = _gvLength.GetGroupRowValue(e.RowHandle).ToString();
      if (!(_standard.ExpandedGroups.Contains(key)))
      {
        _standard.ExpandedGroups.Add(key);
      }
    }

    /// <summary>
    /// Removes the collapsed group's key, so ExpandedGroups holds only groups that are open.
    /// </summary>
    private void OnLength_GroupRowCollapsed(object sender, RowEventArgs e)
    {
      string key = _gvLength.GetGroupRowValue(e.RowHandle).ToString();
      if (_standard.ExpandedGroups.Contains(key))
      {
        _standard.ExpandedGroups.Remove(key);
      }
    }

    /// <summary>
    /// Builds the hidden ButtonEdit on first use and returns that same instance after that. It
    /// serves as the template for painting, hit testing and button lookup.
    /// </summary>
    ButtonEdit GetGroupRowButtonEdit()
    {
      if (_groupRowButtonEdit == null)
      {
        _groupRowButtonEdit = new ButtonEdit()
        {
          Name = "_groupRowButtonEdit"
        };
        _groupRowButtonEdit.Properties.Appearance.BackColor = Color.Transparent;
        _groupRowButtonEdit.Properties.Appearance.BackColor2 = Color.Transparent;
        _groupRowButtonEdit.Properties.Appearance.Options.UseBackColor = true;
        _groupRowButtonEdit.Properties.BorderStyle = BorderStyles.NoBorder;

        // Assign buttons to the ButtonEdit ;
        EditorButtonImageOptions imageOptions = new EditorButtonImageOptions() { Image = Resources.PlantToolsResources.AddImage12x12 };

        // The tooltip and the ButtonAction_Add tag given here are what the tooltip handler shows
        // and what the row click handler switches on.
        DevExpress.XtraEditors.Controls.EditorButton embeddedBtn = new DevExpress.XtraEditors.Controls.EditorButton(
         ButtonPredefines.Glyph,
         string.Empty,
         -1,
         true,
         true,
         false,
         imageOptions,
         new KeyShortcut(Keys.None),
         new SerializableAppearanceObject(),
         new SerializableAppearanceObject(),
         new SerializableAppearanceObject(),
         new SerializableAppearanceObject(),
         string.Format(Resources.PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip, Resources.PlantToolsResources.BoltCalculationSetup_LengthDefinition_Property),
         ButtonAction_Add,
         null,
         DevExpress.Utils.ToolTipAnchor.Default);

        EditorButtonImageOptions imageOptions2 = new EditorButtonImageOptions() { Image = Resources.PlantToolsResources.CopyImage12x12 };
        DevExpress.XtraEditors.Controls.EditorButton embeddedBtn2 = new DevExpress.XtraEditors.Controls.EditorButton(
         ButtonPredefines.Glyph,
         string.Empty,
         -1,
         true,
         true,
         false,
         imageOptions2,
         new KeyShortcut(Keys.None),
         new SerializableAppearanceObject(),
         new SerializableAppearanceObject(),
         new SerializableAppearanceObject(),
         new SerializableAppearanceObject(),
         string.Format(Resources.PlantToolsResources.PlantProjectSetupControl_CopyAsNewBtn_ToolTip, Resources.PlantToolsResources.BoltCalculationSetup_SizeDefinition_Property),
         ButtonAction_Copy,
         null,
         DevExpress.Utils.ToolTipAnchor.Default);

        // The order in this range sets the button indexes used by hit testing: add is 0 and copy
        // is 1.
        _groupRowButtonEdit.Properties.Buttons.Clear();
        _groupRowButtonEdit.Properties.Buttons.AddRange(new EditorButton[] { embeddedBtn, embeddedBtn2 });
        _groupRowButtonEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

        // Compute and cache the bounds of each button of this RepositoryItem.
        // **** Widths and height of each EditorButton is computed here in code, instead automatically via:
        //      DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo.GetTextFlagsFromBounds(r, this.Text, this.PaintAppearance);
        //      DevExpress.XtraEditors.Drawing.BaseHitInfo.GetBoundsByIndex
        //      DevExpress.XtraEditors.Drawing.EditorButtonPainter.CalcObjectBounds((ObjectInfoArgs) info1);
        // CalcObjectBounds() failed because of an unpublished public constant EmbeddedNavigatorPainter.AddWidthForDefaultEditorButton.
        List<int> buttons = new List<int>();
        int nWidth = 0;
        int nHeight = 0;
        // Each button is measured at its minimum size with the control's own graphics, and its
        // width is saved in button order.
        using (Graphics graphics = _groupRowButtonEdit.CreateGraphics())
        {
          ButtonEditViewInfo editViewInfo = (ButtonEditViewInfo)_groupRowButtonEdit.GetViewInfo();
          foreach (EditorButton btn in _groupRowButtonEdit.Properties.Buttons.Cast<EditorButton>())
          {
            DevExpress.XtraEditors.Drawing.EditorButtonObjectInfoArgs info1 = new DevExpress.XtraEditors.Drawing.EditorButtonObjectInfoArgs(btn, editViewInfo.PaintAppearance) { Graphics = graphics };
            var size = editViewInfo.EditorButtonPainter.CalcObjectMinBounds(info1);
            nWidth += size.Width;
            // The height is taken from the last button measured; the widths are summed to give the
            // control's width.
            nHeight = size.Height;
            buttons.Add(size.Width);
          }
        }

        // The width list is kept in Tag, where GetGroupRowEditorButtonIdxAt reads it back.
        _groupRowButtonEdit.Tag = buttons;
        _groupRowButtonEdit.Size = new Size(nWidth, nHeight);
        // The control stays invisible; it exists only to supply buttons, properties and sizes.
        _groupRowButtonEdit.Visible = false;
      }
      return _groupRowButtonEdit;
    }

    #endregion GRIDCONTROL_LENGTH_EVENTS
  }
}
