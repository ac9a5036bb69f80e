// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Data.Filtering
{
    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message) : base(message) { }
        public CriteriaParserException(string message, int line, int column) : base(message) { Line = line; Column = column; }
        public int Line { get; }
        public int Column { get; }
    }
}
