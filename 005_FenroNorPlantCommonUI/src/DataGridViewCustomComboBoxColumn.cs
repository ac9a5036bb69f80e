using System.Windows.Forms;
using FenroNor.ElriTor;

namespace FenroNor.PlantCommonUI
{
	/// <summary>
	/// Bespoke DataGridViewComboBoxColumn which holds the picklist shared by its
	/// DataGridViewCustomComboBoxCell cells
	/// </summary>
	public class DataGridViewCustomComboBoxColumn : DataGridViewComboBoxColumn
	{
		/// <summary>
		/// Shared by reference across all cells of the column and by clones.
		/// </summary>
		public PicklistItemCollection Picklist { get; set; }

		public override object Clone()
		{
			object node = base.Clone();
			DataGridViewCustomComboBoxColumn nodeCol = node as DataGridViewCustomComboBoxColumn;
			if (nodeCol != null)
			{
				// The clone gets the same picklist instance, not a copy.
				nodeCol.Picklist = this.Picklist;
			}
			return node;
		}
	}
}
