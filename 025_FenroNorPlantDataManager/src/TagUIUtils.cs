/*
 * Opens the modal tag-assignment dialog for one plant object and tracks whether it is showing.
 * Objects without a tag format get an information message instead, and the call returns Cancel.
 * While the dialog runs, the object is recorded as the tag manager's currently tag-edited object.
 * The finally block clears that object, restores the cursor, raises TagDialogClosed and resets the
 * open flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantCommonUI.AssignTag;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantDataManager
{
    internal static class TagUIUtils
    {
        /// <summary>
        /// True only from just before ShowDialog until the end of LaunchTagDialog's finally block.
        /// </summary>
        private static bool _isTagDialogOpened;

        internal static event EventHandler TagDialogClosed;

        internal static bool IsTagDialogOpened
        {
            get
            {
                return _isTagDialogOpened;
            }
        }

        internal static DialogResult LaunchTagDialog(ProjectPartManager activePart, PlantObjectId objectId)
        {
            DialogResult dialogResult = DialogResult.Cancel;
            if (activePart.Database.GetObjectTagFormat(objectId) == null)
            {
                string ctype = activePart.Database.GetObjectClassName(objectId);

                string instruction = PlantToolsResources.Msg_NoTagFormatAvailable_MainInstuction;

                string content0 = string.Format(PlantToolsResources.Msg_NoTagFormatAvailable_Content0, ctype);
                // Content lines are joined with "|" for the dialog; here there is a single line.
                string s = string.Join("|", new List<string>
                {
                    content0
                });
                GenericDialog.ShowInfo(228, Manager.Instance.MainForm, instruction, s);
                return DialogResult.Cancel;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                activePart.TagManager.CurrentlyTagEditedObject = objectId;
                using (PTAssignTagForm form = new PTAssignTagForm(new PDMAssignTagDataProvider(activePart, objectId), "PDM"))
                {
                    _isTagDialogOpened = true;
                    dialogResult = form.ShowDialog(Manager.Instance.MainForm);
                }

                return dialogResult;
            }
            finally
            {
                activePart.TagManager.CurrentlyTagEditedObject = PlantObjectId.Null;
                Cursor.Current = Cursors.Default;
                // The event fires only if the form was built, because the flag is set inside the
                // using block. A failure while constructing the form raises nothing. Subscribers
                // receive a null sender.
                if (_isTagDialogOpened && TagDialogClosed != null)
                {
                    TagDialogClosed(null, EventArgs.Empty);
                }

                _isTagDialogOpened = false;
            }
        }
    }
}
