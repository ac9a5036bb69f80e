// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraReports.Parameters
{
    /// <summary>A report parameter: a named value the expressions read as ?Name.</summary>
    public class Parameter : Component, DevExpress.XtraEditors.Filtering.IFilterParameter
    {
        private ParameterType _type;
        public string Name { get; set; }
        public string Description { get; set; }
        public object Value { get; set; }
        public bool Visible { get; set; } = true;
        public bool MultiValue { get; set; }
        public object Tag { get; set; }
        public ParameterType ParameterType { get => _type; set => _type = value; }
        public Type Type
        {
            get { switch (_type) { case ParameterType.DateTime: return typeof(DateTime); case ParameterType.Int32: return typeof(int); case ParameterType.Int64: return typeof(long); case ParameterType.Float: return typeof(float); case ParameterType.Double: return typeof(double); case ParameterType.Decimal: return typeof(decimal); case ParameterType.Boolean: return typeof(bool); case ParameterType.Guid: return typeof(Guid); default: return typeof(string); } }
            // Setting a type outside the eight mapped ones, such as an enum, stores String here,
            // so Type then reads back typeof(string); DevExpress keeps such types.
            set { _type = value == typeof(DateTime) ? ParameterType.DateTime : value == typeof(int) ? ParameterType.Int32 : value == typeof(long) ? ParameterType.Int64 : value == typeof(float) ? ParameterType.Float : value == typeof(double) ? ParameterType.Double : value == typeof(decimal) ? ParameterType.Decimal : value == typeof(bool) ? ParameterType.Boolean : value == typeof(Guid) ? ParameterType.Guid : ParameterType.String; }
        }
    }
}
