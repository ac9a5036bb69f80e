/*
 * Opens the modal tag editing form for one plant object, after checking that the object has a tag
 * format. The object's current Tag property is read through the data accessor and given to the
 * form as its starting text. Any failure is shown to the user, logged and turned into
 * DialogResult.Cancel, so callers only need to check the result.
 */
using FenroNor.ElriTor;
using FenroNor.PlantCommonUI.AssignTag;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

using log4net;

using System;
using System.Windows.Forms;


namespace FenroNor.PlantCommonUI
{
    // Contains common methods used in the UI for Tags
    internal static class TagUIUtils
    {
        #region Properties
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        #endregion

        #region Helper methods


        /// <summary>
        /// Returns the form's dialog result, or Cancel when no tag format exists or the form fails.
        /// </summary>
        internal static DialogResult LaunchTagDialog(IProjectPart_ prjPart, ITagManager tagMng, IAcquisitionManager acqMng, IObjectDataAccessor objectDataAccessor, PlantObjectId objectId)
        {
            FenroNor.ElriTor.Tag.TagFormat tagFormat = prjPart.Database.GetObjectTagFormat(objectId);
            // Without a format there is nothing to edit, so the user sees an info message naming
            // the class and no form is created. This path is still logged as an error.
            if (tagFormat == null)
            {
                var className = prjPart.Database.GetObjectClassName(objectId);
                var msg = string.Format(PlantToolsResources.Msg_NoTagFormatAvailable, className);

                _ = GenericDialog.ShowInfo(66, PlantToolsResources.TagAssign_DialogTitle, msg);
                Log.Error(msg);

                return DialogResult.Cancel;
            }

            try
            {
                // The finally block restores the default cursor after the dialog closes or after
                // an exception is handled.
                Cursor.Current = Cursors.WaitCursor;

                object tagValue = objectDataAccessor.GetObjectProperty(objectId, "Tag");
                // A null Tag becomes an empty string, so the form never receives a null existing
                // tag.
                var existingTag = tagValue != null ? tagValue.ToString() : string.Empty;
                TagEditingForm frmOt = new TagEditingForm(prjPart, tagMng, acqMng, objectId, objectDataAccessor, tagFormat, existingTag);
                return frmOt.ShowDialog();
            }
            catch (AcPlantException ex)
            {
                // AcPlantException is shown with its message only, while other exceptions also
                // pass the exception object to the error dialog.
                _ = GenericDialog.ShowError(67, PlantToolsResources.TagAssign_DialogTitle, ex.Message);
                Log.Error(ex.Message, ex);

                return DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                _ = GenericDialog.ShowError(68, PlantToolsResources.TagAssign_DialogTitle, ex.Message, ex);
                Log.Error(ex.Message, ex);

                return DialogResult.Cancel;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion
    }
}
