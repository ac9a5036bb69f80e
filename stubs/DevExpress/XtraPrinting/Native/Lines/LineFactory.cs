// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Native.Lines
{
    public class LineFactory
    {
        /// <summary>An editor for a property of the options: a check box, a combo box of the enum values, or a text box.</summary>
        public virtual BaseLine CreateLine(System.ComponentModel.PropertyDescriptor property, object options)
        {
            Control editor;
            object value = property.GetValue(options);
            if (property.PropertyType == typeof(bool)) { var cb = new CheckBox { Checked = (bool)value, AutoSize = true }; cb.CheckedChanged += (s, e) => property.SetValue(options, cb.Checked); editor = cb; }
            else if (property.PropertyType.IsEnum) { var cb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }; cb.Items.AddRange(Enum.GetValues(property.PropertyType).Cast<object>().ToArray()); cb.SelectedItem = value; cb.SelectedIndexChanged += (s, e) => property.SetValue(options, cb.SelectedItem); editor = cb; }
            else { var tb = new TextBox { Text = Convert.ToString(value) }; tb.TextChanged += (s, e) => { try { property.SetValue(options, property.Converter.ConvertFromString(tb.Text)); tb.BackColor = SystemColors.Window; } catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex is ArgumentException) { tb.BackColor = Color.MistyRose; } }; editor = tb; }
            return new BaseLine(property.DisplayName, editor);
        }
    }
}
