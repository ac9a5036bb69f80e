/*
 * Abstract WinForms control that previews a named annotation style or clears its view.
 */
using System.Windows.Forms;

namespace FenroNor.PlantCommonUI.AssignTag
{
    public abstract class AnnotationStylePreviewBase : Control
    {
        public abstract void ShowStyle(string annotationStyleName);
        public abstract void ClearView();
    }
}
