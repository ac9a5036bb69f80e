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
    /// Top level c-sharp class for SVG (Compound) valve images for 
    /// a body and actuator combination.
    /// This class is used for both internal memory representation
    /// and as the encoding for the symbol images file
    /// </summary>
    [XmlRoot("PIDControlValvePreview")]
    public class PIDControlValvePreview
    {
        /// <summary>
        /// Each access calls LogHelper.Log() again instead of caching the logger.
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer when reading the symbol images file.
        /// </summary>
        public PIDControlValvePreview()
        {
        }

        public PIDControlValvePreview(string bodyClassName, string actuatorClassName, string imageData)
        {
            BodyClassName = bodyClassName;
            ActuatorClassName = actuatorClassName;
            ImageData = imageData;
        }

        /// <summary>
        /// Symbol Class name
        /// </summary>
        [XmlAttribute("body")]
        public string BodyClassName { get; set; }

        /// <summary>
        /// Symbol Class name
        /// </summary>
        [XmlAttribute("actuator")]
        public string ActuatorClassName { get; set; }

        /// <summary>
        /// Base64 encoding of SVG text
        /// </summary>
        [XmlElement("ImageData")]
        public string ImageData { get; set; }

        /// <summary>
        /// Create an independent deep copy. Note that this is for deep copies
        /// of normal data (i.e. non UI) such as loading and saving.
        /// </summary>
        /// <returns>cloned PIDControlValvePreview Object</returns>
        public PIDControlValvePreview Clone()
        {
            var other = new PIDControlValvePreview();
            other.AssignFrom(this);
            return other;
        }

        /// <summary>
        /// Deep copy from another class. Note that this is for deep copies of
        /// normal data (i.e. non UI) such as loading and saving.
        /// </summary>
        /// <param name="src">a PIDControlValvePreview Class</param>
        public void AssignFrom(PIDControlValvePreview src)
        {
            // Calls StringCopy on each source property, so src must not be null.
            BodyClassName = src.BodyClassName.StringCopy();
            ActuatorClassName = src.ActuatorClassName.StringCopy();
            ImageData = src.ImageData.StringCopy();
        }

        /// <summary>
        /// Convert object to a text representation (for debugging).
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"{base.ToString()} <{BodyClassName}>, <{ActuatorClassName}>, ImageData length <{ImageData?.Length ?? 0}> (V1)>";
        }

        /// <summary>
        /// Compare if this Valve Preview Class has the same contents as another class.
        /// </summary>
        /// <param name="second">second Valve Preview class</param>
        /// <returns>True if classes have the same contents</returns>
        public bool Compare(PIDControlValvePreview second)
        {
            if (second == null)
            {
                return false;
            }

            // Equality compares the body name, the actuator name and the image data exactly, using
            // case-sensitive ordinal string comparison.
            if (BodyClassName != second.BodyClassName ||
                ActuatorClassName != second.ActuatorClassName ||
                ImageData != second.ImageData)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares two Valve Preview objects
        /// </summary>
        /// <param name="first">first Valve Preview class or null</param>
        /// <param name="second">second Valve Preview class or null</param>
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
            return ((PIDControlValvePreview)first).Compare((PIDControlValvePreview)second);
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

            // Unlike the static Equals, a foreign type here returns false instead of throwing.
            return (second is PIDControlValvePreview otherPreview) && Compare(otherPreview);
        }

        /// <summary>
        /// Compares two Valve Preview objects
        /// </summary>
        /// <param name="first">first Valve Preview class or null</param>
        /// <param name="second">second Valve Preview class or null</param>
        /// <returns>true if both objects are null or have the same content</returns>
        public static bool operator ==(PIDControlValvePreview first, PIDControlValvePreview second)
        {
            return Equals(first, second);
        }

        /// <summary>
        /// Compares two Valve Preview objects
        /// </summary>
        /// <param name="first">object being compared against</param>
        /// <param name="second">second object being compared against</param>
        /// <returns>false if both objects are null or have the same content</returns>
        public static bool operator !=(PIDControlValvePreview first, PIDControlValvePreview second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Overridden hash code. Note there are other, static methods.
        /// <see cref="Equals(object, object)"/> and operators <see cref="operator =="/>
        /// and <see cref="operator !="/>.
        /// </summary>
        /// <returns>hash code of this object</returns>
        public override int GetHashCode()
        {
            const int Prime = 3;
            int hash = unchecked(7 * Prime);

            // When a field is null, the lifted XOR gives null and '?? 0' resets the running hash
            // to 0, dropping the fields combined so far.
            hash = (hash ^ BodyClassName?.GetHashCode()) ?? 0;
            hash *= Prime;

            hash = (hash ^ ActuatorClassName?.GetHashCode()) ?? 0;
            hash *= Prime;

            hash = (hash ^ ImageData?.GetHashCode()) ?? 0;

            return hash;
        }
    }
}
