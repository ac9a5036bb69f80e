/*
 * Holds one custom palette symbol's settings and serializes them to XML: an identifier, a display
 * name, a flag, and one image path each for the dark and light colour schemes. Each path is kept
 * in two forms that PathVariablesUtilities fills together, plus a cached Image that is cleared
 * whenever that path changes. GetSymbolImage picks a scheme's path, checks that the file exists
 * through SymbolsPaletteIO, loads it once and caches it through SetSymbolImage. Clone, AssignFrom,
 * Compare, the equality operators and GetHashCode all work on the same five serialized values and
 * never on the cached images.
 */
using System;
using System.Drawing;
using System.Linq;

using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig {
    /// <summary>
    /// When an instance is serialized on its own, XmlRoot names the root element
    /// CustomSymbolProperty.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("CustomSymbolProperty")]
    public class SymbolsPaletteCustomSymbolProperty {

        private string _identifier;
        private SymbolsPaletteCustomSymbolProperty _saveCopy;

        /// <summary>
        /// One flag is shared by the dark and light paths, because every PathVariablesUtilities
        /// call for either path receives it by ref.
        /// </summary>
        private bool _hasFilePathChanges;

        /// <summary>
        /// Every setter of either dark property writes both fields in one SetFileNameFormats call.
        /// The Internal setter passes true and the public setter passes false.
        /// </summary>
        private string _darkPathSymbolInternal;
        private string _darkPathSymbol;

        private string _lightPathSymbolInternal;
        private string _lightPathSymbol;

        /// <summary>
        /// Gets the logger for the current type.
        /// </summary>
        private static log4net.ILog Log {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        /// <summary>
        /// This attribute is written only when it is false, because of
        /// ShouldSerializeUseIdentImages. A file without the attribute therefore reads back as the
        /// default true.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("useIdent")]
        public bool UseIdentImages { get; set; } = true;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. It sets Identifier to an empty
        /// string rather than null.
        /// </summary>
        public SymbolsPaletteCustomSymbolProperty() {
            Identifier = String.Empty;
        }

        public SymbolsPaletteCustomSymbolProperty(string identifier) {
            Identifier = identifier;
        }

        [System.Xml.Serialization.XmlAttribute("id")]
        public string Identifier {
            get { return _identifier; }
            set { _identifier = value; }
        }

        [System.Xml.Serialization.XmlAttribute("description")]
        public string DisplayName { get; set; }


        /// <summary>
        /// XmlSerializer calls a ShouldSerializeX method by name to decide whether to write
        /// property X.
        /// </summary>
        public bool ShouldSerializeUseIdentImages() => !UseIdentImages;


        [System.Xml.Serialization.XmlIgnore]
        public string DarkPathSymbolInternal {
            get { return _darkPathSymbolInternal; }
            set { PathVariablesUtilities.SetFileNameFormats(value, true, out _darkPathSymbol, out _darkPathSymbolInternal, ref _hasFilePathChanges);
                // Clearing the cached image makes the next GetSymbolImage call for the dark scheme
                // load the new path.
                DarkPathSymbolImage = null; }
        }

        public string DarkPathSymbol {
            // This is the form XmlSerializer writes. Each read passes it through
            // GetFileNameFormats again and may touch the shared change flag.
            get { return PathVariablesUtilities.GetFileNameFormats(_darkPathSymbol, false, ref _hasFilePathChanges); }
            set { PathVariablesUtilities.SetFileNameFormats(value, false, out _darkPathSymbol, out _darkPathSymbolInternal, ref _hasFilePathChanges);
                DarkPathSymbolImage = null; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Image DarkPathSymbolImage { get; set; } = null;


        [System.Xml.Serialization.XmlIgnore]
        public string LightPathSymbolInternal {
            get { return _lightPathSymbolInternal; }
            set { PathVariablesUtilities.SetFileNameFormats(value, true, out _lightPathSymbol, out _lightPathSymbolInternal, ref _hasFilePathChanges);
                LightPathSymbolImage = null;
            }
        }

        public string LightPathSymbol {
            get { return PathVariablesUtilities.GetFileNameFormats(_lightPathSymbol, false, ref _hasFilePathChanges); }
            set { PathVariablesUtilities.SetFileNameFormats(value, false, out _lightPathSymbol, out _lightPathSymbolInternal, ref _hasFilePathChanges);
                LightPathSymbolImage = null;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Image LightPathSymbolImage { get; set; } = null;


        /// <summary>
        /// With no imagePath, the method uses the scheme's internal path only if the file exists,
        /// loads it only when nothing is cached, and caches the result. With an imagePath, it
        /// checks that path and reloads it even when an image is cached. Example: Dark with nothing
        /// cached and an existing internal path loads the file and stores it in
        /// DarkPathSymbolImage, so a second call returns the cached image without loading.
        /// </summary>
        public Image GetSymbolImage(ColorScheme colorScheme, string imagePath = null) {

            Image image = null;
            bool isInternalValue = false;
            bool imagePathEntered = !string.IsNullOrEmpty(imagePath);

            // Dark and Dark2020 share the dark path and the dark cached image. For any other
            // scheme outside these three, nothing is cached, and the result is null unless
            // imagePath is given.
            if(colorScheme == ColorScheme.Dark || colorScheme == ColorScheme.Dark2020) {

                image = DarkPathSymbolImage;

                if(string.IsNullOrEmpty(imagePath)) {
                    if(SymbolsPaletteIO.CustomImageExists(DarkPathSymbolInternal))
                        imagePath = DarkPathSymbolInternal;
                    else {
                        // This setter clears both forms of the dark path and the cached dark
                        // image. The local image variable still holds the value it read before the
                        // clear.
                        DarkPathSymbolInternal = null;
                    }
                    isInternalValue = true;
                }
            }
            else if(colorScheme == ColorScheme.Light) {

                image = LightPathSymbolImage;

                if(string.IsNullOrEmpty(imagePath)) {
                    if(SymbolsPaletteIO.CustomImageExists(LightPathSymbolInternal))
                        imagePath = LightPathSymbolInternal;
                    else {
                        LightPathSymbolInternal = null;
                    }
                    isInternalValue = true;
                }
            }

            // An explicit path always reaches this block. A scheme's own path reaches it only when
            // its cached image is null.
            if(imagePathEntered || (image == null && !string.IsNullOrEmpty(imagePath))) {
                // A path supplied by the caller has not yet been checked for existence, so it is
                // checked here. If the file is missing, the path is dropped and the previously
                // cached image is returned.
                if(!isInternalValue) {
                    if(!SymbolsPaletteIO.CustomImageExists(imagePath)) {
                        imagePath = null;
                    }
                    isInternalValue = true;
                }

                if(!string.IsNullOrEmpty(imagePath)) {
                    image = SymbolsPaletteIO.LoadCustomImage(imagePath);
                    // A loaded image replaces the cache even when it came from a caller's path,
                    // but the stored path fields stay unchanged.
                    SetSymbolImage(colorScheme, image);
                }
            }

            return image;
        }


        /// <summary>
        /// Any scheme other than Dark, Dark2020 or Light is ignored.
        /// </summary>
        public void SetSymbolImage(ColorScheme colorScheme, Image image) {
            if(colorScheme == ColorScheme.Dark || colorScheme == ColorScheme.Dark2020) {
                DarkPathSymbolImage = image;
            }
            else if(colorScheme == ColorScheme.Light) {
                LightPathSymbolImage = image;
            }
        }


        /// <summary>
        /// Indicates if any errors have occurred when deserializing the class.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool HasErrors { get { return false; } }

        /// <summary>
        /// Make a copy of the class before any changes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SymbolsPaletteCustomSymbolProperty SaveCopy {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Deep cloning this object to another instance.
        /// </summary>
        public void MakeSaveCopy() {
            // The snapshot holds only the values that AssignFrom copies, so cached images are not
            // part of it.
            SaveCopy = Clone(true);
        }


        public SymbolsPaletteCustomSymbolProperty Clone(bool makeSaveCopy = false) {
            // The copy is built empty and then filled by AssignFrom.
            var item = new SymbolsPaletteCustomSymbolProperty();
            item.AssignFrom(this, makeSaveCopy);
            return item;
        }

        /// <summary>
        /// Assign properties from another instance.
        /// </summary>
        /// <param name="src">The source instance for copying.</param>
        /// <param name="makeSaveCopy">If true, a Save copy will be assigned when assigning properties.</param>
        public void AssignFrom(SymbolsPaletteCustomSymbolProperty src, bool makeSaveCopy = false) {
            Identifier = src.Identifier.StringCopy();
            DisplayName = src.DisplayName.StringCopy();
            UseIdentImages = src.UseIdentImages;
            // Copying through the public setter rebuilds the internal path form and leaves the
            // clone's cached images empty, so the clone loads its own images.
            DarkPathSymbol = src.DarkPathSymbol.StringCopy();
            LightPathSymbol = src.LightPathSymbol.StringCopy();
        }

        public override string ToString() {
            return $"{base.ToString()}: <{Identifier}>, <{DisplayName}>";
        }

        /// <summary>
        /// Compare two objects.
        /// </summary>
        /// <param name="second">Second object for comparison.</param>
        /// <returns>False if not the same, otherwise true.</returns>
        public bool Compare(SymbolsPaletteCustomSymbolProperty second) {
            if(second == null)
                return false;

            // The dark and light paths are compared in their public form, as returned by the
            // getters.
            if (Identifier != second.Identifier
                || DisplayName != second.DisplayName
                || UseIdentImages != second.UseIdentImages
                || DarkPathSymbol != second.DarkPathSymbol
                || LightPathSymbol != second.LightPathSymbol) {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Compare two objects.
        /// </summary>
        /// <param name="first">The first class for comparison.</param>
        /// <param name="second">The second class for comparison.</param>
        /// <returns>False if not the same, otherwise true.</returns>
        public static bool Equals(object first, object second) {
            // This static method hides object.Equals(object, object). Two nulls are equal and one
            // null is unequal. Otherwise both arguments are cast to this type, which throws
            // InvalidCastException for any other type.
            if(first == null && second == null)
                return true;
            if(first == null)
                return false;
            if(second == null)
                return false;
            return ((SymbolsPaletteCustomSymbolProperty) first).Compare((SymbolsPaletteCustomSymbolProperty) second);
        }
        public override bool Equals(object second) {
            if (second == null)
                return false;
            return (second is SymbolsPaletteCustomSymbolProperty) && Compare((SymbolsPaletteCustomSymbolProperty)second);
        }
        /// <summary>
        /// Routing through the static Equals means that comparing with null does not call Compare
        /// on a null reference.
        /// </summary>
        public static bool operator ==(SymbolsPaletteCustomSymbolProperty first, SymbolsPaletteCustomSymbolProperty second) {
            return Equals(first, second);
        }
        public static bool operator !=(SymbolsPaletteCustomSymbolProperty first, SymbolsPaletteCustomSymbolProperty second) {
            return !Equals(first, second);
        }
        /// <summary>
        /// The hash uses the same five values as Compare, so instances that compare equal get equal
        /// hashes. Each step multiplies by 3 and XORs the next hash, and unchecked lets the product
        /// wrap. Example: a null Identifier gives 7*3 ^ 0 = 21.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int result = 7;
                result = (result * 3) ^ (Identifier != null ? Identifier.GetHashCode() : 0);
                result = (result * 3) ^ (DisplayName != null ? DisplayName.GetHashCode() : 0);
                result = (result * 3) ^ UseIdentImages.GetHashCode();
                result = (result * 3) ^ (DarkPathSymbol != null ? DarkPathSymbol.GetHashCode() : 0);
                result = (result * 3) ^ (LightPathSymbol != null ? LightPathSymbol.GetHashCode() : 0);
                return result;

            }
        }

    } //public class SymbolsPaletteCustomSymbolProperty

} //namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
