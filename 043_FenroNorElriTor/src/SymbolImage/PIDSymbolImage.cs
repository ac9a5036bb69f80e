using System;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

/*
*  V1: Prototype version (base64(SVG) within XML file)
*  V2: First production version
*/

namespace FenroNor.ElriTor.SymbolImage
{
    /// <summary>
    /// Top level c-sharp class for SVG (Simple) symbol image for a Plant Class.
    /// This class is used for both internal memory representation
    /// and as the encoding for the symbol images file
    /// </summary>
    [XmlRoot("PIDSymbolImage")]
    public class PIDSymbolImage
    {
        /// <summary>
        /// Each access calls LogHelper.Log() again instead of caching the logger.
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();
        
        /// <summary>
        /// Property to distinguish logical values
        /// </summary>
        [XmlIgnore]
        public Guid SymbolImageGuid { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer when reading the symbol images file.
        /// </summary>
        public PIDSymbolImage()
        {
        }

        public PIDSymbolImage(string className, string styleName, string imageData)
        {
            ClassName = className;
            StyleName = styleName;
            ImageData = imageData;
        }

        /// <summary>
        /// Symbol Class name
        /// </summary>
        [XmlAttribute("class")]
        public string ClassName { get; set; }

        /// <summary>
        /// Symbol Style name
        /// </summary>
        [XmlAttribute("style")]
        public string StyleName { get; set; }

        /// <summary>
        /// Base64 encoding of SVG text
        /// </summary>
        [XmlElement("ImageData")]
        public string ImageData { get; set; }

        /// <summary>
        /// Store a copy of this image to check for changes on exit
        /// </summary>
        public PIDSymbolImage SaveCopy { get; set; } = null;

        /// <summary>
        /// Create a copy of this image to check for changes on exit
        /// </summary>
        public void MakeSaveCopy()
        {
            // The snapshot is compared later to detect edits; AssignFrom does not copy SaveCopy,
            // so a snapshot never holds a snapshot of its own.
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Create an independent deep copy. Note that this is for deep copies
        /// of normal data (i.e. non UI) such as loading and saving.
        /// </summary>
        /// <returns>cloned PIDSymbolImage Object</returns>
        public PIDSymbolImage Clone(bool makeSaveCopy = false)
        {
            var other = new PIDSymbolImage();
            other.AssignFrom(this, makeSaveCopy);
            return other;
        }

        /// <summary>
        /// Deep copy from another class. Note that this is for deep copies of
        /// normal data (i.e. non UI) such as loading and saving.
        /// </summary>
        /// <param name="src">a PIDSymbolImage Class</param>
        public void AssignFrom(PIDSymbolImage src, bool makeSaveCopy = false)
        {
            // The Guid is carried over so a clone keeps the same logical identity. The Guid is not
            // serialized and not compared, so each deserialized image gets a new one.
            SymbolImageGuid = src.SymbolImageGuid;

            ClassName = src.ClassName.StringCopy();
            StyleName = src.StyleName.StringCopy();
            ImageData = src.ImageData.StringCopy();
        }

        /// <summary>
        /// Convert object to a text representation (for debugging).
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"{base.ToString()} <{ClassName}>, <{StyleName}>, ImageData length <{ImageData?.Length ?? 0}> (V1)>";
        }

        /// <summary>
        /// Compare if this Symbol Class has the same contents as another class
        /// </summary>
        /// <param name="second">a second symbol class</param>
        /// <returns>True if classes have the same contents</returns>
        public bool Compare(PIDSymbolImage second)
        {
            if (second == null)
            {
                return false;
            }

            // Compares the class, style and image data exactly; SymbolImageGuid and SaveCopy do
            // not affect equality.
            if (ClassName != second.ClassName ||
                StyleName != second.StyleName ||
                ImageData != second.ImageData)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares two Symbol Image objects
        /// </summary>
        /// <param name="first">first symbol Image class or null</param>
        /// <param name="second">second symbol Image class or null</param>
        /// <returns>true if both objects are null or have the same content</returns>
        public static bool Equals(object first, object second)
        {
            // If both are null, then they are equal
            if (first == null && second == null)
            {
                return true;
            }

            // If at least one is null and the other is not null: Not equal
            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            // Do a deep content compare
            return ((PIDSymbolImage)first).Compare((PIDSymbolImage)second);
        }

        /// <summary>
        /// Overridden Equals method
        /// </summary>
        /// <param name="second">object being compared against</param>
        /// <returns>true if both have the same content</returns>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            // A non-PIDSymbolImage argument returns false here instead of throwing.
            return (second is PIDSymbolImage otherImage) && Compare(otherImage);
        }

        /// <summary>
        /// Compares two Symbol Image objects
        /// </summary>
        /// <param name="first">first symbol Image class or null</param>
        /// <param name="second">second symbol Image class or null</param>
        /// <returns>true if both objects are null or have the same content</returns>
        public static bool operator ==(PIDSymbolImage first, PIDSymbolImage second)
        {
            return Equals(first, second);
        }

        /// <summary>
        /// Compares two Symbol Image objects
        /// </summary>
        /// <param name="first">object being compared against</param>
        /// <param name="second">second object being compared against</param>
        /// <returns>false if both objects are null or have the same content</returns>
        public static bool operator !=(PIDSymbolImage first, PIDSymbolImage second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Overridden hash code. Note there are other, static methods. <see cref="Equals(object,object)"/> 
        /// and operators <see cref="operator=="/> and <see cref="operator!="/>.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            const int Prime = 3;
            int hash = unchecked(7 * Prime);

            // A null field makes the lifted XOR null, and '?? 0' resets the accumulated hash to 0.
            hash = (hash ^ ClassName?.GetHashCode()) ?? 0;
            hash *= Prime;

            hash = (hash ^ StyleName?.GetHashCode()) ?? 0;
            hash *= Prime;

            hash = (hash ^ ImageData?.GetHashCode()) ?? 0;

            return hash;
        }
    }
}
