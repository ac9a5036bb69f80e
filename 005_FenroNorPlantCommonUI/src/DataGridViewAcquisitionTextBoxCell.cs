/*
 * Text box grid cell that carries an acquisition mode through IAcquisitionCell and, when edited,
 * narrows its editing control so the right-hand StateBtnWidth pixels of the cell stay uncovered.
 * PositionEditingControl places the editor and Clone keeps the mode on copies.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor;

namespace FenroNor.PlantCommonUI
{
	/// <summary>
	/// Additions to the DataGridViewTextBoxCell to include an additional column with an
	/// edit control
	/// </summary>
	public class DataGridViewAcquisitionTextBoxCell : DataGridViewTextBoxCell, IAcquisitionCell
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
			Rectangle rtAdjustment = this.PositionEditingPanel(rtPostionPanel,
																rtPostionPanel,
																cellStyle,
																singleVerticalBorderAdded,
																singleHorizontalBorderAdded,
																isFirstDisplayedColumn,
																isFirstDisplayedRow);
			// Unlike the checkbox and combo cells, the control is moved 4 pixels down and is not
			// widened by one pixel: a 100-pixel cell gives a 78-pixel-wide text box.
			DataGridView.EditingControl.Location = new Point(rtAdjustment.X, rtAdjustment.Y+4);
			DataGridView.EditingControl.Size = new Size(cellBounds.Width - StateBtnWidth, rtAdjustment.Height);
		}

		public override object Clone()
		{
			// The mode is copied by hand because base.Clone knows nothing of this class's field.
			object node = base.Clone();
			DataGridViewAcquisitionTextBoxCell nodeCell = node as DataGridViewAcquisitionTextBoxCell;
			if (nodeCell != null)
				nodeCell.AcquisitionMode = this.m_acqMode;

			return node;
		}
	}
}
