/*
 * Combo box cell that stores picklist values but lets the user see and type their display text.
 * ParseFormattedValue turns typed text into a value, and GetFormattedValue turns a value back into
 * text while the cell is being edited. Both search the cell's own Items first and use the owning
 * DataGridViewCustomComboBoxColumn's Picklist only when Items is empty. The two flags are read by
 * DataGridViewCustomComboBoxEditingControl when editing starts.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using FenroNor.ElriTor;

namespace FenroNor.PlantCommonUI
{
	/// <summary>
	/// Bespoke DataGridViewCustomComboBoxCell class which provides addtiional controls
	/// such as use of AutoComplete and drop down limited to the list items
	/// </summary>
	public class DataGridViewCustomComboBoxCell : DataGridViewComboBoxCell
	{
		private Boolean m_selectionListAutoComplete;
		private Boolean m_restrictToSelectionList;

		public DataGridViewCustomComboBoxCell()
		{
			// With display style Nothing the cell is drawn without a drop-down button until it is
			// edited.
			DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
		}

		/// <summary>
		/// Use an AutoComplete method to find items within the drop down dynamically
		/// </summary>
		public Boolean SelectionListAutoComplete
		{
			get { return m_selectionListAutoComplete; }
			set { m_selectionListAutoComplete = value; }
		}

		/// <summary>
		/// Prevent user from adding items which are not within the selection list.
		/// Note: Selection list can be added programmatically.
		/// </summary>
		public Boolean RestrictToSelectionList
		{
			get{ return m_restrictToSelectionList; }
			set { m_restrictToSelectionList = value; }
		}

		public override Type EditType
		{
			get
			{
				return typeof(DataGridViewCustomComboBoxEditingControl);
			}
		}

		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
		{
			// Null or empty text is returned as it is. A text that matches no item is also
			// returned unchanged, so free-typed entries are stored as plain text.
			if (formattedValue != null && !String.IsNullOrEmpty(formattedValue.ToString()))
			{
				// When Items holds entries but none matches, the column's Picklist is not
				// searched.
				if (Items.Count > 0)
				{
					foreach (Object item in this.Items)
					{
						PicklistItem lstItem = item as PicklistItem;
						if ((lstItem != null) && (lstItem.ToString().CompareTo(formattedValue.ToString()) == 0))
						{
							return lstItem.Value;
						}
					}
				}
				else
				{
					DataGridViewCustomComboBoxColumn col = this.OwningColumn as DataGridViewCustomComboBoxColumn;
					if ((col != null) && (col.Picklist!=null))
					{
						foreach (var item in col.Picklist)
						{
							// A match is by display text and yields the item's Value; for example,
							// an item shown as "Pump A" with Value "P1" turns "Pump A" into "P1".
							if (item.ToString().CompareTo(formattedValue.ToString()) == 0)
							{
								return item.Value;
							}
						}
					}
				}
			}
			return formattedValue;
		}

		public override object Clone()
		{
			object node = base.Clone();
			DataGridViewCustomComboBoxCell nodeCell = node as DataGridViewCustomComboBoxCell;
			if (nodeCell != null)
			{
				// Both flags are copied so that rows cloned from the template cell keep the
				// column's editing behaviour.
				nodeCell.SelectionListAutoComplete = m_selectionListAutoComplete;
				nodeCell.RestrictToSelectionList = m_restrictToSelectionList;
			}
			return node;
		}

		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			if (value == null || value == DBNull.Value || String.IsNullOrEmpty(value.ToString()))
			{
				return value;
			}

			// The value is turned into display text only for the current cell in edit mode; in
			// every other case the stored value itself is shown.
			if(DataGridView.IsCurrentCellInEditMode && DataGridView.CurrentCell == this)
			{ 
				if (Items.Count > 0)
				{
					foreach (Object item in this.Items)
					{
						PicklistItem lstItem = item as PicklistItem;
						// The lookup is the reverse of ParseFormattedValue: a value matching an
						// item's Value returns that item's text.
						if ((lstItem != null) && (lstItem.Value.CompareTo(value) == 0))
						{
							return lstItem.ToString();
						}
					}
				}
				else
				{
					DataGridViewCustomComboBoxColumn col = this.OwningColumn as DataGridViewCustomComboBoxColumn;
					if ((col != null) && (col.Picklist != null))
					{
						foreach (var item in col.Picklist)
						{
							if (item.Value.CompareTo(value) == 0)
							{
								return item.ToString();
							}
						}
					}
				}
			}
			return value;
		}
	}
}
