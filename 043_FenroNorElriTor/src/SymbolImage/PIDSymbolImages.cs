/*
 * Keeps image data for symbols, keyed by class and style name, and preview images for pairs of
 * body and actuator class names. It stores both, together with a fingerprint string, as XML inside
 * a project's zip archive. A loaded or saved set holds a deep copy of itself in SaveCopy.
 * HasChanges and the save path compare the live set against that copy through the overloaded
 * operators and Compare. All name lookups use ordinal comparison, and preview lookups treat null
 * and empty names as the same.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.PlantToolsCommon;
using log4net;
using System.Xml.Serialization;

namespace FenroNor.ElriTor.SymbolImage
{
    [XmlRoot("PIDSymbolImages")]
    public class PIDSymbolImages : BaseSettingsRaw
    {
        public const string PIDSymbolImagesConfigurationFile = "PIDSymbolImages.xml";
        public const string PIDSymbolImagesFolder = "BradaTra";

        public static readonly int _settingsVersion = 1;
        public static readonly Guid SettingsId = new Guid("a7f6d5c4-3b2a-4e1d-9c8b-0f1e2d3c4b5a");

        private PIDSymbolImages _saveCopy = null;

        private static ILog Log => PlantToolLogger.LogHelper.Log();

        private static PIDSymbolImages _instance = null;

        private List<PIDSymbolImage> _symbolImages = new List<PIDSymbolImage>();
        private List<PIDControlValvePreview> _controlValvePreviews = new List<PIDControlValvePreview>();

        public PIDSymbolImages() { }

        /// <summary>
        /// Creates an empty set on first read. The internal setter lets code in the same assembly
        /// replace the shared set.
        /// </summary>
        public static PIDSymbolImages Instance
        {
            get
            {
                if (_instance == null) { _instance = new PIDSymbolImages();}
                return _instance;
            }

            internal set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// The fingerprint takes part in Compare and GetHashCode, so changing only this value makes
        /// the set differ from its save copy.
        /// </summary>
        [XmlElement("StyleCacheFingerprint")]
        public string StyleCacheFingerprint { get; set; }

        /// <summary>
        /// Never returns null: a null backing field or a null assignment is replaced by an empty
        /// list.
        /// </summary>
        [XmlElement("PIDSymbolImage", typeof(PIDSymbolImage))]
        public List<PIDSymbolImage> SymbolImages
        {
            get
            {
                if (_symbolImages == null) { _symbolImages = new List<PIDSymbolImage>(); }

                return _symbolImages;
            }

            set
            {
                _symbolImages = value ?? new List<PIDSymbolImage>();
            }
        }

        /// <summary>
        /// The static ordinal string.Equals is null-safe, so a null className matches entries whose
        /// ClassName is null. Returns the first match, or null when nothing matches.
        /// </summary>
        public PIDSymbolImage this[string className] => SymbolImages?.FirstOrDefault(o => string.Equals(o.ClassName, className, StringComparison.Ordinal));

        /// <summary>
        /// Matches on both class and style names, using the same null-safe ordinal comparison as
        /// the single-key indexer.
        /// </summary>
        public PIDSymbolImage this[string className, string styleName] => SymbolImages?.FirstOrDefault(o => string.Equals(o.ClassName, className, StringComparison.Ordinal) && string.Equals(o.StyleName, styleName, StringComparison.Ordinal));

        /// <summary>
        /// Works as an upsert keyed on class and style. An existing entry keeps its place in the
        /// list and only receives the new imageData, so this method yields at most one image per
        /// class and style.
        /// </summary>
        public void AddSymbolImage(string className, string styleName, string imageData)
        {
            var symbolImage = SymbolImages?.FirstOrDefault(o => string.Equals(o.ClassName, className, StringComparison.Ordinal) && string.Equals(o.StyleName, styleName, StringComparison.Ordinal));
            if (symbolImage == null)
            {
                symbolImage = new PIDSymbolImage();
                SymbolImages.Add(symbolImage);
            }

            symbolImage.ClassName = className;
            symbolImage.StyleName = styleName;
            symbolImage.ImageData = imageData;
        }

        [XmlElement("PIDControlValvePreview", typeof(PIDControlValvePreview))]
        public List<PIDControlValvePreview> ControlValvePreviews
        {
            get
            {
                if (_controlValvePreviews == null)
                {
                    _controlValvePreviews = new List<PIDControlValvePreview>();
                }

                return _controlValvePreviews;
            }

            set
            {
                _controlValvePreviews = value ?? new List<PIDControlValvePreview>();
            }
        }

        /// <summary>
        /// Null on either side is treated as an empty string. A request with a null body name
        /// therefore finds a preview stored with an empty one, and the reverse also holds.
        /// </summary>
        public PIDControlValvePreview GetControlValvePreview(string bodyClassName, string actuatorClassName)
        {
            return ControlValvePreviews?.FirstOrDefault(
                o => string.Equals(o.BodyClassName ?? string.Empty, bodyClassName ?? string.Empty, StringComparison.Ordinal) &&
                     string.Equals(o.ActuatorClassName ?? string.Empty, actuatorClassName ?? string.Empty, StringComparison.Ordinal));
        }

        /// <summary>
        /// Replaces the image of an existing pair or appends a new preview. Names are stored with
        /// null turned into empty, so lookups and sorting see consistent values.
        /// </summary>
        public void SetControlValvePreview(string bodyClassName, string actuatorClassName, string imageData)
        {
            var preview = GetControlValvePreview(bodyClassName, actuatorClassName);

            if (preview == null)
            {
                preview = new PIDControlValvePreview();
                ControlValvePreviews.Add(preview);
            }

            preview.BodyClassName = bodyClassName ?? string.Empty;
            preview.ActuatorClassName = actuatorClassName ?? string.Empty;
            preview.ImageData = imageData;
        }

        //----------------
        #region more Properties
        //----------------
        [XmlIgnore]
        public PIDSymbolImages SaveCopy
        {
            get
            {
                return _saveCopy;
            }

            set
            {
                _saveCopy = value;
            }
        }

        [XmlIgnore]
        public bool HasSymbolImages
        {
            get
            {
                return SymbolImages != null && SymbolImages.Count > 0;
            }
        }

        [XmlIgnore]
        public bool HasControlValvePreviews
        {
            get
            {
                return ControlValvePreviews != null && ControlValvePreviews.Count > 0;
            }
        }
        #endregion more Properties

        //-------------------
        #region Functions
        //-------------------
        public bool HasChanges()
        {
            // True when no save copy exists yet or when Compare finds a difference.
            return this != SaveCopy;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public PIDSymbolImages Clone(bool makeSaveCopy = false)
        {
            var tar = new PIDSymbolImages();
            tar.AssignFrom(this, makeSaveCopy);
            return tar;
        }

        /// <summary>
        /// Symbol images are rebuilt through AddSymbolImage, so entries in src that share a class
        /// and style collapse into one that holds the last image. Previews are added through their
        /// own Clone without that merging. Exceptions are logged and not rethrown, so the set may
        /// be left only partly copied.
        /// </summary>
        public void AssignFrom(PIDSymbolImages src, bool makeSaveCopy = false)
        {
            try
            {
                SymbolImages = new List<PIDSymbolImage>();
                if (src.SymbolImages != null)
                {
                    foreach (var symbol in src.SymbolImages)
                    {
                        var styleName = symbol.StyleName.StringCopy();
                        var className = symbol.ClassName.StringCopy();
                        var imageData = symbol.ImageData.StringCopy();
                        AddSymbolImage(className, styleName, imageData);
                    }
                }

                ControlValvePreviews = new List<PIDControlValvePreview>();
                if (src.ControlValvePreviews != null)
                {
                    foreach (var preview in src.ControlValvePreviews)
                    {
                        ControlValvePreviews.Add(preview.Clone());
                    }
                }

                StyleCacheFingerprint = src.StyleCacheFingerprint.StringCopy();

                FileName = src.FileName.StringCopy();
                SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// The fingerprint is compared first, using ordinal equality. Then, for images and for
        /// previews, the counts must match and every item in second must find its key here and
        /// compare equal under that type's != operator. Order is ignored.
        /// </summary>
        public bool Compare(PIDSymbolImages second)
        {
            if (second == null) return false;

            if (StyleCacheFingerprint != second.StyleCacheFingerprint) return false;

            if (HasSymbolImages != second.HasSymbolImages) return false;
            if (SymbolImages != null && second.SymbolImages != null)
            {
                var symbolCount = SymbolImages.Count;
                var secondSymbolCount = second.SymbolImages.Count;
                if (symbolCount != secondSymbolCount)
                {
                    return false;
                }

                foreach (var secondSymbolImage in second.SymbolImages)
                {
                    var symbolImage = SymbolImages.FirstOrDefault(o => string.Equals(o.ClassName, secondSymbolImage.ClassName, StringComparison.Ordinal) && string.Equals(o.StyleName, secondSymbolImage.StyleName, StringComparison.Ordinal));
                    if (secondSymbolImage != symbolImage)
                    {
                        return false;
                    }
                }
            }

            if (HasControlValvePreviews != second.HasControlValvePreviews) return false;
            if (ControlValvePreviews != null && second.ControlValvePreviews != null)
            {
                var previewCount = ControlValvePreviews.Count;
                var secondPreviewCount = second.ControlValvePreviews.Count;
                if (previewCount != secondPreviewCount)
                {
                    return false;
                }

                foreach (var secondPreview in second.ControlValvePreviews)
                {
                    // Uses GetControlValvePreview, so null and empty names in second match either
                    // form stored here.
                    var preview = GetControlValvePreview(secondPreview.BodyClassName, secondPreview.ActuatorClassName);
                    if (secondPreview != preview)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static bool Equals(Object first, Object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            // Backs the == and != operators. Two nulls are equal and one null is unequal.
            // Otherwise both arguments are cast to PIDSymbolImages, so any other type throws
            // InvalidCastException.
            return ((PIDSymbolImages)first).Compare((PIDSymbolImages)second);
        }

        public override bool Equals(Object second)
        {
            if (second == null) return false;
            var second1 = second as PIDSymbolImages;
            return second1 != null && Compare(second1);
        }
        public static bool operator ==(PIDSymbolImages first, PIDSymbolImages second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(PIDSymbolImages first, PIDSymbolImages second)
        {
            return !(Equals(first, second));
        }

        /// <summary>
        /// Starts from 21 XOR the fingerprint hash, or 0 when the fingerprint is null. It then
        /// folds each image hash and each preview hash in list order as result*3 XOR hash. With a
        /// null fingerprint and empty lists, the result is 0.
        /// </summary>
        public override int GetHashCode()
        {
            var result = 7;

            var fieldHash = (result * 3) ^ StyleCacheFingerprint?.GetHashCode();
            result = fieldHash ?? 0;

            if (SymbolImages != null)
            {
                foreach (var symbolImage in SymbolImages)
                {
                    result = (result * 3) ^ (symbolImage != null ? symbolImage.GetHashCode() : 0);
                }
            }

            if (ControlValvePreviews != null)
            {
                foreach (var preview in ControlValvePreviews)
                {
                    result = (result * 3) ^ (preview != null ? preview.GetHashCode() : 0);
                }
            }

            return result;
        }
        #endregion Functions

        //-------------------
        #region Load, Save
        //-------------------

        [XmlIgnore]
        public bool IsLoaded { get; private set; }
        /// <summary>
        /// Reads a new set from the named zip entry and leaves this instance unchanged. Returns
        /// null when the entry is absent. A loaded set is marked IsLoaded and given a save copy, so
        /// it starts with HasChanges false.
        /// </summary>
        public PIDSymbolImages Load(string fileName, string projectPath)
        {
            PIDSymbolImages PIDSymbolImages = null;
            string configFilePath = fileName;
            var zipArchiv = new PTZipFileManager(projectPath);
            if (zipArchiv.FileExists(configFilePath))
            {
                PIDSymbolImages = zipArchiv.ReadXmlFromZip<PIDSymbolImages>(configFilePath);
                PIDSymbolImages.IsLoaded = true;
                PIDSymbolImages.MakeSaveCopy();
            }
            return PIDSymbolImages;
        }

        /// <summary>
        /// Does nothing when FileName is null or empty. Otherwise it writes only on a difference
        /// from the save copy, unless forceSave is true.
        /// </summary>
        public void Save(string projectPath, bool forceSave = false)
        {
            if (!string.IsNullOrEmpty(FileName))
            {
                // Always write back in the same format
                ToXmlFileInternal(FileName, projectPath, false, forceSave);
            }
        }

        public void ToXmlFileInternal(string fileName, string projectPath, bool setAccessToAll, bool forceSave = false)
        {
            SettingsVersion = _settingsVersion;
            if (forceSave || this != _saveCopy)
            {
                try
                {
                    // Both lists are sorted for a stable file layout. Compare matches items by
                    // key, so the reordering alone does not create a difference.
                    SymbolImages = SymbolImages.OrderBy(o => o.ClassName).ThenBy(o => o.StyleName).ToList();
                    ControlValvePreviews = ControlValvePreviews.OrderBy(o => o.BodyClassName).ThenBy(o => o.ActuatorClassName).ToList();

                    var zipArchiv = new PTZipFileManager(projectPath);
                    zipArchiv.WriteXmlToZip(fileName, this);
                    // The save copy is refreshed only after the write succeeds. On failure the
                    // error is logged and rethrown, and the previous copy stays in place.
                    MakeSaveCopy();
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
            }
        }
        #endregion Load, Save
    }
}
