/*
 * Defines the repository item for the text-inside toggle switch and registers it with the default
 * editor registry. Registration links the editor name to the control class, this item class, the
 * standard toggle switch view info and the custom painter. The static constructor runs the
 * registration, and Assign copies the extra HighlightOnState flag between items.
 */
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;

namespace FenroNor.DevExpressUtils
{
    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemToggleSwitchTextInside : RepositoryItemToggleSwitch
    {
        /// <summary>
        /// EditorTypeName and the registration entry share this key, so the editor resolves to the
        /// registered classes.
        /// </summary>
        public const string ToggleSwitchTextInsideName = "ToggleSwitchTextInside";

        static RepositoryItemToggleSwitchTextInside()
        {
            RegisterToggleSwitchTextInside();
        }

        public RepositoryItemToggleSwitchTextInside() { }

        public override string EditorTypeName
        {
            get { return ToggleSwitchTextInsideName; }
        }

        /// <summary>
        /// Always reports Center; the painter centers the caption text as well.
        /// </summary>
        public override HorzAlignment GlyphAlignment
        {
            get { return HorzAlignment.Center; }
        }

        [DefaultValue(false)]
        public bool HighlightOnState { get; set; }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            // HighlightOnState is copied only when the source is this same item type; other items
            // leave it unchanged.
            if (item is RepositoryItemToggleSwitchTextInside)
                HighlightOnState = ((RepositoryItemToggleSwitchTextInside)item).HighlightOnState;
        }

        public static void RegisterToggleSwitchTextInside()
        {
            // Each call creates one painter instance for the registration entry.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(ToggleSwitchTextInsideName,
                typeof(ToggleSwitchTextInside), typeof(RepositoryItemToggleSwitchTextInside), 
                typeof(ToggleSwitchViewInfo), new ToggleSwitchTextInsidePainter(), true));
        }
    }
}
