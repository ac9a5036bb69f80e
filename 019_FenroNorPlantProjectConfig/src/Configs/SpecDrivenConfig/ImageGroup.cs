/*
 * Holds image settings (a size, the external column that carries the image, and an image
 * directory) as an XML-serializable group with value equality, cloning and a saved copy. Size and
 * column name fall back to the DefaultImageSize and DefaultImageExternalColumnName constants
 * whenever they are blank, and the default is written back into the field on read. The directory
 * lives in static fields, so all ImageGroup instances share one path, and every constructor call
 * resets it to a folder under CommonApplicationData. ImageDirectory is the serialized form of the
 * directory, DefaultImagePath and ImageDirectoryInternal expose the internal form, and
 * PathVariablesUtilities keeps the two in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using log4net;
using Environment = System.Environment;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Utilities;


namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Holds the edited image settings
    /// 
    /// </summary>
    
    [XmlRoot(ElementName = "ImageSettings")]
    public class ImageGroup
    {
        #region Private field declarations

        /// <summary>
        /// Logger obtained from LogHelper on each access.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        public const string DefaultImageExternalColumnName = "ContentGeometryTemplate";
        public const string DefaultImageSize = "32";
        /// <summary>
        /// Null until a value is set or until the ImageSize getter writes in the default.
        /// </summary>
        private string _imageSize;
        /// <summary>
        /// Null until set or until the ImageExternalColumnName getter writes in the default.
        /// </summary>
        private string _imageExternalColumnName;
        /// <summary>
        /// Holds a copy of the saved group
        /// </summary>
        private ImageGroup _saveCopy = null;

        #endregion

        #region Constructors
        /// <summary>
        /// Static, so every ImageGroup shares one parent configuration.
        /// </summary>
        private static SpecDrivenLinkConfig.SpecDrivenLinkConfiguration _parentConfiguration = null;

        public ImageGroup()
        {
            // Every new instance, including those made by XmlSerializer or Clone, rewrites the
            // shared static directory to the Images folder under common application data,
            // replacing any path set earlier.
            DefaultImagePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "General", "Images");
        }
        /// <summary>
        /// The default constructor first resets the shared directory, and AssignFrom then
        /// overwrites it with the V9 configuration's directory.
        /// </summary>
        public ImageGroup(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src) : this()
        {
            AssignFrom(src);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A new random Guid for each instance; it is not serialized and is not part of equality.
        /// </summary>
        private System.Guid _imageGroupGuid = System.Guid.NewGuid();

        [XmlIgnore]
        public SpecDrivenLinkConfig.SpecDrivenLinkConfiguration ParentConfiguration
        {
            get { return _parentConfiguration; }
            set { _parentConfiguration = value; }
        }

        [XmlAttribute(AttributeName="ImageSize")]
        public string ImageSize
        {
            get
            {
                // A null, empty or whitespace size is replaced by "32" and stored, so this getter
                // never returns a blank value; for example, setting " " and then reading gives
                // "32".
                if (string.IsNullOrWhiteSpace(_imageSize)) { _imageSize = DefaultImageSize; }
                return _imageSize;
            }
            set { _imageSize = value; }
        }

        [XmlAttribute(AttributeName="ImageColumn")]
        public string ImageExternalColumnName
        {
            get
            {
                // A blank column name reads back as ContentGeometryTemplate and is stored in the
                // field.
                if (string.IsNullOrWhiteSpace(_imageExternalColumnName))
                {
                    _imageExternalColumnName = DefaultImageExternalColumnName;
                }
                return _imageExternalColumnName;
            }
            set { _imageExternalColumnName = value; }
        }

        /// <summary>
        /// Static change flag shared by all instances and passed by ref on each get and set of the
        /// directory.
        /// </summary>
        private static bool _hasFilePathChanges = false;
        
        private static string _defaultImagePathInternal = null;

        /// <summary>
        /// The getter returns the internal form; the setter passes the flag true to
        /// SetFileNameFormats, which fills both static fields.
        /// </summary>
        [XmlIgnore] public static string DefaultImagePath
        {
            get
            {
                return _defaultImagePathInternal;
            }
            set
            {
                PathVariablesUtilities.SetFileNameFormats(
                    value, true, out _defaultImagePath, out _defaultImagePathInternal, ref _hasFilePathChanges);
            }
        }

        /// <summary>
        /// Instance alias of the static DefaultImagePath, so setting it on one group changes the
        /// directory seen by every group.
        /// </summary>
        [XmlIgnore] public string ImageDirectoryInternal
        {
            get
            {
                return DefaultImagePath;
            }
            set
            {
                DefaultImagePath = value;
            }
        }

        private static string _defaultImagePath = null;
        
        [XmlElement(ElementName="ImagePath")]
        public string ImageDirectory
        {
            // The getter converts the stored serialized form with the flag false; the setter fills
            // both static forms from the serialized side.
            get { return PathVariablesUtilities.GetFileNameFormats(_defaultImagePath, false, ref _hasFilePathChanges); }
            set
            {
                PathVariablesUtilities.SetFileNameFormats(
                    value, false, out _defaultImagePath, out _defaultImagePathInternal, ref _hasFilePathChanges);
                
            }
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Holds the Guid for the data structure and is in encapsulated within a class to preserve the uniqueness of id
        /// </summary>
        public static readonly Guid _settingsId = Guid.Parse("74643fc6-fd13-455e-a882-632e741cd9ba");

    [XmlIgnore]
    public Guid ImageGroupGuid
    {
        get { return this._imageGroupGuid; }
        set { _imageGroupGuid = value; }
    }

    [XmlIgnore]
        public bool HasErrors
        {
            // Always false, since this group runs no validation.
            get { return false; }
        }

        /// <summary>
        /// This method is used when there is a request for the extra files that are needed for this datasource.
        /// </summary>
        /// <param name="additionalSettingFiles"></param>
        /// <returns></returns>
        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            // Always returns false and leaves the list untouched, because this group adds no
            // setting files.
            return false;
        }

        public bool Compare(ImageGroup second)
        {
            if ((object) second == null)
                return false;
            // Reads through the getters, so a blank size compares as "32" and a blank column as
            // the default name; the directory comes from the shared static fields.
            if ((this.ImageSize != second.ImageSize) || (this.ImageExternalColumnName != second.ImageExternalColumnName) || (this.ImageDirectory != second.ImageDirectory))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object): two nulls are equal and one null is not; otherwise
        /// both arguments are cast, so another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null) return false;
            if (second == null)
                return false;
            return ((ImageGroup) first).Compare((ImageGroup) second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            // Returns false for null or for a non-ImageGroup instead of throwing.
            return (second is ImageGroup) && this.Compare((ImageGroup) second);
        }

        public static bool operator ==(ImageGroup first, ImageGroup second)
        {
            // Goes through the static Equals, so two null references compare equal without being
            // dereferenced.
            return Equals(first, second);
        }

        public static bool operator !=(ImageGroup first, ImageGroup second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Folds in the same three getter values as Compare, each with multiply-by-3 then XOR,
            // starting from 21; a null value adds 0.
            return (((((7 * 3) ^
                       (this.ImageSize != null ? this.ImageSize.GetHashCode() : 0)) * 3) ^
                     (this.ImageExternalColumnName != null ? this.ImageExternalColumnName.GetHashCode() : 0)) * 3 ^
                       (this.ImageDirectory != null ? this.ImageDirectory.GetHashCode() : 0));
        }

        public ImageGroup SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// This will make a copy that can ONLY be used as the origional for comparisons after saving
        /// </summary>
        public void MakeSaveCopy()
        {
            // Stores an independent clone so that later edits can be compared against the saved
            // state.
            this.SaveCopy = Clone(true);
        }

        public ImageGroup Clone(bool makeSaveCopy = false)
        {
            // The directory is read before the new instance is built, because the constructor
            // resets the shared static path; writing it back restores that path before AssignFrom
            // copies the rest.
            var imageDirectory = this.ImageDirectory;
            var newdg = new ImageGroup();
            newdg.ImageDirectory = imageDirectory;
            newdg.AssignFrom(this, makeSaveCopy);
            return newdg;
        }

        /// <summary>
        /// Copies through the getters, so blank source values arrive as the defaults; the directory
        /// write goes to the shared static fields, not to this instance alone.
        /// </summary>
        public void AssignFrom(ImageGroup src, bool makeSaveCopy = false)
        {
            this.ImageGroupGuid = this.ImageGroupGuid;
            this.ImageSize = src.ImageSize.StringCopy();
            this.ImageExternalColumnName = src.ImageExternalColumnName.StringCopy();
            this.ImageDirectory = src.ImageDirectory.StringCopy();
        }

        /// <summary>
        /// Copies size, column and directory from the V9 configuration, and the directory again
        /// lands in the shared static fields.
        /// </summary>
        public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            this.ImageSize = src.ImageSize.StringCopy();
            this.ImageExternalColumnName = src.ImageExternalColumnName.StringCopy();
            this.ImageDirectory = src.ImageDirectory.StringCopy();
        }

        public override string ToString()
        {
            // Type name followed by the Guid and a fixed (V2) marker.
            return $"{base.ToString()} <{this.ImageGroupGuid}> (V2)>";
        }

        #endregion
    }
}
