using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenroNor.ElriTor;

namespace FenroNor.PlantCommonUI
{
	/// <summary>
	/// DataGridViewCustomComboBoxEditingControl class adds the ability to use AutoComplete and use
	/// a drop down limited to the list items during editing of a DataGridViewCustomComboBoxCell
	/// </summary>
	public class DataGridViewCustomComboBoxEditingControl : DataGridViewComboBoxEditingControl
	{
		/// <summary>
		/// Set edit control to use control parameters, this method is called prior to edit having
		/// focus of the control
		/// </summary>
		/// <param name="selectAll">Whether to select all text on editing</param>
		public override void PrepareEditingControlForEdit(bool selectAll)
		{
			DataGridViewCustomComboBoxCell currCell = this.EditingControlDataGridView.CurrentCell as DataGridViewCustomComboBoxCell;

			if (currCell != null)
			{
				// Items are filled only once per editing control; a reused control keeps its list.
				if (this.Items.Count == 0)
				{
					DataGridViewCustomComboBoxColumn col  = currCell.OwningColumn as DataGridViewCustomComboBoxColumn;
					if (col != null)
					{
						// Leading empty entry lets the user choose a blank value.
						this.Items.Add(string.Empty);
						if (col.Picklist != null)
						{
							foreach (PicklistItem item in col.Picklist)
							{
								this.Items.Add(item);
							}
						}
					}

					if ((this.Items.Count > 0) && (currCell.Value!=null) && (!string.IsNullOrEmpty(currCell.Value.ToString())))
					{
						// Index counts the empty entry too, so it lines up with Items.
						Int32 nIndx = -1;
						foreach (Object item in this.Items)
						{
							nIndx++;
							PicklistItem lstItem = item as PicklistItem;
							if((lstItem !=null) && (lstItem.Value.CompareTo(currCell.Value)==0))
							{
								this.SelectedIndex = nIndx;
								break;
							}
						}
					}
				}
				// Append mode completes typed text from the items.
				if (currCell.SelectionListAutoComplete)
				{
					this.AutoCompleteMode = AutoCompleteMode.Append;
				}
				else
				{
					this.AutoCompleteMode = AutoCompleteMode.None;
				}

				if (currCell.RestrictToSelectionList)
				{
					// DropDownList stops typing of text that is not in the list.
					this.DropDownStyle = ComboBoxStyle.DropDownList;
				}
				else
				{
					this.DropDownStyle = ComboBoxStyle.DropDown;
				}
			}
			base.PrepareEditingControlForEdit(selectAll);
		}

		/// <summary>
		/// Event required to ensure selected text is added to drop down items (if applicable)
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			String strText = this.Text;

			Boolean blFound = false;
			Int32 nSelIndx = -1;
			foreach(Object item in this.Items)
			{
				nSelIndx++;
				PicklistItem lstItem = item as PicklistItem;
				if (lstItem != null)
				{
					// A picklist item matches on either its display text or its value.
					if ((lstItem.ToString().CompareTo(strText) != 0) && (lstItem.Value.CompareTo(strText) != 0))
						continue;
					blFound=true;
					break;
				}
				if ((object.Equals(item, strText)) || ((item != null) && (item.ToString().CompareTo(strText) == 0)))
				{
					blFound = true;
					break;
				}
			}
			// Unknown text is added both to the column's items and to this control so it can be
			// selected and later displayed; not to a DataGridViewCustomComboBoxColumn's items: its
			// cells take their list from its Picklist, which column items reaching every cell hide.
			if (!blFound)
			{
				if (this.EditingControlDataGridView.CurrentCell != null)
				{
					DataGridViewComboBoxColumn col  = this.EditingControlDataGridView.CurrentCell.OwningColumn as DataGridViewComboBoxColumn;
					if(col!=null && !(col is DataGridViewCustomComboBoxColumn))
						col.Items.Add(strText);
				}
				nSelIndx = this.Items.Add(strText);
			}

			// Resetting to -1 first forces a selection change even when the index is unchanged.
			this.SelectedIndex=-1;
			this.SelectedIndex=nSelIndx;
 
			base.OnValidating(e);
		}
	}
}
