// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Data.Filtering.Helpers
{
    public class EvaluatorContext
    {
        public EvaluatorContext(EvaluatorContextDescriptor descriptor, object source) { Descriptor = descriptor; Source = source; }
        public EvaluatorContextDescriptor Descriptor { get; }
        public object Source { get; }
        public object GetPropertyValue(EvaluatorProperty propertyPath) => Descriptor.GetPropertyValue(Source, propertyPath);
    }
}
