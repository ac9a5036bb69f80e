/*
 * Moves a symbol's dark and light image files into the project's symbols palette images folder and
 * points the symbol at the copies. When the copy-always setting is on, each constructor runs the
 * class or custom-object update for the dark path and then for the light path. Both updates share
 * UpdateSymbolsPathWorker, which copies any file lying outside that folder and returns the new
 * path. The first copy in an instance shows an info dialog unless its do-not-show flag is stored
 * as set, and CopyInfoShown suppresses it after that. CopyImageToProject asks before overwriting
 * an existing target.
 */
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static FenroNor.PlantToolsCommon.GenericDialog;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Utilities
{
    public class UpdateSymbolsPath
    {
        #region Properties
        private static ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Used both to show the info dialog and to read its stored do-not-show flag, which keeps
        /// the two linked.
        /// </summary>
        private const int UpdateSymbolsPathInfoDialogId = 1211;

        private bool? _doNotShowAgainUpdateSymbolsPathInfo;
        /// <summary>
        /// Reads the stored flag on first access and caches it. The setter changes only the cached
        /// value, not the storage. A null value counts as not suppressed.
        /// </summary>
        private bool? DoNotShowAgainUpdateSymbolsPathInfo 
        {
            get
            {
                if(!_doNotShowAgainUpdateSymbolsPathInfo .HasValue)
                    _doNotShowAgainUpdateSymbolsPathInfo = DoNotShowAgainFlagDialogResultStorage.GetDefinition(UpdateSymbolsPathInfoDialogId).DoNotShowAgainFlag; 
                return _doNotShowAgainUpdateSymbolsPathInfo;
            }
            set
            {
                _doNotShowAgainUpdateSymbolsPathInfo = value;
            }
        }

        /// <summary>
        /// True when at least one of the two constructor passes repointed a path; |= keeps a true
        /// from the dark pass when the light pass returns false.
        /// </summary>
        public bool HasChanges { get; set; }
        /// <summary>
        /// Once true, the info dialog is skipped; a caller can pass true to prevent it from
        /// appearing.
        /// </summary>
        public bool CopyInfoShown { get; set; }

        #endregion Properties

        #region Constructors
        public UpdateSymbolsPath(SymbolsPaletteCustomSymbolProperty classSymbolProperty, bool copyInfoShown = false)
        {
            CopyInfoShown = copyInfoShown;
            // With a null property or the copy-always setting off, nothing runs and HasChanges
            // stays false.
            if (classSymbolProperty != null && SettingsManager.Instance.PETSettings.SymbolsPaletteSettings.CopySymbolsImagesAlwaysToProject)
            {
                // Dark runs before light. If both paths share a file name and UseIdentImages is
                // set, the dark pass has already copied the file, so the light pass reuses it
                // without asking.
                HasChanges |= ClassSymbolUpdateSymbolsPath(classSymbolProperty, true);
                HasChanges |= ClassSymbolUpdateSymbolsPath(classSymbolProperty, false);
            }
        }

        // for CustomObject only
        public UpdateSymbolsPath(SymbolsPaletteCustomObject customObject, bool copyInfoShown)
        {
            CopyInfoShown = copyInfoShown;
            if (customObject != null && SettingsManager.Instance.PETSettings.SymbolsPaletteSettings.CopySymbolsImagesAlwaysToProject)
            {
                HasChanges |= CustomSymbolUpdateSymbolsPath(customObject, true);
                HasChanges |= CustomSymbolUpdateSymbolsPath(customObject, false);
            }
        }
        #endregion Constructors

        /// <summary>
        /// Returns true only when the chosen path now points at an existing project copy and the
        /// symbol image was reloaded from it. The light pass passes isEqualImage when
        /// UseIdentImages is set, so an existing copy is reused rather than saved again.
        /// </summary>
        public bool ClassSymbolUpdateSymbolsPath(SymbolsPaletteCustomSymbolProperty customSymbolProperty, bool isDarkPathSymbol)
        {
            bool result = false;

            // get the symbols paths
            string symbolSourcePath = null;
            var classroomLibraryImagesFolder = SymbolsPaletteIO.ProjectSymbolsPaletteSettingImagesFolder;

            if (isDarkPathSymbol)
            {
                symbolSourcePath = customSymbolProperty.DarkPathSymbolInternal;
            }
            else
            {
                symbolSourcePath = customSymbolProperty.LightPathSymbolInternal;
            }
            Image image = null;
            var symbolDestinationPath = UpdateSymbolsPathWorker(symbolSourcePath, ref image, !isDarkPathSymbol && customSymbolProperty.UseIdentImages);
            // This image was read from the source file. Image.FromFile holds its file open until
            // disposal, so it is disposed here before the copy is loaded.
            image?.Dispose();

            // A null path means nothing was copied: the file was already in the folder, the source
            // was missing, or the save failed.
            if (!string.IsNullOrWhiteSpace(symbolDestinationPath) && SymbolsPaletteIO.CustomImageExists(symbolDestinationPath))
            {
                if (isDarkPathSymbol)
                {
                    customSymbolProperty.DarkPathSymbolInternal = symbolDestinationPath;
                    // Reloaded from the project copy so the shown image matches the stored file,
                    // which differs from the source when an existing file was kept.
                    image = SymbolsPaletteIO.LoadCustomImage(symbolDestinationPath);
                    customSymbolProperty.SetSymbolImage(ColorScheme.Dark, image);
                }
                else
                {
                    customSymbolProperty.LightPathSymbolInternal = symbolDestinationPath;
                    image = SymbolsPaletteIO.LoadCustomImage(symbolDestinationPath);
                    customSymbolProperty.SetSymbolImage(ColorScheme.Light, image);
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Same steps as ClassSymbolUpdateSymbolsPath, applied to the custom object's own paths and
        /// images.
        /// </summary>
        public bool CustomSymbolUpdateSymbolsPath(SymbolsPaletteCustomObject customSymbolProperty, bool isDarkPathSymbol)
        {
            bool result = false;
            // get the symbols paths
            string symbolSourcePath = null;
            var projectSymbolsImagesFolder = SymbolsPaletteIO.ProjectSymbolsPaletteSettingImagesFolder;

            if (isDarkPathSymbol)
            {
                symbolSourcePath = customSymbolProperty.DarkPathSymbolInternal;
            }
            else
            {
                symbolSourcePath = customSymbolProperty.LightPathSymbolInternal;
            }
            Image image = null;
            var symbolDestinationPath = UpdateSymbolsPathWorker(symbolSourcePath, ref image, !isDarkPathSymbol && customSymbolProperty.UseIdentImages);
            image?.Dispose();

            if (!string.IsNullOrWhiteSpace(symbolDestinationPath) && SymbolsPaletteIO.CustomImageExists(symbolDestinationPath))
            {
                if (isDarkPathSymbol)
                {
                    customSymbolProperty.DarkPathSymbolInternal = symbolDestinationPath;
                    image = SymbolsPaletteIO.LoadCustomImage(symbolDestinationPath);
                    customSymbolProperty.SetSymbolImage(ColorScheme.Dark, image);
                }
                else
                {
                    customSymbolProperty.LightPathSymbolInternal = symbolDestinationPath;
                    image = SymbolsPaletteIO.LoadCustomImage(symbolDestinationPath);
                    customSymbolProperty.SetSymbolImage(ColorScheme.Light, image);
                }


                result = true;
            }
            return result;
        }

         /// <summary>
         /// Returns the project path to use, or null when no copy is needed or possible. image
         /// receives the loaded source image or null, and the caller disposes it.
         /// </summary>
         public string UpdateSymbolsPathWorker(string filePath, ref Image image, bool isEqualImage)
        {
            string newPath = null;
            image = null;
            var classroomLibraryImagesFolder = SymbolsPaletteIO.ProjectSymbolsPaletteSettingImagesFolder;

            // A null path yields true through ?? and is skipped, as is any path already inside the
            // project images folder (compared case-insensitively); only paths outside that folder
            // are copied.
            if (!(filePath?.StartsWith(classroomLibraryImagesFolder, StringComparison.CurrentCultureIgnoreCase) ?? true))
            {
                // The dialog appears only when no do-not-show flag is set and nothing in this
                // instance has shown it yet.
                if (!DoNotShowAgainUpdateSymbolsPathInfo.HasValue || !DoNotShowAgainUpdateSymbolsPathInfo.Value)
                {
                    if (!CopyInfoShown)
                    {
                        var parent = (IWin32Window)null;
                        var title = GenericDialog.OverallTitle;
                        var instruction = PlantToolResources.Resources.PlantToolsResources.DoNotShowAgainUpdateSymbolsPathInfo_Instruction;
                        var description = PlantToolResources.Resources.PlantToolsResources.DoNotShowAgainUpdateSymbolsPathInfo_Content;
                        var buttons = GenericDialogButtons.OK;
                        var icon = GenericDialogIcons.Information;
                        var mb = (string)null;
                        var doNotShowAgainFlagVisible = true;

                        GenericDialog.ShowGenericDialog(UpdateSymbolsPathInfoDialogId, -1, parent, title, instruction, description, buttons, icon, mustBeChecked: mb,
                                                     doNotShowAgainFlagVisible: doNotShowAgainFlagVisible);

                        DoNotShowAgainUpdateSymbolsPathInfo = GenericDialog.VerificationChecked;
                    }
                }
                // Set even when the dialog was suppressed, so the dark and light passes never both
                // show it.
                CopyInfoShown = true;

                if (File.Exists(filePath))
                {
                    image = Image.FromFile(filePath);
                    var fileName = Path.GetFileName(filePath);
                    newPath = Path.Combine(classroomLibraryImagesFolder, fileName);
                    // With isEqualImage and an existing target, the existing file is reused as it
                    // is; otherwise CopyImageToProject saves the image or asks about overwriting.
                    if (!isEqualImage || !SymbolsPaletteIO.CustomImageExists(newPath))
                    {
                        if (!CopyImageToProject(image, newPath, false))
                        {
                            // Null tells the caller the save failed, and the symbol keeps its old
                            // path.
                            newPath = null;
                        }
                    }
                }
            }
            return newPath;
        }
        /// <summary>
        /// Returns true when imagePath may be used afterwards: after a save, when an existing file
        /// is kept, or when image is null. Returns false only after an exception, which is shown to
        /// the user and logged.
        /// </summary>
        public static bool CopyImageToProject(Image image, string imagePath, bool doNotAsk)
        {
            try
            {
                if (image != null)
                {
                    if (SymbolsPaletteIO.CustomImageExists(imagePath))
                    {
                        // Stays -1 when doNotAsk is set, so an existing file is then kept without
                        // asking.
                        int selectedIndex = -1;
                        if (!doNotAsk)
                        {
                            string title = PlantToolsResources.SymbolProperty_SymbolImage_Title;
                            string content = string.Format(PlantToolsResources.SymbolProperty_SymbolImage_Description, Path.GetFileName(imagePath));
                            GenericDialogIcons icon = GenericDialogIcons.Warning;
                            string mb = null;

                            #region TaskBox values
                            // Task 1
                            string overwrite = PlantToolsResources.SymbolProperty_SymbolImage_Task_OverWrite_Title;
                            string willbeoverwritten = PlantToolsResources.SymbolProperty_SymbolImage_Task_OverWrite_Description;
                            string task1 = string.Join(Environment.NewLine, new List<string> { overwrite, willbeoverwritten });

                            // Task 2
                            string useexisting = PlantToolsResources.SymbolProperty_SymbolImage_Task_UseExisting_Title;
                            string willbedeleted = PlantToolsResources.SymbolProperty_SymbolImage_Task_UseExisting_Description;
                            string task2 = string.Join(Environment.NewLine, new List<string> { useexisting, willbedeleted });

                            // The task box takes its options as one string: '|' separates the
                            // options, and a newline separates each option's title from its
                            // description.
                            string tasks = string.Join("|", new List<string> { task1, task2 });
                            int rbDefaultIndex = 2;
                            #endregion TaskBox values

                            // Index 0 is the first option, overwrite; any other result keeps the
                            // existing file.
                            selectedIndex = GenericDialog.ShowTaskBox(1187, -1, null, null, title, content, icon, mb, null, GenericDialogIcons.Shield, false, tasks, rbDefaultIndex);
                        }

                        // Overwrite existing image
                        if (selectedIndex == 0)
                        {
                            SymbolsPaletteIO.SaveCustomImage(image, imagePath);
                        }
                    }
                    else
                    {
                        SymbolsPaletteIO.SaveCustomImage(image, imagePath);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                var errorCode = 566;
                var title = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                var message = PlantToolResources.Resources.PlantToolsResources.Msg_FailedToSaveImage + " " + ex.Message;
                var exception = ex;
                GenericDialog.ShowError(errorCode, title, message, exception);
                Log.Error(PlantToolResources.Resources.PlantToolsResources.Msg_FailedToSaveImage + " " + ex.Message, ex);
                return false;
            }
        }
    }


}
