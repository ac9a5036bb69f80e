/*
 * Shows the flags of a PidClassesSyncInfo object as check boxes and writes the user's changes back
 * into that same object. The flags are grouped by category: classes, properties, symbols and
 * lines, annotations, and tags. SetSyncInfo stores the object and copies each flag into its box,
 * or clears and disables every box when given null. Each CheckedChanged handler copies one box's
 * state into the matching flag, and does nothing while no object is set. Localize fills every
 * label and box caption from the resources, and it runs again whenever the static language-changed
 * event fires.
 */
using System;
using System.Windows.Forms;

using log4net;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon
{
    public partial class PidClassesSyncInfoEditor : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// The object being edited, shared by SetSyncInfo and every handler; null means there is
        /// nothing to edit. Handlers write straight into this object, so whoever passed it in sees
        /// the changes without a separate save step.
        /// </summary>
        private PidClassesSyncInfo _syncInfo;

        #region ILog Property

        /// <summary>
        /// Calls LogHelper.Log() on each access instead of caching the result in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        #endregion

        #region Constructors


        /// <summary>
        /// Unsubscribing before subscribing keeps the handler attached at most once to the static
        /// PlantToolsLanguageChanged event. The static event holds a reference to this control
        /// until it is disposed, which removes the subscription.
        /// </summary>
        public PidClassesSyncInfoEditor()
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            this.Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // Must run before Localize, because Localize sets Text on the child controls that
            // InitializeComponent creates; reversing the order would dereference unassigned
            // control fields.
            InitializeComponent();

            Localize();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Binds the control to a new object, or to none when syncInfo is null. The field is
        /// assigned before any box is touched, so a handler that fires as Checked changes sees the
        /// new object. With null, such a handler returns early and the previously bound object is
        /// not overwritten with false values.
        /// </summary>
        public void SetSyncInfo(PidClassesSyncInfo syncInfo)
        {
            _syncInfo = syncInfo;
            if (_syncInfo==null)
            {
                // The chained assignment evaluates right to left: Enabled is set to false, then
                // that same false value goes to Checked. Each box therefore ends up both unchecked
                // and unusable, and the user cannot set flags that would have nowhere to go.
                _addNewClassesCheckBox.Checked = _addNewClassesCheckBox.Enabled = false;
                _removeClassesChkBox.Checked = _removeClassesChkBox.Enabled = false;
                _overwriteClassAttributesChkBox.Checked = _overwriteClassAttributesChkBox.Enabled = false;
                _addMissingPropertiesChkBox.Checked = _addMissingPropertiesChkBox.Enabled = false;
                _removePropNotInSourceChkBox.Checked = _removePropNotInSourceChkBox.Enabled = false;
                _overwritePropChkBox.Checked = _overwritePropChkBox.Enabled = false;
                _addMissingSymbolsAndLinesChkBox.Checked = _addMissingSymbolsAndLinesChkBox.Enabled = false;
                _removeSymbolsNotInSourceChkBox.Checked = _removeSymbolsNotInSourceChkBox.Enabled = false;
                _overwriteSymbolLinesAttributesChkBox.Checked = _overwriteSymbolLinesAttributesChkBox.Enabled = false;
                _overwriteSymbolsBlocksChkBox.Checked = _overwriteSymbolsBlocksChkBox.Enabled = false;
                _addMissingAnnotationsChkBox.Checked = _addMissingAnnotationsChkBox.Enabled = false;
                _removeAnnNotInSourceChkBox.Checked = _removeAnnNotInSourceChkBox.Enabled = false;
                _overwriteExistingAnnotationsAttribChkBox.Checked = _overwriteExistingAnnotationsAttribChkBox.Enabled = false;
                _overwriteAnnotationsBlocksChkBox.Checked = _overwriteAnnotationsBlocksChkBox.Enabled = false;
                _addMissingTagsChkBox.Checked = _addMissingTagsChkBox.Enabled = false;
                _overwriteTagsChkBox.Checked = _overwriteTagsChkBox.Enabled = false;
                _removeTagsNotInSourceChkBox.Checked = _removeTagsNotInSourceChkBox.Enabled = false;
                // Returning here skips the loading code below, which would otherwise dereference
                // the category members of a null object.
                return;
            }
            // Each box is re-enabled before it is loaded, which undoes a previous call made with
            // null. The Checked assignment can trigger the matching handler, which only writes the
            // same value back into _syncInfo.
            _addNewClassesCheckBox.Enabled = true;
            _addNewClassesCheckBox.Checked = _syncInfo.Classes.AddMissingItems;
            _removeClassesChkBox.Enabled = true;
            _removeClassesChkBox.Checked = _syncInfo.Classes.RemoveItemsNotInSource;
            _overwriteClassAttributesChkBox.Enabled = true;
            _overwriteClassAttributesChkBox.Checked = _syncInfo.Classes.OverwriteExistingItems;

            _addMissingPropertiesChkBox.Enabled = true;
            _addMissingPropertiesChkBox.Checked = _syncInfo.Properties.AddMissingItems;
            _removePropNotInSourceChkBox.Enabled = true;
            _removePropNotInSourceChkBox.Checked = _syncInfo.Properties.RemoveItemsNotInSource;
            _overwritePropChkBox.Enabled = true;
            _overwritePropChkBox.Checked = _syncInfo.Properties.OverwriteExistingItems;

            // Symbols and lines, and annotations, each have a fourth option, OverwriteBlocks.
            // Classes, properties and tags expose only the three add, remove and overwrite flags.
            _addMissingSymbolsAndLinesChkBox.Enabled = true;
            _addMissingSymbolsAndLinesChkBox.Checked = _syncInfo.SymbolsAndLines.AddMissingItems;
            _removeSymbolsNotInSourceChkBox.Enabled = true;
            _removeSymbolsNotInSourceChkBox.Checked = _syncInfo.SymbolsAndLines.RemoveItemsNotInSource;
            _overwriteSymbolLinesAttributesChkBox.Enabled = true;
            _overwriteSymbolLinesAttributesChkBox.Checked = _syncInfo.SymbolsAndLines.OverwriteExistingItems;
            _overwriteSymbolsBlocksChkBox.Enabled = true;
            _overwriteSymbolsBlocksChkBox.Checked = _syncInfo.SymbolsAndLines.OverwriteBlocks;

            _addMissingAnnotationsChkBox.Enabled = true;
            _addMissingAnnotationsChkBox.Checked = _syncInfo.Annotations.AddMissingItems;
            _removeAnnNotInSourceChkBox.Enabled = true;
            _removeAnnNotInSourceChkBox.Checked = _syncInfo.Annotations.RemoveItemsNotInSource;
            _overwriteExistingAnnotationsAttribChkBox.Enabled = true;
            _overwriteExistingAnnotationsAttribChkBox.Checked = _syncInfo.Annotations.OverwriteExistingItems;
            _overwriteAnnotationsBlocksChkBox.Enabled = true;
            _overwriteAnnotationsBlocksChkBox.Checked = _syncInfo.Annotations.OverwriteBlocks;

            _addMissingTagsChkBox.Enabled = true;
            _addMissingTagsChkBox.Checked = _syncInfo.Tags.AddMissingItems;
            _removeTagsNotInSourceChkBox.Enabled = true;
            _removeTagsNotInSourceChkBox.Checked = _syncInfo.Tags.RemoveItemsNotInSource;
            _overwriteTagsChkBox.Enabled = true;
            _overwriteTagsChkBox.Checked = _syncInfo.Tags.OverwriteExistingItems;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Public so callers can refresh the captions directly; it is also called from the
        /// constructor and from the language-changed handler. It only reads resource strings, so it
        /// can run any number of times without side effects on the bound object.
        /// </summary>
        public void Localize()
        {
            _mainGroupBox.Text = PlantToolsResources.SyncOptions_MainGroupBox_Text;
            _classesLbl.Text = PlantToolsResources.ClassesText;
            _addNewClassesCheckBox.Text = PlantToolsResources.AddMissingClassesText;
            _removeClassesChkBox.Text = PlantToolsResources.RemoveClassesNotInTheSourceText;
            _overwriteClassAttributesChkBox.Text = PlantToolsResources.OverwriteClassAttributesText;

            _propLbl.Text = PlantToolsResources.PropertiesText;
            _addMissingPropertiesChkBox.Text = PlantToolsResources.AddMissingPropertiesText;
            _removePropNotInSourceChkBox.Text = PlantToolsResources.RemovePropertiesNotInSourceText;
            _overwritePropChkBox.Text = PlantToolsResources.OverwriteExistingPropertiesText;

            _symbolLinesLbl.Text = PlantToolsResources.SymbolsAndLinesText;
            _addMissingSymbolsAndLinesChkBox.Text = PlantToolsResources.AddMissingSymbolLinesText;
            _removeSymbolsNotInSourceChkBox.Text = PlantToolsResources.RemoveSymbolsLinesNotInSourceText;
            _overwriteSymbolLinesAttributesChkBox.Text = PlantToolsResources.OverwriteExistingSymbolLinesText;
            // This box and the annotations blocks box use the same OverwriteBlocksText caption, so
            // the user tells them apart only by the group label above each one.
            _overwriteSymbolsBlocksChkBox.Text = PlantToolsResources.OverwriteBlocksText;

            _annotattionsLbl.Text = PlantToolsResources.AnnotationsText;
            _addMissingAnnotationsChkBox.Text = PlantToolsResources.AddMissingAnnotationsText;
            _removeAnnNotInSourceChkBox.Text = PlantToolsResources.RemoveAnnotationsNotInSourceText;
            _overwriteExistingAnnotationsAttribChkBox.Text = PlantToolsResources.OverwriteExistingAnnotationsText;
            _overwriteAnnotationsBlocksChkBox.Text = PlantToolsResources.OverwriteBlocksText;

            _tagsLbl.Text = PlantToolsResources.TagsText;
            _addMissingTagsChkBox.Text = PlantToolsResources.AddMissingTagsText;
            _removeTagsNotInSourceChkBox.Text = PlantToolsResources.RemoveTagsNotInSourceText;
            _overwriteTagsChkBox.Text = PlantToolsResources.OverwriteExistingTagsText;
        }
        /// <summary>
        /// Raised through the static PlantToolsLanguageChanged event, which the constructor
        /// subscribes once and disposal unsubscribes. It simply reapplies every caption in the new
        /// language.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Every handler below follows the same pattern: skip when no object is bound, otherwise
        /// copy one box's Checked value into the matching flag of one category. For example,
        /// ticking the remove-tags box sets Tags.RemoveItemsNotInSource to true.
        /// </summary>
        private void OnAddNewClassesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Needed because SetSyncInfo(null) sets Checked to false on each box while _syncInfo
            // is null, and the edit target may not exist yet; without this guard the next line
            // would throw.
            if (_syncInfo == null) return;
            _syncInfo.Classes.AddMissingItems = _addNewClassesCheckBox.Checked;
        }

        private void OnRemoveClassesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Classes.RemoveItemsNotInSource = _removeClassesChkBox.Checked;
        }

        private void OnOverwriteClassAttributesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Classes.OverwriteExistingItems = _overwriteClassAttributesChkBox.Checked;
        }

        private void OnAddMissingPropertiesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Properties.AddMissingItems = _addMissingPropertiesChkBox.Checked;
        }

        private void OnRemovePropNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Properties.RemoveItemsNotInSource = _removePropNotInSourceChkBox.Checked;
        }

        private void OnOverwritePropChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Properties.OverwriteExistingItems = _overwritePropChkBox.Checked;
        }

        private void OnAddMissingSymbolsAndLinesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.SymbolsAndLines.AddMissingItems = _addMissingSymbolsAndLinesChkBox.Checked;
        }

        private void OnOverwriteSymbolLinesAttributesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.SymbolsAndLines.OverwriteExistingItems = _overwriteSymbolLinesAttributesChkBox.Checked;
        }

        private void OnRemoveSymbolsNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.SymbolsAndLines.RemoveItemsNotInSource = _removeSymbolsNotInSourceChkBox.Checked;
        }

        /// <summary>
        /// Writes to SymbolsAndLines.OverwriteBlocks, which is separate from the
        /// Annotations.OverwriteBlocks flag written further down, even though both boxes show the
        /// same caption.
        /// </summary>
        private void OnOverwriteSymbolsBlocksChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.SymbolsAndLines.OverwriteBlocks = _overwriteSymbolsBlocksChkBox.Checked;
        }

        private void OnAddMissingAnnotationsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Annotations.AddMissingItems = _addMissingAnnotationsChkBox.Checked;
        }

        private void OnOverwriteExistingAnnotationsAttribChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Annotations.OverwriteExistingItems = _overwriteExistingAnnotationsAttribChkBox.Checked;
        }

        private void OnOverwriteAnnotationsBlocksChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Annotations.OverwriteBlocks = _overwriteAnnotationsBlocksChkBox.Checked;
        }

        private void OnRemoveAnnNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Annotations.RemoveItemsNotInSource = _removeAnnNotInSourceChkBox.Checked;
        }

        private void OnAddMissingTagsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Tags.AddMissingItems = _addMissingTagsChkBox.Checked;
        }

        private void OnOverwriteTagsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Tags.OverwriteExistingItems = _overwriteTagsChkBox.Checked;
        }

        /// <summary>
        /// The tags group has no blocks option, so its three handlers cover all of the Tags flags
        /// that SetSyncInfo loads.
        /// </summary>
        private void OnRemoveTagsNotInSourceChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo == null) return;
            _syncInfo.Tags.RemoveItemsNotInSource = _removeTagsNotInSourceChkBox.Checked;
        }

        #endregion
    }
}
