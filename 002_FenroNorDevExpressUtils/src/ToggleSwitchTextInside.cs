using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// Provides an iOS-like toggle button with the state-specific text displayed inside the switch.
    /// </summary>    
    [ToolboxItem(true)]
    public class ToggleSwitchTextInside : ToggleSwitch
    {
        /// <summary>
        /// Registers the editor once per type load, so the designer and runtime can resolve the
        /// editor type name before an instance is created.
        /// </summary>
        static ToggleSwitchTextInside()
        {
            RepositoryItemToggleSwitchTextInside.RegisterToggleSwitchTextInside();
        }

        public ToggleSwitchTextInside() { }

        public override string EditorTypeName => RepositoryItemToggleSwitchTextInside.ToggleSwitchTextInsideName;

        /// <summary>
        /// Gets or sets whether the 'On' thumb state should be colored with the green color.
        /// </summary>
        [DefaultValue(false)]
        public bool HighlightOnState
        {
            // Returns false when Properties is another repository type. In that case the setter
            // below silently ignores the value.
            get => (Properties as RepositoryItemToggleSwitchTextInside)?.HighlightOnState ?? false;
            set
            {
                if (Properties is RepositoryItemToggleSwitchTextInside properties)
                    properties.HighlightOnState = value;
            }
        }
    }
}
