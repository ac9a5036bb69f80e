/*
 * Keeps a serializable, process-wide cache of symbol palette drawables keyed by class name, plus a
 * map of per-file items found in custom folders, and turns a list of class definitions into the
 * drawables the palette shows. GetDrawables routes each definition: plain classes are looked up in
 * Drawables, while custom classes go either to a folder scan or to their custom objects (command,
 * asset or hyperlink). Every class drawable those paths build passes through
 * AddToClassesDrawables, which drops hidden entries unless they are wanted, applies custom names
 * and images, and fills the shown list and the shown-as-hidden list. The static _instance,
 * _fileName, _imageDefs and the SymbolImageSizesExtension.IsThumbnail flag are shared state that
 * these calls read and change as they run. Saving compares the cache with a snapshot taken by
 * MakeSaveCopy, so an unchanged cache is not written again, and Load and FromXmlFile set the
 * static file name before reading and then replace the singleton.
 */
namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using log4net;
    using FenroNor.AcPlant;
    using FenroNor.ElriTor;
    using FenroNor.PlantProjectConfig.Configs.SymbolsPalette;
    using FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using Autodesk.AutoCAD.DatabaseServices;

    /// <summary>
    /// Cache for classnames and corresponding images
    /// </summary>
    [Serializable]
    [XmlRoot("SymbolsCache")]
    public class SymbolsPaletteSymbolsCache : ConfigsBase
    {
        #region Private Members

        /// <summary>
        /// Instance
        /// </summary>
        private static SymbolsPaletteSymbolsCache _instance = null;

        /// <summary>
        /// Log
        /// </summary>
        private static ILog Log
        {
            get
            {
                // The logger is fetched from LogHelper on each access; nothing is cached in this
                // class.
                return LogHelper.Log();
            }
        }

        #endregion

        #region Private Consts

        /// <summary>
        /// settingsVersion
        /// </summary>
        public static readonly int _settingsVersion = 2;

        /// <summary>
        /// settingsId
        /// </summary>
        public static readonly Guid _settingsId = new Guid("62d2896e-7ecd-4ff8-aa22-7c5825b8e6f4");

        #endregion

        #region Private Variables
        /// <summary>
        /// _imageDefs
        /// </summary>
        private static Dictionary<string, System.Drawing.Image> _imageDefs = new Dictionary<string, System.Drawing.Image>();

        /// <summary>
        /// _fileName
        /// </summary>
        private static string _fileName = null;

        #endregion

        #region Constructors 

        /// <summary>
        /// Default constructor
        /// </summary>
        public SymbolsPaletteSymbolsCache()
            : base(_settingsId, CalcFileName, _settingsVersion)
        {
            // The base constructor has already received the settings id, the current static
            // CalcFileName and version 2, so the file name must be set before an instance is
            // created for it to take effect.
            SymbolsCount = 0;
            // Resets the shared thumbnail flag, so building any instance, including the copies
            // made by Clone and MakeSaveCopy, changes this global setting.
            SymbolImageSizesExtension.IsThumbnail = false;
            // Starts at the same value as _settingsVersion; XmlSerializer sets properties after
            // running this constructor, so a version attribute read from a file replaces it.
            this._version = 2;
        }

        #endregion

        #region Properties 

        /// <summary>
        /// drawables
        /// </summary>
        [XmlElement(ElementName = "DrawableItems")]
        public SymbolsPaletteSymbolsCacheDrawables Drawables { get; set; } = new SymbolsPaletteSymbolsCacheDrawables();

        /// <summary>
        /// folder file items
        /// </summary>
        [XmlElement(ElementName = "FolderFileItems")]
        public SymbolsPaletteSymbolsCacheFolderFileItems FolderFileItems { get; set; } = new SymbolsPaletteSymbolsCacheFolderFileItems();

        /// <summary>
        /// Instance
        /// </summary>
        [XmlIgnore]
        public static SymbolsPaletteSymbolsCache Instance
        {
            get
            {
                // Builds a default cache on first read; the setter, Load and FromXmlFile can later
                // replace it.
                if (_instance == null)
                {
                    _instance = new SymbolsPaletteSymbolsCache();
                }

                return _instance;
            }

            // Replacing the instance leaves the static _fileName and _imageDefs as they were.
            set { _instance = value; }
        }

        /// <summary>
        /// ShouldSerializeDrawables
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeDrawables()
        {
            // XmlSerializer calls ShouldSerialize<Property> by convention, so Drawables decides
            // whether the DrawableItems element is written; a null Drawables gives false and the
            // element is left out.
            return Drawables?.ShouldSerialize() ?? false;
        }

        /// <summary>
        /// symbolsCount
        /// </summary>
        [XmlAttribute("symbolsCount")]
        public int SymbolsCount { get; set; }

        #region _version

        /// <summary>
        /// _version
        /// </summary>
        private int _version;

        /// <summary>
        /// version
        /// </summary>
        [XmlAttribute("version")]
        public int Version
        {
            get
            {
                return this._version;
            }
            set
            {
                // Read and written as the version attribute of the root element.
                this._version = value;
            }
        }

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Clears (all) memeber variable values of this object.
        /// </summary>
        public void Clear()
        {
            // The null checks matter because AssignFrom can leave Drawables null when its source
            // map is null.
            if (Drawables != null)
            {
                Drawables.Clear();
            }

            if (this.FolderFileItems != null)
            {
                this.FolderFileItems.Clear();
            }

            // Only this instance's data is reset; the static image map, file name and singleton
            // are left alone.
            this.SymbolsCount = 0;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// GetThumbnail using Windows ThumbnailExtractor
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="asSquare"></param>
        /// <returns></returns>
        private Image GetThumbnail(string filePath, bool asSquare)
        {
            Bitmap image = null;
            // The extension is compared without its dot and in lower case, so
            // "C:\\Plant\\pump.DWG" gives "dwg" and a file with no extension gives an empty string
            // that matches neither branch.
            string ext = Path.GetExtension(filePath).Trim(new[] { '.' }).ToLower();
            // A match below needs AllowedImages to hold entries in that same dot-less lower-case
            // form.
            List<string> allowedImages = SymbolsPaletteCustomFolder.AllowedImages;

            // Drawings use the preview stored in the DWG; files that are neither DWG nor an
            // allowed image type fall through with a null image.
            if ("dwg".Equals(ext))
            {
                image = GetDwgThumbnail(filePath);
            }
            else if (allowedImages.Contains(ext))
            {
                try
                {
                    // Image.FromFile keeps the file locked while the image lives; a file that does
                    // not load, or does not load as a Bitmap, throws and is logged below, leaving
                    // image null.
                    image = (Bitmap)Image.FromFile(filePath, true);
                }
                catch (Exception ex)
                {
                    // Only a debug entry is written and the method goes on to return null.
                    Log.Debug("\n<" + filePath + ">, " + ex.Message, ex);
                }
            }

            // Pads the picture onto a square canvas of its longer side: a 200x120 image becomes
            // 200x200 with the picture centred and transparent bands of 40 pixels above and below.
            if (asSquare && image != null)
            {
               int biggestSide = image.Width > image.Height ? image.Width : image.Height;
               return ResizeImage(image, biggestSide, biggestSide, System.Drawing.Drawing2D.InterpolationMode.Default, true);
            }

            return image;
        }

        /// <summary>
        /// GetDwgThumbnail
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private Bitmap GetDwgThumbnail(string filePath)
        {
            Bitmap image = null;

            // Database(false, true) creates an empty database with no document attached, so the
            // drawing is read without opening it in the editor.
            using (Database drawingDatabase = new Database(false, true))
            {
                try
                {
                    // FileShare.Read lets other processes keep reading the drawing while it is
                    // open here.
                    drawingDatabase.ReadDwgFile(filePath, FileShare.Read, false, string.Empty);
                    // ThumbnailBitmap is the preview saved in the drawing; when reading fails,
                    // image stays null.
                    image = drawingDatabase.ThumbnailBitmap;
                }
                catch (Exception ex)
                {
                }
            }

            // Null when the drawing could not be read or holds no preview.
            return image;
        }

        /// <summary>
        /// ResizeImage
        /// </summary>
        /// <param name="image"></param>
        /// <param name="newWidth"></param>
        /// <param name="newHeight"></param>
        /// <param name="mode"></param>
        /// <param name="maintainAspectRatio"></param>
        /// <returns></returns>
        public Image ResizeImage(Image image, int newWidth, int newHeight, System.Drawing.Drawing2D.InterpolationMode mode = System.Drawing.Drawing2D.InterpolationMode.Default, bool maintainAspectRatio = false)
        {
            // The output canvas is always exactly newWidth by newHeight in the default 32-bit ARGB
            // format, whatever the source size.
            Bitmap b = new Bitmap(newWidth, newHeight);
            using (Graphics g = Graphics.FromImage(b))
            {
                // A fully transparent fill keeps the margins around a fitted picture transparent.
                g.Clear(Color.FromArgb(0,0,0,0));
                g.InterpolationMode = mode;

                // Only nearest-neighbour scaling gets high-quality pixel offset and smoothing;
                // every other mode keeps the Graphics defaults.
                if (mode == System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor)
                {
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                }
               
               // The smaller of the two scale factors fits the whole picture inside the canvas: a
               // 300x100 source drawn into 150x150 gives factors 0.5 and 1.5, so 0.5 is used and
               // the picture becomes 150x50.
               double resizeFactorWidth = (double)newWidth / (double)image.Width;
               double resizeFactorHeight = (double)newHeight / (double)image.Height;
               double resizeFactor = resizeFactorWidth < resizeFactorHeight ? resizeFactorWidth : resizeFactorHeight;

               // The casts truncate, so a side can lose a pixel: scaling 101 by 0.5 gives 50.
               int resizeWidth = (int)(image.Width * resizeFactor);
               int resizeHeight = (int)(image.Height * resizeFactor);

               // Integer halving centres the picture; for the 150x50 case inside 150x150 the
               // rectangle starts at (0, 50).
               g.DrawImage(image, new Rectangle(newWidth/2 - resizeWidth/2, newHeight/2 - resizeHeight/2, resizeWidth, resizeHeight));
            }
            return b;
        }

        /// <summary>
        /// GetDrawables
        /// </summary>
        /// <param name="classList"></param>
        /// <param name="showHiddenClasses"></param>
        /// <param name="classesDrawablesShowAsHidden"></param>
        /// <param name="isLightColorPalette"></param>
        public List<SymbolsPaletteClassDrawable> GetDrawables(List<IClassDefinition> classList, bool showHiddenClasses, ref List<SymbolsPaletteClassDrawable> classesDrawablesShowAsHidden, bool isLightColorPalette)
        {
            List<SymbolsPaletteClassDrawable> classesDrawables = new List<SymbolsPaletteClassDrawable>();

            // A null list from the caller is replaced here, and because it is passed by ref the
            // caller receives the new list with whatever hidden entries are added.
            if (classesDrawablesShowAsHidden == null) { classesDrawablesShowAsHidden = new List<SymbolsPaletteClassDrawable>(); }

            // Folder expansion below switches this flag on, so it is reset before any class is
            // processed.
            SymbolImageSizesExtension.IsThumbnail = false;

            // Empty or null input gives an empty list, never null.
            if (classList == null || classList.Count == 0)
            {
                return classesDrawables;
            }

            // Without a Drawables map nothing is produced, not even for custom classes that do not
            // read from it.
            if (Drawables == null)
            {
                return classesDrawables;
            }

            // The flag stays true only when every entry is a custom folder; one other entry turns
            // it off. It is passed as addFolder, so a custom class that is also a folder is
            // expanded only when the whole list consists of folders.
            bool checkIfSubShouldBeAdded = true;
            foreach (IClassDefinition classDef in classList)
            {
                if (!classDef.IsCustomFolder)
                {
                    checkIfSubShouldBeAdded = false;
                    break;
                }
            }

            foreach (IClassDefinition classDefinition in classList)
            {
                if (classDefinition != null)
                {
                    bool isHidden = classDefinition.IsBaseHidden || classDefinition.IsChildHidden;
                    SymbolsPaletteClassDrawable classDrawable = null;
                    string className = classDefinition.Name;

                    // IsCustomClass is tested before IsCustomFolder, so an entry flagged as both
                    // takes this path and depends on the addFolder flag.
                    if (classDefinition.IsCustomClass)
                    {
                        classesDrawables = GetDrawables_CustomClass(classDefinition, classesDrawables, isHidden, 
                                                                    showHiddenClasses, ref classesDrawablesShowAsHidden, isLightColorPalette, checkIfSubShouldBeAdded);
                    }
                    else if (classDefinition.IsCustomFolder)
                    {
                        SymbolsPaletteCustomFolder folder;
                        folder = classDefinition as SymbolsPaletteCustomFolder;

                        // Folder entries that are not custom classes are expanded every time,
                        // regardless of the flag.
                        classesDrawables = GetDrawables_CustomClass_Folder(classDefinition, classesDrawables, isHidden, 
                                                                           showHiddenClasses, ref classesDrawablesShowAsHidden, isLightColorPalette);
                    }
                    else if (Drawables.ContainsKey(className))
                    {
                        SymbolImageSizesExtension.IsThumbnail = false;
                        classDrawable = Drawables[className];
                    }


                    // For the custom branches classDrawable is still null and this call does
                    // nothing, because those helpers have already added their own entries.
                    AddToClassesDrawables(classDrawable, isHidden, showHiddenClasses, classesDrawables, classesDrawablesShowAsHidden);
                }
            }

            return classesDrawables;
        }

        /// <summary>
        /// GetDrawables_CustomClass
        /// </summary>
        /// <param name="classDefinition"></param>
        /// <param name="classesDrawables"></param>
        /// <param name="isHidden"></param>
        /// <param name="showHiddenClasses"></param>
        /// <param name="classesDrawablesShowAsHidden"></param>
        /// <param name="isLightColorPalette"></param>
        /// <param name="addFolder"></param>
        /// <returns></returns>
        public List<SymbolsPaletteClassDrawable> GetDrawables_CustomClass(IClassDefinition classDefinition, List<SymbolsPaletteClassDrawable> classesDrawables,
                                                                          bool isHidden, bool showHiddenClasses,
                                                                          ref List<SymbolsPaletteClassDrawable> classesDrawablesShowAsHidden, bool isLightColorPalette, bool addFolder)
        {
            // Replaced here too because this method can be called on its own, not only from
            // GetDrawables.
            if (classesDrawablesShowAsHidden == null) { classesDrawablesShowAsHidden = new List<SymbolsPaletteClassDrawable>(); }

            // A folder with addFolder false matches neither branch and adds nothing.
            if (classDefinition.IsCustomFolder && addFolder)
            {
                classesDrawables = GetDrawables_CustomClass_Folder(classDefinition, classesDrawables, isHidden, showHiddenClasses, ref classesDrawablesShowAsHidden, isLightColorPalette);
            }
            else if (!classDefinition.IsCustomFolder)
            {
                // Non-folder custom classes contribute one entry per custom object they hold.
                classesDrawables = GetDrawables_CustomClass_CustomObject(classDefinition, classesDrawables, isHidden, showHiddenClasses, ref classesDrawablesShowAsHidden, isLightColorPalette);
            }

            return classesDrawables;
        }

        /// <summary>
        /// GetDrawables_CustomClass_Folder
        /// </summary>
        /// <param name="classDefinition"></param>
        /// <param name="classesDrawables"></param>
        /// <param name="isHidden"></param>
        /// <param name="showHiddenClasses"></param>
        /// <param name="classesDrawablesShowAsHidden"></param>
        /// <param name="isLightColorPalette"></param>
        /// <returns></returns>
        public List<SymbolsPaletteClassDrawable> GetDrawables_CustomClass_Folder(IClassDefinition classDefinition,
                                                                                 List<SymbolsPaletteClassDrawable> classesDrawables, bool isHidden, bool showHiddenClasses,
                                                                                 ref List<SymbolsPaletteClassDrawable> classesDrawablesShowAsHidden, bool isLightColorPalette)
        { 
            // Same null guard as the other entry points, so the list can be filled below.
            if (classesDrawablesShowAsHidden == null) { classesDrawablesShowAsHidden = new List<SymbolsPaletteClassDrawable>(); }

            // Set first and overwritten with the folder's own ShowThumbnail once that is known; a
            // definition that is not a custom folder leaves the flag set.
            SymbolImageSizesExtension.IsThumbnail = true;

            // CustomFolder
            SymbolsPaletteCustomFolder customFolder = classDefinition as SymbolsPaletteCustomFolder;
            // Definitions of any other type add nothing and the list comes back unchanged.
            if (customFolder != null)
            {
                string folder = null;
                List<string> contentFilterList = null;
                bool thumbnails = false;
                bool hideExtension = false;
                bool showAllFiles = false;

                // Sub-folders are read through the SymbolsPaletteCustomSubFolder type, other
                // folders through the base folder members.
                if (customFolder.CustomObjectType == CustomObjectType.SubFolder)
                {
                    SymbolsPaletteCustomSubFolder customSubFolder = customFolder as SymbolsPaletteCustomSubFolder;
                    folder = customSubFolder.Folder;
                    contentFilterList = customSubFolder.ContentFilterList;
                    thumbnails = customSubFolder.ShowThumbnail;
                    hideExtension = customSubFolder.HideKnownExtension;
                    showAllFiles = customSubFolder.ShowAllFiles;
                }
                else
                {
                    folder = customFolder.Folder;
                    contentFilterList = customFolder.ContentFilterList;
                    thumbnails = customFolder.ShowThumbnail;
                    hideExtension = customFolder.HideKnownExtension;
                    showAllFiles = customFolder.ShowAllFiles;
                }

                // The shared flag now follows this folder's thumbnail setting for the symbols
                // created below.
                SymbolImageSizesExtension.IsThumbnail = thumbnails;


                // ShowAllFiles lists every file in the folder; otherwise PathUtils filters by the
                // content filter list, which then has to be non-null.
                List<string> filePathList = (showAllFiles) ? PathUtils.GetAllFiles(folder) : PathUtils.FilterFiles(folder, contentFilterList.ToArray()).ToList<string>();

                foreach (string filePath in filePathList)
                {
                    FileInfo fileInfo = new FileInfo(filePath);

                    if (fileInfo == null)
                    {
                        continue;
                    }

                    FileAttributes fileAttributes = fileInfo.Attributes;
                    // Files with the System attribute are kept out of the palette.
                    bool isSystem = (fileInfo.Attributes & FileAttributes.System) == FileAttributes.System;

                    if (isSystem)
                    {
                        continue;
                    }

                    SymbolsPaletteCustomFolderItemObject customFolderItemObject = null;
                    // Cache keys are lower-cased paths (using the current culture), so the same
                    // file reached with different casing reuses one entry.
                    var normalizedPath = filePath.ToLower();

                    // Only files not yet in FolderFileItems pay for icon extraction; later scans
                    // reuse the stored item and its icon.
                    if (FolderFileItems.ContainsKey(normalizedPath))
                    {
                        customFolderItemObject = FolderFileItems[normalizedPath];
                    }

                    if (customFolderItemObject == null)
                    {
                        Image icon = null;

                        customFolderItemObject = new SymbolsPaletteCustomFolderItemObject(filePath);
                        // Parent is set here for the new item and assigned again further down for
                        // every file.
                        customFolderItemObject.Parent = (customFolder.CustomObjectType == CustomObjectType.SubFolder) ? customFolder as SymbolsPaletteCustomSubFolder : customFolder;

                        // Icon sizes are tried from largest to smallest; each failure falls back
                        // to the next size, and only when all four fail is the error logged and
                        // the icon left null.
                        try
                        {
                            icon = IconManager.GetJumboIconAsBitmap(filePath, isLargeImage: false);
                        }
                        catch (Exception extraExceptionJumbo)
                        {
                            try
                            {
                                icon = IconManager.GetExtraLargeIconAsBitmap(filePath, isLargeImage: false);
                            }
                            catch (Exception extraExceptionLarge)
                            {
                                try
                                {
                                    icon = IconManager.GetLargeIconAsBitmap(filePath);
                                }
                                catch (Exception extraExceptionSmall)
                                {
                                    try
                                    {
                                        icon = IconManager.GetSmallIconAsBitmap(filePath);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Debug("\n<" + filePath + ">, " + ex.Message, ex);
                                    }
                                }
                            }
                        }

                        customFolderItemObject.Icon = icon;

                        // Stored under the normalized key so the next scan of this folder finds
                        // it.
                        FolderFileItems[normalizedPath] = customFolderItemObject;
                    }

                    // A thumbnail is extracted at most once per cached item: ThumbnailLoaded stays
                    // true even when GetThumbnail returned null, so a file that gave no thumbnail
                    // is not retried.
                    if (thumbnails && !customFolderItemObject.ThumbnailLoaded && customFolderItemObject.ThumbNail == null)
                    {
                        // Square output keeps grid cells even; only DWGs and allowed image types
                        // yield a picture, other files give null.
                        Image thumbnail = GetThumbnail(filePath, true);
                        customFolderItemObject.ThumbNail = thumbnail;
                        customFolderItemObject.ThumbnailLoaded = true;
                    }

                    string assetId = filePath;
                    // hideExtension only changes the names handed to the symbol below; the class
                    // drawable itself takes the item's own DisplayName.
                    string displayName = hideExtension ? Path.GetFileNameWithoutExtension(filePath) : Path.GetFileName(filePath);
                    SymbolsPaletteClassDrawable folderClassDrawable = new SymbolsPaletteClassDrawable(customFolderItemObject.FilePath, customFolderItemObject.DisplayName, customFolderItemObject);
                    Image thumb = customFolderItemObject.ThumbNail;
                    Image icon2 = customFolderItemObject.Icon;
                    // With thumbnails on, the thumbnail wins and the icon is the fallback; with
                    // them off the icon is used even if a thumbnail was cached by an earlier scan.
                    Image largeImage = thumbnails ? thumb ?? icon2 : icon2;
                    string localizedName = displayName;
                    string description = displayName;
                    description = (String.IsNullOrEmpty(description)) ? localizedName : description;

                    // Reassigns the folder as parent; for a sub-folder this is the same object the
                    // creation step assigned.
                    customFolderItemObject.Parent = customFolder;

                    // The full path serves as the class name, so each file becomes its own class
                    // drawable holding one symbol.
                    SymbolsPaletteSymbolDrawable draw = new SymbolsPaletteSymbolDrawable(
                                                                symbolName: localizedName, symbolLocalizedName: description,
                                                                className: assetId, classLocalizedName: displayName,
                                                                isGraphicalStyle: false, isCustomClass: classDefinition.IsCustomClass,
                                                                customObject: customFolderItemObject, classDefinition: null);
                    draw.SetLargeImage(largeImage);

                    folderClassDrawable.AddSymbol(draw);
                    // Each file is added on its own, so a folder with 20 listed files adds 20
                    // entries that all share the folder's hidden state.
                    AddToClassesDrawables(folderClassDrawable, isHidden, showHiddenClasses, classesDrawables, classesDrawablesShowAsHidden);

                    folderClassDrawable = null;
                }
            }
            return classesDrawables;
        }

        /// <summary>
        /// GetDrawables_CustomClass_CustomObject
        /// </summary>
        /// <param name="classDefinition"></param>
        /// <param name="classesDrawables"></param>
        /// <param name="isHidden"></param>
        /// <param name="showHiddenClasses"></param>
        /// <param name="classesDrawablesShowAsHidden"></param>
        /// <param name="isLightColorPalette"></param>
        /// <returns></returns>
        public List<SymbolsPaletteClassDrawable> GetDrawables_CustomClass_CustomObject(IClassDefinition classDefinition,
                                                                                       List<SymbolsPaletteClassDrawable> classesDrawables, bool isHidden, bool showHiddenClasses,
                                                                                       ref List<SymbolsPaletteClassDrawable> classesDrawablesShowAsHidden, bool isLightColorPalette)
        {
            if (classesDrawablesShowAsHidden == null) { classesDrawablesShowAsHidden = new List<SymbolsPaletteClassDrawable>(); }

            // A class with no custom objects adds nothing.
            if (classDefinition.HasCustomObjects)
            {
                // Custom objects are always drawn at non-thumbnail size.
                SymbolImageSizesExtension.IsThumbnail = false;

                foreach (ICustomObject customObject in classDefinition.CustomObjectCollection)
                {
                    // Object types other than the three handled cases add nothing.
                    switch (customObject.CustomObjectType)
                    {

                        case CustomObjectType.Command:
                            // From here on the hidden list is passed by value; the helpers only
                            // add to it, so the caller still sees the additions.
                            classesDrawables = GetDrawables_CustomClass_CustomObject_Command(customObject, classesDrawables, isHidden, showHiddenClasses, classesDrawablesShowAsHidden, isLightColorPalette);
                            break;

                        case CustomObjectType.Asset:
                            classesDrawables = GetDrawables_CustomClass_CustomObject_Asset(customObject, classesDrawables, isHidden, showHiddenClasses, classesDrawablesShowAsHidden, isLightColorPalette);
                            break;

                        case CustomObjectType.HyperLink:
                            classesDrawables = GetDrawables_CustomClass_CustomObject_HyperLink(customObject, classesDrawables, isHidden, showHiddenClasses, classesDrawablesShowAsHidden, isLightColorPalette);
                            break;
                    }
                }
            }

            return classesDrawables;
        }

        /// <summary>
        /// GetDrawables_CustomClass_CustomObject_HyperLink
        /// </summary>
        /// <param name="customObject"></param>
        /// <param name="classesDrawables"></param>
        /// <param name="isHidden"></param>
        /// <param name="showHiddenClasses"></param>
        /// <param name="classesDrawablesShowAsHidden"></param>
        /// <param name="isLightColorPalette"></param>
        /// <returns></returns>
        /// <seealso cref="FenroNor.PlantToolResources.Resources.PlantToolsResources.HyperLink_Dark"/>
        /// <seealso cref="FenroNor.PlantToolResources.Resources.PlantToolsResources.HyperLink_Light"/>
        public List<SymbolsPaletteClassDrawable> GetDrawables_CustomClass_CustomObject_HyperLink(ICustomObject customObject, List<SymbolsPaletteClassDrawable> classesDrawables,
                                                                                                 bool isHidden, bool showHiddenClasses,
                                                                                                 List<SymbolsPaletteClassDrawable> classesDrawablesShowAsHidden, bool isLightColorPalette)
        {
            // The object is expected to be a SymbolsPaletteCustomHyperLinkObject, since its
            // members are read right after the cast.
            SymbolsPaletteCustomHyperLinkObject customHyperLinkObject = customObject as SymbolsPaletteCustomHyperLinkObject;
            string uriString = customHyperLinkObject.UriString;
            string displayName = customHyperLinkObject.DisplayName;
            // The URI is the class key and also the key for any preloaded image in _imageDefs.
            SymbolsPaletteClassDrawable customHyperLinkClassDrawable = new SymbolsPaletteClassDrawable(uriString, displayName, customObject);
            Image image = null;

            // A preloaded image in _imageDefs takes priority over the object's own images.
            if (_imageDefs.ContainsKey(uriString))
            {
                image = _imageDefs[uriString];
            }
            else if (customHyperLinkObject != null)
            {
                // Light palettes use the light image and dark palettes the dark one; each is
                // loaded once from its stored path and then kept on the object.
                if (isLightColorPalette)
                {
                    image = customHyperLinkObject.LightPathSymbolImage;

                    if (image == null && !string.IsNullOrEmpty(customHyperLinkObject.LightPathSymbolInternal))
                    {
                        // When the stored image file no longer exists, the stored path is cleared
                        // so later calls stop looking for it.
                        if (SymbolsPaletteIO.CustomImageExists(customHyperLinkObject.LightPathSymbolInternal))
                        {
                            image = customHyperLinkObject.LightPathSymbolImage = SymbolsPaletteIO.LoadCustomImage(customHyperLinkObject.LightPathSymbolInternal);
                        }
                        else
                        {
                            customHyperLinkObject.LightPathSymbolInternal = null;
                        }
                    }
                }
                else
                {
                    image = customHyperLinkObject.DarkPathSymbolImage;

                    if (image == null && !string.IsNullOrEmpty(customHyperLinkObject.DarkPathSymbolInternal))
                    {
                        if (SymbolsPaletteIO.CustomImageExists(customHyperLinkObject.DarkPathSymbolInternal))
                        {
                            image = customHyperLinkObject.DarkPathSymbolImage = SymbolsPaletteIO.LoadCustomImage(customHyperLinkObject.DarkPathSymbolInternal);
                        }
                        else
                        {
                            customHyperLinkObject.DarkPathSymbolInternal = null;
                        }
                    }
                }
            }
            // Fallback order: preloaded or custom image, then the site's FavIcon, then the
            // built-in hyperlink icon matching the palette brightness.
            if (image == null)
            {
                if (customHyperLinkObject.FavIcon != null)
                {
                    image = customHyperLinkObject.FavIcon;
                }
                else
                {
                    image = isLightColorPalette ? PlantToolResources.Resources.PlantToolsResources.HyperLink_Light : PlantToolResources.Resources.PlantToolsResources.HyperLink_Dark;
                }
            }

            string localizedName = displayName;
            string description = displayName;
            description = (String.IsNullOrEmpty(description)) ? localizedName : description;

            // The URI doubles as class name, so each hyperlink is a class drawable of its own with
            // one symbol.
            SymbolsPaletteSymbolDrawable symbolDrawableCustomHyperLink = new SymbolsPaletteSymbolDrawable(
                                                                                symbolName: localizedName, symbolLocalizedName: description,
                                                                                className: uriString, classLocalizedName: displayName,
                                                                                isGraphicalStyle: false, isCustomClass: true,
                                                                                customObject: customObject, classDefinition: null);
            symbolDrawableCustomHyperLink.SetLargeImage(image);

            customHyperLinkClassDrawable.AddSymbol(symbolDrawableCustomHyperLink);
            AddToClassesDrawables(customHyperLinkClassDrawable, isHidden, showHiddenClasses, classesDrawables, classesDrawablesShowAsHidden);

            customHyperLinkClassDrawable = null;

            return classesDrawables;
        }

        /// <summary>
        /// GetDrawables_CustomClass_CustomObject_Command
        /// </summary>
        /// <param name="customObject"></param>
        /// <param name="classesDrawables"></param>
        /// <param name="isHidden"></param>
        /// <param name="showHiddenClasses"></param>
        /// <param name="classesDrawablesShowAsHidden"></param>
        /// <param name="isLightColorPalette"></param>
        /// <returns></returns>
        /// <seealso cref="FenroNor.PlantToolResources.Resources.PlantToolsResources.AutoCAD_Command_Dark"/>
        /// <seealso cref="FenroNor.PlantToolResources.Resources.PlantToolsResources.AutoCAD_Command_Light"/>
        public List<SymbolsPaletteClassDrawable> GetDrawables_CustomClass_CustomObject_Command(ICustomObject customObject, List<SymbolsPaletteClassDrawable> classesDrawables,
                                                                                               bool isHidden, bool showHiddenClasses,
                                                                                               List<SymbolsPaletteClassDrawable> classesDrawablesShowAsHidden, bool isLightColorPalette)
        {
            // The object is expected to be a SymbolsPaletteCustomCommandObject, since its members
            // are read right after the cast.
            SymbolsPaletteCustomCommandObject customCommandObject = customObject as SymbolsPaletteCustomCommandObject;
            string macro = customCommandObject.Macro;
            string displayName = customCommandObject.DisplayName;

            // A blank name is replaced by the next generated name from the custom class settings
            // and written back to the object, so later calls keep that name.
            if (string.IsNullOrWhiteSpace(displayName))
            {
                displayName = customCommandObject.DisplayName = SettingsManager.Instance.SymbolsPaletteCustomClasses.GetNextNewCustomCommandName();
            }

            // The macro text is both the class key and the key into _imageDefs.
            SymbolsPaletteClassDrawable customCommandClassDrawable = new SymbolsPaletteClassDrawable(macro, displayName, customObject);
            Image image = null;

            if (_imageDefs.ContainsKey(macro))
            {
                image = _imageDefs[macro];
            }
            else
            {
                // The custom image is loaded from its stored path on first use and kept on the
                // object for the chosen palette brightness.
                SymbolsPaletteCustomObject aObject = customObject as SymbolsPaletteCustomObject;
                if (aObject != null)
                {
                    if (isLightColorPalette)
                    {
                        image = aObject.LightPathSymbolImage;
                        if (image == null && !string.IsNullOrEmpty(aObject.LightPathSymbolInternal))
                        {
                            image = aObject.LightPathSymbolImage = SymbolsPaletteIO.LoadCustomImage(aObject.LightPathSymbolInternal);
                        }
                    }
                    else
                    {
                        image = aObject.DarkPathSymbolImage;
                        if (image == null && !string.IsNullOrEmpty(aObject.DarkPathSymbolInternal))
                        {
                            image = aObject.DarkPathSymbolImage = SymbolsPaletteIO.LoadCustomImage(aObject.DarkPathSymbolInternal);
                        }
                    }
                }
            }
            // Without a preloaded or custom image, the built-in command icon matching the palette
            // brightness is used.
            if (image == null)
            {
                image = isLightColorPalette ? PlantToolResources.Resources.PlantToolsResources.AutoCAD_Command_Light : PlantToolResources.Resources.PlantToolsResources.AutoCAD_Command_Dark;
            }

            string localizedName = displayName;
            string description = displayName;
            description = (String.IsNullOrEmpty(description)) ? localizedName : description;

            SymbolsPaletteSymbolDrawable symbolDrawableCustomCommand = new SymbolsPaletteSymbolDrawable(
                                                                                symbolName: localizedName, symbolLocalizedName: description,
                                                                                className: macro, classLocalizedName: displayName,
                                                                                isGraphicalStyle: false, isCustomClass: true,
                                                                                customObject: customObject, classDefinition: null);
            // The macro becomes the class name of the symbol, which is also the key
            // UpdateDisplayNameAndImageToCustom uses for overrides.
            symbolDrawableCustomCommand.SetLargeImage(image);

            customCommandClassDrawable.AddSymbol(symbolDrawableCustomCommand);
            AddToClassesDrawables(customCommandClassDrawable, isHidden, showHiddenClasses, classesDrawables, classesDrawablesShowAsHidden);

            customCommandClassDrawable = null;

            return classesDrawables;
        }


        /// <summary>
        /// GetDrawables_CustomClass_CustomObject_Asset
        /// </summary>
        /// <param name="customObject"></param>
        /// <param name="classesDrawables"></param>
        /// <param name="isHidden"></param>
        /// <param name="showHiddenClasses"></param>
        /// <param name="classesDrawablesShowAsHidden"></param>
        /// <param name="isLightColorPalette"></param>
        /// <returns></returns>
        public List<SymbolsPaletteClassDrawable> GetDrawables_CustomClass_CustomObject_Asset(ICustomObject customObject,
                                                                                             List<SymbolsPaletteClassDrawable> classesDrawables, bool isHidden, bool showHiddenClasses,
                                                                                             List<SymbolsPaletteClassDrawable> classesDrawablesShowAsHidden, bool isLightColorPalette)
        {
            // ClassIdentifier is both the class key and the key into _imageDefs.
            string assetId = customObject.ClassIdentifier;
            string displayName = customObject.DisplayName;
            SymbolsPaletteClassDrawable customAssetClassDrawable = new SymbolsPaletteClassDrawable(assetId, displayName, customObject);
            Image image = null;

            if (_imageDefs.ContainsKey(assetId))
            {
                image = _imageDefs[assetId];
            }
            else
            {
                // The image comes only from the preloaded map or the object's own light or dark
                // image; when neither is set, image stays null and null is what SetLargeImage
                // receives.
                SymbolsPaletteCustomObject aObject = customObject as SymbolsPaletteCustomObject;
                if (aObject != null)
                {
                    if (isLightColorPalette)
                    {
                        image = aObject.LightPathSymbolImage;
                        if (image == null && !string.IsNullOrEmpty(aObject.LightPathSymbolInternal))
                        {
                            image = aObject.LightPathSymbolImage = SymbolsPaletteIO.LoadCustomImage(aObject.LightPathSymbolInternal);
                        }
                    }
                    else
                    {
                        image = aObject.DarkPathSymbolImage;
                        if (image == null && !string.IsNullOrEmpty(aObject.DarkPathSymbolInternal))
                        {
                            image = aObject.DarkPathSymbolImage = SymbolsPaletteIO.LoadCustomImage(aObject.DarkPathSymbolInternal);
                        }
                    }
                }
            }

            string localizedName = displayName;
            string description = displayName;
            description = (String.IsNullOrEmpty(description)) ? localizedName : description;

            SymbolsPaletteSymbolDrawable symbolDrawableCustomAsset = new SymbolsPaletteSymbolDrawable(
                                                                                symbolName: localizedName, symbolLocalizedName: description,
                                                                                className: assetId, classLocalizedName: displayName,
                                                                                isGraphicalStyle: false, isCustomClass: true,
                                                                                customObject: customObject, classDefinition: null);
            // No built-in fallback icon is applied for assets, unlike the command and hyperlink
            // paths.
            symbolDrawableCustomAsset.SetLargeImage(image);

            customAssetClassDrawable.AddSymbol(symbolDrawableCustomAsset);
            AddToClassesDrawables(customAssetClassDrawable, isHidden, showHiddenClasses, classesDrawables, classesDrawablesShowAsHidden);

            customAssetClassDrawable = null;

            return classesDrawables;
        }

        /// <summary>
        /// UpdateDisplayNameAndImageToCustom
        /// </summary>
        /// <param name="classDrawable"></param>
        /// <returns></returns>
        private SymbolsPaletteClassDrawable UpdateDisplayNameAndImageToCustom(SymbolsPaletteClassDrawable classDrawable)
        {
            if (classDrawable != null)
            {
                // The colour scheme is read once per class drawable and handed to each matching
                // override so it can pick the fitting image.
                ColorScheme colorScheme = AcadColorSchemeUtils.GetAutocadColorScheme();
                // Overrides come from the shared settings, so changes there show on the next build
                // without touching this cache.
                SymbolsPaletteCustomClasses customClasses = SettingsManager.Instance.SymbolsPaletteCustomClasses;

                if (classDrawable != null && classDrawable.Symbols != null)
                {
                    foreach (SymbolsPaletteSymbolDrawable symbol in classDrawable.Symbols)
                    {
                        string className = symbol.ClassName;

                        // Overrides are looked up by the symbol's ClassName, for example the file
                        // path of a folder item or the macro of a command.
                        SymbolsPaletteCustomSymbolProperty customSymbolProperty = customClasses.GetCustomSymbolProperty(className);

                        if (customSymbolProperty != null)
                        {
                            Image image = customSymbolProperty.GetSymbolImage(colorScheme);

                            if (image != null)
                            {
                                // Only a non-null override image replaces the symbol's image.
                                symbol.SetCustomImage(image);
                            }

                            string displayName = customSymbolProperty.DisplayName;

                            // A blank override name keeps the symbol's existing name.
                            if (!string.IsNullOrWhiteSpace(displayName))
                            {
                                symbol.CustomLocalizedName = displayName;
                            }
                        }
                    }
                }
            }

            // The same object is returned after in-place changes; null in gives null out.
            return classDrawable;
        }

        /// <summary>
        /// AddToClassesDrawables
        /// </summary>
        /// <param name="classDrawable"></param>
        /// <param name="isHidden"></param>
        /// <param name="showHiddenClasses"></param>
        /// <param name="classesDrawables"></param>
        /// <param name="classesDrawablesShowAsHidden"></param>
        private void AddToClassesDrawables(SymbolsPaletteClassDrawable classDrawable, bool isHidden, bool showHiddenClasses, List<SymbolsPaletteClassDrawable> classesDrawables, List<SymbolsPaletteClassDrawable> classesDrawablesShowAsHidden)
        {
            if (classDrawable != null)
            {
                // Hidden entries are dropped unless the caller asked to show hidden classes.
                if (isHidden && !showHiddenClasses)
                {
                    return;
                }

                SymbolsPaletteClassDrawable showClassDrawable = classDrawable;

                // Update
                showClassDrawable = UpdateDisplayNameAndImageToCustom(classDrawable);

                // A hidden entry that is shown goes into both lists: the full list for display and
                // the hidden list so the caller can mark it.
                if (isHidden)
                {
                    classesDrawablesShowAsHidden.Add(showClassDrawable);
                }
                classesDrawables.Add(showClassDrawable);
            }
        }

        /// <summary>
        /// SaveImages
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public int SaveImages(string path)
        {
            // Returns the number of PNG files written; a null map writes none.
            if (Drawables == null)
            {
                return 0;
            }

            int numFiles = 0;
            string fileName;
            string fullFileName;
            Image largeImage;

            foreach (SymbolsPaletteSymbolsCacheDrawablesItem item in Drawables)
            {
                if (item.ClassDrawable.Symbols != null)
                {
                    foreach (SymbolsPaletteSymbolDrawable symbol in item.ClassDrawable.Symbols)
                    {
                        // The file name prefers the localized name and falls back to SymbolName
                        // when that is empty.
                        fileName = (string.IsNullOrEmpty(symbol.SymbolLocalizedName)) ? symbol.SymbolName : symbol.SymbolLocalizedName;

                        // Every character Windows forbids in file names becomes an underscore, so
                        // "Valve/Check" is saved as "Valve_Check.png".
                        char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
                        for (int num1 = 0; num1 < invalidFileNameChars.Length; num1++)
                        {
                            char ch = invalidFileNameChars[num1];
                            fileName = fileName.Replace(ch.ToString(), "_");
                        }

                        // Symbols that end up with the same name write to the same file, and each
                        // write is counted.
                        fullFileName = Path.Combine(path, fileName + ".png");
                        largeImage = symbol.GetImage();

                        // Symbols without an image are skipped and not counted.
                        if (largeImage != null)
                        {
                            try
                            {
                                largeImage.Save(fullFileName);

                                numFiles++;

                            }
                            catch (Exception ex)
                            {
                                string.Format(PlantToolResources.Resources.PlantToolsResources.SymbolsPalette_FailedToExportSymbol, fileName, ex.Message);

                                // The first failed save ends the export and returns how many files
                                // were written before it.
                                return numFiles;
                            }
                        }
                    }
                }
            }

            return numFiles;
        }

        #endregion

        #region ConfigsBase overrides

        /// <summary>
        /// last saved instance copy
        /// </summary>
        private SymbolsPaletteSymbolsCache _saveCopy;

        /// <summary>
        /// SaveCopy
        /// </summary>
        [XmlIgnore]
        public SymbolsPaletteSymbolsCache SaveCopy
        {
            get
            {
                // Holds the snapshot taken by MakeSaveCopy; HasChanges and ToXmlFileInternal
                // compare the live cache against it.
                return _saveCopy;
            }

            set
            {
                _saveCopy = value;
            }
        }

        /// <summary>
        /// HasChanges
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            // Uses the overloaded ==, which compares drawables key by key; a null SaveCopy counts
            // as a change.
            bool hasChanges = !(this == SaveCopy);
            if (hasChanges == false)
            {
                // When the drawables match, AreTablesMissing decides the result.
                return AreTablesMissing();
            }

            return hasChanges;
        }

        public bool AreTablesMissing()
        {
            bool missingTables = false;

            return missingTables;
        }

        /// <summary>
        /// HasErrors
        /// </summary>
        /// <returns></returns>
        public bool HasErrors()
        {
            bool hasErrors = false;

            // Stops at the first drawable that reports errors.
            foreach (SymbolsPaletteSymbolsCacheDrawablesItem item in Drawables)
            {
                if (item.ClassDrawable.HasErrors == true)
                {
                    return true;
                }
            }

            return hasErrors;
        }

        /// <summary>
        /// MakeSaveCopy
        /// </summary>
        public void MakeSaveCopy()
        {
            // Cloning in save-copy mode stores each drawable's own snapshot rather than a fresh
            // clone.
            this.SaveCopy = this.Clone(true);
        }

        /// <summary>
        /// IsValid
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            bool isValid = true;

            return isValid;
        }

        #endregion

        #region IEquatable<> / ICloneable overrides

        /// <summary>
        /// Clone
        /// </summary>
        /// <param name="makeSaveCopy"></param>
        /// <returns></returns>
        public SymbolsPaletteSymbolsCache Clone(bool makeSaveCopy = false)
        {
            // The copy goes through the constructor, so it also resets the shared thumbnail flag
            // and starts at version 2.
            SymbolsPaletteSymbolsCache copy = new SymbolsPaletteSymbolsCache();

            copy.AssignFrom(this, makeSaveCopy);

            return copy;
        }

        /// <summary>
        /// AssignFrom
        /// </summary>
        /// <param name="src"></param>
        /// <param name="makeSaveCopy"></param>
        public void AssignFrom(SymbolsPaletteSymbolsCache src, bool makeSaveCopy = false)
        {
            // Entries are merged into this map by key; keys only present here are kept and
            // matching keys are overwritten.
            if (src.Drawables != null)
            {
                foreach (SymbolsPaletteSymbolsCacheDrawablesItem item in src.Drawables)
                {
                    string symbolKey = item.SymbolKey;
                    SymbolsPaletteClassDrawable classDrawable = item.ClassDrawable;

                    // In save-copy mode each source drawable takes its own snapshot and that
                    // snapshot is stored, so the copy shares those snapshot objects with the
                    // source drawables.
                    if (makeSaveCopy == true)
                    {
                        classDrawable?.MakeSaveCopy();
                        this.Drawables[symbolKey] = classDrawable.SaveCopy;
                    }
                    else
                    {
                        // Otherwise a clone of each drawable is stored, and a null drawable is
                        // stored as null.
                        this.Drawables[symbolKey] = classDrawable?.Clone();
                    }
                }
            }
            else
            {
                // A null source map makes this map null as well.
                this.Drawables = src.Drawables;
            }

            // FolderFileItems and Version are not copied, so a clone keeps its own folder items,
            // which are empty for a new instance, and version 2.
            this.SymbolsCount = src.SymbolsCount;
        }

        /// <summary>
        /// Compare
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare(SymbolsPaletteSymbolsCache second)
        {
            if (second == null)
            {
                return false;
            }

            // Different counts end the comparison early; otherwise every key of second has to
            // exist here with a drawable that passes the drawable type's own equality operator.
            if (this.Drawables.Count != second.Drawables.Count)
            {
                return false;
            }

            foreach (SymbolsPaletteSymbolsCacheDrawablesItem item in second.Drawables)
            {
                if (this.Drawables.ContainsKey(item.SymbolKey) == false)
                {
                    return false;
                }

                if (this.Drawables[item.SymbolKey] != second.Drawables[item.SymbolKey])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static new bool Equals(object first, object second)
        {
            // Two nulls are equal and one null is not; otherwise both arguments are cast, so a
            // non-cache argument throws InvalidCastException.
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            // Equality is value-based through Compare, not reference-based.
            return (((SymbolsPaletteSymbolsCache)first).Compare((SymbolsPaletteSymbolsCache)second));
        }

        /// <summary>
        /// override object.Equals
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            // Unlike the static overload, an object of another type returns false here instead of
            // throwing.
            return (second is SymbolsPaletteSymbolsCache && this.Compare((SymbolsPaletteSymbolsCache)second));
        }

        /// <summary>
        /// ==
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator ==(SymbolsPaletteSymbolsCache first, SymbolsPaletteSymbolsCache second)
        {
            // Both operators go through the static Equals, whose object-typed parameters compare
            // against null by reference, so the null checks do not call these operators again.
            return Equals(first, second);
        }

        /// <summary>
        /// !=
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator !=(SymbolsPaletteSymbolsCache first, SymbolsPaletteSymbolsCache second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Folds each item's hash in enumeration order: with items hashing 5 and 2, 7 * 3 ^ 5 =
            // 21 ^ 5 = 16, then 16 * 3 ^ 2 = 48 ^ 2 = 50, because * binds tighter than ^.
            const int multiplier = 3;

            int hashValue = 7;

            foreach (SymbolsPaletteSymbolsCacheDrawablesItem item in this.Drawables)
            {
                hashValue = hashValue * multiplier ^ item.GetHashCode();
            }

            return hashValue;
        }

        #endregion

        #region Load / Save Methods

        /// <summary>
        /// FileName refering to actual CalcFileName
        /// </summary>
        [XmlIgnore]
        public static string CalcFileName
        {
            // Shared by every instance and read by the constructor as the settings file name.
            get { return SymbolsPaletteSymbolsCache._fileName; }
            internal set
            {
                // _fileName is set first, so a singleton created by the next step already receives
                // the new name through its base constructor.
                _fileName = value;

                // Also pushes the name into the singleton's SettingsFullFileName, creating the
                // singleton if none exists yet.
                SymbolsPaletteSymbolsCache.Instance.SettingsFullFileName = value;
            }
        }

        /// <summary>
        /// fileName refering to actual FileName
        /// </summary>
        [XmlIgnore]
        public string InternalFileName
        {
            get { return CalcFileName; }
            // Changes the static name shared by every instance but, unlike the CalcFileName
            // setter, leaves the singleton's SettingsFullFileName as it was.
            set { _fileName = value; }
        }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="fileName"></param>
        [Obsolete("Obsolete")]
        public SymbolsPaletteSymbolsCache Load(string fileName)
        {
            SymbolsPaletteSymbolsCache instance = null;

            // A blank name returns null without touching the static name or the singleton.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return instance;
            }

            // Set before reading because FromXmlFile takes its file name from CalcFileName.
            CalcFileName = fileName;

            string fullFileName = CalcFileName;

            // A missing file leaves instance null and that null becomes the singleton, so the next
            // Instance read builds a default cache.
            if (ConfigsBase.FileExists(fullFileName))
            {
                // FromXmlFile already sets the version, the snapshot and the singleton; the steps
                // below set them again on the same object.
                instance = FromXmlFile(fullFileName, true);
            }

            if (instance != null)
            {
                instance.SettingsVersion = _settingsVersion;
                instance?.MakeSaveCopy();
            }

            SymbolsPaletteSymbolsCache._instance = instance;

            return instance;
        }

        /// <summary>
        /// SaveToFile
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="forceSave"></param>
        [Obsolete("Obsolete")]
        public void Save(string fileName, bool forceSave = false)
        {
            // The given name becomes the shared static name before anything is written.
            CalcFileName = fileName;

            // An empty name skips the write; the static name has still been changed.
            if (!string.IsNullOrEmpty(CalcFileName))
            {
                ToXmlFileInternal(CalcFileName, false, forceSave);
            }
        }

        /// <summary>
        /// FromXmlFile
        /// </summary>
        /// <param name="fileName"></param>
        [Obsolete("Obsolete")]
        public SymbolsPaletteSymbolsCache FromXmlFile(string fileName, bool calledFromLoad = false)
        {
            SymbolsPaletteSymbolsCache mySetting = null;
            try
            {
                int currentVersion = _settingsVersion;

                bool wasNew = false;

                if (ConfigsBase.FileExists(fileName))
                {
                    int version = ConfigsBase.GetVersion(fileName, _settingsVersion, XmlSerializationIndex.DefaultIndex);
                    // Deserialises through the generic helper of the base class.
                    mySetting = FromXmlFile<SymbolsPaletteSymbolsCache>(fileName, false);
                }
                else
                {
                    // When the file is absent a default cache is created and written out right
                    // below.
                    mySetting = new SymbolsPaletteSymbolsCache() { SettingsFullFileName = CalcFileName };
                    wasNew = true;
                }

                // The chained assignment replaces the fileName argument with the static
                // CalcFileName, so the file read and the file recorded can differ unless the
                // caller set CalcFileName first, as Load does.
                mySetting.SettingsFullFileName = fileName = CalcFileName;
                mySetting.SettingsVersion = _settingsVersion;

                if (wasNew == true)
                {
                    // forceSave writes the new default file regardless of the snapshot comparison.
                    mySetting.Save(fileName, true);
                }
                
                // The snapshot is taken after any save, so the freshly read cache starts with no
                // changes.
                mySetting.MakeSaveCopy();

                // The result becomes the singleton that Instance returns.
                SymbolsPaletteSymbolsCache._instance = mySetting;

                return mySetting;
            }
            catch (Exception ex)
            {
                // Any failure, including a rethrown save error, returns null and leaves the
                // singleton as it was.
                mySetting = null;
            }

            return mySetting;
        }

        /// <summary>
        /// ToXmlFileInternal
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="setAccessToAll"></param>
        /// <param name="forceSave"></param>
        [Obsolete("Obsolete")]
        public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
        {
            // The current settings version is stamped on every write attempt, even one that is
            // skipped.
            SettingsVersion = _settingsVersion;

            // Writes only when forced or when the content differs from the last snapshot; a null
            // snapshot counts as different.
            if (forceSave || this != _saveCopy)
            {
                try
                {
                    this.ToXmlFile<SymbolsPaletteSymbolsCache>(this, fileName);

                    // A new snapshot after a successful write turns the next unchanged save into a
                    // no-op.
                    MakeSaveCopy();
                }
                catch (Exception ex)
                {
                    // The error is logged and rethrown, so callers see the failure; FromXmlFile
                    // turns it into a null result.
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
            }
        }

        #endregion

        #region Download / Sync_ ConfigsBase overrides

        /// <summary>
        /// GetAdditionalSettingFiles
        /// </summary>
        /// <param name="additionalSettingFiles"></param>
        /// <param name="forDownload"></param>
        /// <returns></returns>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            // Reports no extra files to fetch and leaves the list as given.
            bool bIsSomethingToDownload = false;

            return bIsSomethingToDownload;
        }

        #endregion
    }
}
