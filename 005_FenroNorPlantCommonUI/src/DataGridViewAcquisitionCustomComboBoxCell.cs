/*
 * Combo box cell with the picklist behaviour of DataGridViewCustomComboBoxCell, plus an
 * acquisition mode exposed through IAcquisitionCell. While editing, its editor is laid over the
 * cell minus its right-hand StateBtnWidth pixels, and clones keep both the mode and the inherited
 * list settings.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor;

namespace FenroNor.PlantCommonUI
{
	/// <summary>
	/// Addition to the DataGridViewCustomComboBoxCell to include an additional column with an
	/// edit control
	/// </summary>
	public class DataGridViewAcquisitionCustomComboBoxCell : DataGridViewCustomComboBoxCell, IAcquisitionCell
	{
		private const Int32 StateBtnWidth = 22;
		AcquisitionMode m_acqMode;

		public AcquisitionMode AcquisitionMode
		{
			get { return m_acqMode; }
			set { m_acqMode = value; }
		}

		public override void PositionEditingControl(Boolean setLocation,
						  Boolean setSize,
						  Rectangle cellBounds,
						  Rectangle cellClip,
						  DataGridViewCellStyle cellStyle,
						  Boolean singleVerticalBorderAdded,
						  Boolean singleHorizontalBorderAdded,
						  Boolean isFirstDisplayedColumn,
						  Boolean isFirstDisplayedRow)
		{
			Rectangle rtPostionPanel = cellBounds;
			rtPostionPanel.Width = cellBounds.Width - StateBtnWidth;
			// The geometry matches the checkbox cell: a 100-pixel-wide cell gives a 78-pixel panel
			// and a 79-pixel control at the panel's adjusted origin.
			Rectangle rtAdjustment = this.PositionEditingPanel(rtPostionPanel,
																rtPostionPanel,
																cellStyle,
																singleVerticalBorderAdded,
																singleHorizontalBorderAdded,
																isFirstDisplayedColumn,
																isFirstDisplayedRow);
			DataGridView.EditingControl.Location = new Point(rtAdjustment.X, rtAdjustment.Y);
			DataGridView.EditingControl.Size = new Size(cellBounds.Width - StateBtnWidth + 1, rtAdjustment.Height);
		}

		public override object Clone()
		{
			// base.Clone here is DataGridViewCustomComboBoxCell.Clone, which already copies
			// SelectionListAutoComplete and RestrictToSelectionList, so only the mode is added.
			object node = base.Clone();
			DataGridViewAcquisitionCustomComboBoxCell nodeCell = node as DataGridViewAcquisitionCustomComboBoxCell;
			if (nodeCell != null)
				nodeCell.AcquisitionMode = this.m_acqMode;

			return node;
		}
	}
}
