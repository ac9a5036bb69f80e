/*
 * Wraps the pending-change manager for one drawing and builds the dialog that shows the drawing's
 * grouped properties. DrawingPropertyEditor fixes the drawing identifier into every call, so the
 * form can read pending values, change status, colors and tooltips, and write or revert values by
 * column name alone. DrawingPropertiesDialog.Show turns categorized properties into group and
 * property items, loads saved form settings from the registry, and shows the form modally. Closing
 * the form saves its settings back under the same keys.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
#endregion


namespace FenroNor.PlantDataManager.DrawingProperties
{
	/// <summary>
	/// Reads, changes and reverts the pending property changes of one drawing
	/// through the project part changes manager.
	/// </summary>
	public sealed class DrawingPropertyEditor
	{
        /// <summary>
        /// All three are set once in the constructor, which throws ArgumentNullException for any
        /// null argument, so no later call needs a null check.
        /// </summary>
        private readonly IProjectPartChangesManager _changesManager;
	    private readonly string _drawingGuid;
	    private readonly Func<ChangeStatus, Color> _statusColorProvider;

	    public DrawingPropertyEditor(IProjectPartChangesManager changesManager, string drawingGuid, Func<ChangeStatus, Color> statusColorProvider)
	    {
            _changesManager = changesManager ?? throw new ArgumentNullException("changesManager");
	        _drawingGuid = drawingGuid ?? throw new ArgumentNullException("drawingGuid");
            _statusColorProvider = statusColorProvider ?? throw new ArgumentNullException("statusColorProvider");
	    }

	    /// <summary>
	    /// Returns false with a null output when the manager holds no pending value. A pending
	    /// value that is itself null comes back as an empty string, so a caller can tell "pending
	    /// empty" apart from "nothing pending". For example, a pending integer 42 is returned as
	    /// "42" through ToString.
	    /// </summary>
	    public bool TryGetPendingValue(string columnName, out string pendingValue)
	    {
	        pendingValue = null;
            object value;

            if (!_changesManager.TryGetDrawingPropertyPendingValue(_drawingGuid, columnName, out value))
	            return false;

	        string pendingString = value != null ? value.ToString() : null;

	        if (pendingString == null)
	            pendingString = string.Empty;

	        pendingValue = pendingString;

	        return true;
	    }

	    public ChangeStatus GetChangeStatus(string columnName)
	    {
	        return _changesManager.GetDrawingPropertyChangeStatus(_drawingGuid, columnName);
	    }

        /// <summary>
        /// Delegates to the supplied function; the form skips shading when this returns
        /// Color.Empty.
        /// </summary>
        public Color GetStatusColor(ChangeStatus status)
	    {
	        return _statusColorProvider(status);
	    }

	    public string GetTooltipText(string columnName)
	    {
	        return _changesManager.GetDrawingPropertyTooltipText(_drawingGuid, columnName);
	    }

        public void SetValue(string columnName, string newValue)
        {
            _changesManager.SetDrawingPropertyData(_drawingGuid, columnName, newValue);
        }

	    public void Revert(string columnName)
	    {
            _changesManager.RevertDrawingPropertyData(_drawingGuid, columnName);
	    }
	}

    internal static class DrawingPropertiesDialog
	{
	    /// <summary>
	    /// The application name, this alias and the key path together pick where the form settings
	    /// are loaded from and saved to.
	    /// </summary>
	    const string CategorizedPropertiesFormRegAlias = "CategorizedPropertiesForm";
	    const string RegistryKeyPath = "Software\\FenroNor\\PlantTools\\";

        internal static void Show(
            CategorizedProperties entProp,
            Func<CategorizedProperty, ReadOnlyReason> readOnlyReasonProvider = null,
            DrawingPropertyEditor propertyEditor = null,
            EventHandler onPendingChangesChanged = null,
            bool readOnly = false)
		{
			CategorizedPropertiesForm dlg = new CategorizedPropertiesForm();
			dlg.Text = PlantToolsResources.PropertiesFormTitle;
			// Manual start position lets loaded settings place the form; if nothing could be
			// loaded, the form falls back to centering on its parent.
			dlg.StartPosition = FormStartPosition.Manual;
            dlg.PropertyEditor = propertyEditor;
            dlg.ReadOnly = readOnly;

		    var form = dlg;

            if (onPendingChangesChanged != null)
                form.PendingChangesChanged += onPendingChangesChanged;

            if (!RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPDM_Name, CategorizedPropertiesFormRegAlias, form, RegistryKeyPath))
                form.StartPosition = FormStartPosition.CenterParent;

            Collection<CategorizedPropertiesForm.GroupItem> groups = new Collection<CategorizedPropertiesForm.GroupItem>();

            // Groups appear in the order their category name is first met. The linear search
            // matches on Name, so properties of one category share a group even when they are not
            // adjacent, and the group keeps the display name and tag of the first pair.
            foreach (KeyValuePair<Category, CategorizedProperty> item in entProp.GetPairedProperties())
            {
                CategorizedPropertiesForm.GroupItem foundGroup = null;

                foreach (CategorizedPropertiesForm.GroupItem group in groups)
                {
                    if (group.Name == item.Key.Name)
                    {
                        foundGroup = group;
                        break;
                    }
                }

                if (foundGroup == null)
                {
                    foundGroup = new CategorizedPropertiesForm.GroupItem();

                    foundGroup.Tag = item.Key;
                    foundGroup.DisplayName = item.Key.DisplayName;
                    foundGroup.Name = item.Key.Name;

                    groups.Add(foundGroup);
                }

                // A supplied provider overrides the reason stored on the property itself.
                ReadOnlyReason readOnlyReason = readOnlyReasonProvider != null
                    ? readOnlyReasonProvider(item.Value)
                    : item.Value.ReadOnlyReason;

                CategorizedPropertiesForm.PropertyItem prop = new CategorizedPropertiesForm.PropertyItem();
                prop.Name = item.Value.DisplayName;
                prop.Value = entProp.GetPropertyValue(item.Value);
                prop.Tag = item.Value;
                prop.Description = item.Value.Description;
                // The property is read-only when any reason other than NotReadOnly applies, or
                // when the property itself is flagged read-only.
                prop.ReadOnly = readOnlyReason != ReadOnlyReason.NotReadOnly || item.Value.ReadOnly;
                prop.ColumnName = item.Value.ColumnName;
                prop.ReadOnlyReason = readOnlyReason;
                prop.IsPickList = item.Value.IsPickList;
                prop.PickListName = item.Value.PickListName;
                // The project value is captured before the pending value replaces Value, so Revert
                // can restore it when no pending change remains.
                prop.ProjectValue = prop.Value;

                string pending;
                if (propertyEditor != null && propertyEditor.TryGetPendingValue(item.Value.ColumnName, out pending))
                    prop.Value = pending;

                foundGroup.Items.Add(prop);
            }

            form.FormClosing += OnCategorizedForm_FormClosing;
            // Setting Groups builds the controls at once and reads PropertyEditor and ReadOnly, so
            // both must be assigned before this line.
            form.Groups = groups;

            form.ShowDialog();
		}

        private static void OnCategorizedForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form form = sender as Form;
            if (form != null)
                RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPDM_Name, CategorizedPropertiesFormRegAlias, form, RegistryKeyPath);
        }
    } 
}
