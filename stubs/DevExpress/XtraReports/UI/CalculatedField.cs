// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UI
{
    public class CalculatedField : Component
    {
        public CalculatedField() { }
        public CalculatedField(object dataSource, string dataMember) { DataSource = dataSource; DataMember = dataMember; }
        public string Name { get; set; }
        public string Expression { get; set; }
        public string DisplayName { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public FieldType FieldType { get; set; }
    }
}
