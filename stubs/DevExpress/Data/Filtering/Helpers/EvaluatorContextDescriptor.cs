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
    /// <summary>Tells the evaluator how to read a property of a source object.</summary>
    public abstract class EvaluatorContextDescriptor
    {
        public abstract object GetPropertyValue(object source, EvaluatorProperty propertyPath);
        public abstract EvaluatorContext GetNestedContext(object source, string propertyPath);
        public abstract IEnumerable GetCollectionContexts(object source, string collectionName);
        public virtual bool IsTopLevelCollectionSource => false;
    }
}
