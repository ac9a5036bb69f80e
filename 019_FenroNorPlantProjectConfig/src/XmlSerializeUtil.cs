using System;
using System.Globalization;
using System.Xml.Linq;

namespace FenroNor.PlantProjectConfig
{
    /// <summary>
    /// Defines simple static helper methods for easier typed access on <see cref="System.Xml.Linq.XElement"/> attributes and child elements.
    /// </summary>
    public static class XmlSerializeUtil
    {
        #region Extensions on XElement

        #region Extensions on XElement Attributes
        /// <summary>
        /// Gets the typed XElement attribute value.
        /// Retrieves a value prepresented by <see cref="bool"/>.
        /// </summary>
        /// <param name="data"><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed attribute as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if attribute not found.</param>
        /// <returns>Typed value.</returns>
        public static bool GetBoolAttribute(this XElement data, string key, bool defaultValue)
        {
            // Falls back to the default only when the attribute is absent. A present but empty or
            // unreadable value throws FormatException, for example "" or "1"; "True" and " false "
            // are accepted.
            bool retValue = defaultValue;
            XAttribute attr = data.Attribute(key);
            if (attr != null)
            {
                retValue = Convert.ToBoolean(attr.Value);
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement attribute value.
        /// Retrieves a value prepresented by <see cref="short"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed attribute as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if attribute not found.</param>
        /// <returns>Typed value.</returns>
        public static short GetShortAttribute(this XElement data, string key, short defaultValue)
        {
            short retValue = defaultValue;
            XAttribute attr = data.Attribute(key);
            if (attr != null)
            {
                // Values outside -32768..32767 throw OverflowException; non-numeric text throws
                // FormatException.
                retValue = Convert.ToInt16(attr.Value);
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement attribute value.
        /// Retrieves a value prepresented by <see cref="int"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed attribute as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if attribute not found.</param>
        /// <returns>Typed value.</returns>
        public static int GetIntAttribute(this XElement data, string key, int defaultValue)
        {
            int retValue = defaultValue;
            XAttribute attr = data.Attribute(key);
            if (attr != null)
            {
                retValue = Convert.ToInt32(attr.Value);
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement attribute value.
        /// Retrieves a value prepresented by <see cref="long"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed attribute as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if attribute not found.</param>
        /// <returns>Typed value.</returns>
        public static long GetLongAttribute(this XElement data, string key, Int64 defaultValue)
        {
            long retValue = defaultValue;
            XAttribute attr = data.Attribute(key);
            if (attr != null)
            {
                retValue = Convert.ToInt64(attr.Value);
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement attribute value.
        /// Retrieves a value prepresented by <see cref="double"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed attribute as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if attribute not found.</param>
        /// <returns>Typed value.</returns>
        public static double GetDoubleAttribute(this XElement data, string key, double defaultValue)
        {
            double retValue = defaultValue;
            XAttribute attr = data.Attribute(key);
            if (attr != null)
            {
                // Parsed with the invariant culture, so "1.5" reads as 1.5 on every machine.
                retValue = Convert.ToDouble(attr.Value, CultureInfo.InvariantCulture);
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement attribute value.
        /// Retrieves a value prepresented by <see cref="string"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed attribute as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if attribute not found.</param>
        /// <returns>Typed value.</returns>
        public static string GetStringAttribute(this XElement data, string key, string defaultValue)
        {
            string retValue = defaultValue;
            XAttribute attr = data.Attribute(key);
            if (attr != null)
            {
                // A present but empty attribute returns "", not the default.
                retValue = attr.Value;
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement attribute value.
        /// Retrieves a value prepresented by a <see cref="char"/> value stored as <see cref="int"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed attribute as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if attribute not found.</param>
        /// <returns>Typed value.</returns>
        public static char GetCharAttribute(this XElement data, string key, char defaultValue)
        {
            char retValue = defaultValue;
            XAttribute attr = data.Attribute(key);
            if (attr != null)
            {
                // The character is stored as its numeric code: "65" gives 'A'. Codes outside
                // 0..65535 throw OverflowException.
                retValue = Convert.ToChar(Convert.ToInt32(attr.Value));
            }
            return retValue;
        }
        #endregion

        #region Extensions on XElement
        /// <summary>
        /// Gets the typed XElement child element value.
        /// Retrieves a value prepresented by <see cref="bool"/>.
        /// </summary>
        /// <param name="data"><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed child element as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if child element not found.</param>
        /// <returns>Typed value.</returns>
        public static bool GetBoolValue(this XElement data, string key, bool defaultValue)
        {
            bool retValue = defaultValue;
            // Only the first direct child with this name is read. Its Value joins the text of all
            // its descendants.
            XElement value = data.Element(key);
            if (value != null)
            {
                // Same rule as for attributes: a present but empty element throws FormatException
                // instead of returning the default.
                retValue = Convert.ToBoolean(value.Value);
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement child element value.
        /// Retrieves a value prepresented by <see cref="short"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed child element as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if child element not found.</param>
        /// <returns>Typed value.</returns>
        public static short GetShortValue(this XElement data, string key, short defaultValue)
        {
            short retValue = defaultValue;
            XElement value = data.Element(key);
            if (value != null)
            {
                retValue = Convert.ToInt16(value.Value);
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement child element value.
        /// Retrieves a value prepresented by <see cref="int"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed child element as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if child element not found.</param>
        /// <returns>Typed value.</returns>
        public static int GetIntValue(this XElement data, string key, int defaultValue)
        {
            int retValue = defaultValue;
            XElement value = data.Element(key);
            if (value != null)
            {
                retValue = Convert.ToInt32(value.Value);
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement child element value.
        /// Retrieves a value prepresented by <see cref="long"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed child element as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if child element not found.</param>
        /// <returns>Typed value.</returns>
        public static long GetLongValue(this XElement data, string key, long defaultValue)
        {
            long retValue = defaultValue;
            XElement value = data.Element(key);
            if (value != null)
            {
                retValue = Convert.ToInt64(value.Value);
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement child element value.
        /// Retrieves a value prepresented by <see cref="double"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed child element as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if child element not found.</param>
        /// <returns>Typed value.</returns>
        public static double GetDoubleValue(this XElement data, string key, double defaultValue)
        {
            double retValue = defaultValue;
            XElement value = data.Element(key);
            if (value != null)
            {
                // Parsed with the invariant culture, as for GetDoubleAttribute.
                retValue = Convert.ToDouble(value.Value, CultureInfo.InvariantCulture);
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement child element value.
        /// Retrieves a value prepresented by <see cref="string"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed child element as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if child element not found.</param>
        /// <returns>Typed value.</returns>
        public static string GetStringValue(this XElement data, string key, string defaultValue)
        {
            string retValue = defaultValue;
            XElement value = data.Element(key);
            if (value != null)
            {
                // An empty element returns "", not the default.
                retValue = value.Value;
            }
            return retValue;
        }

        /// <summary>
        /// Gets the typed XElement child element value.
        /// Retrieves a value prepresented by a <see cref="char"/> value stored as <see cref="int"/>.
        /// </summary>
        /// <param name="data">><see cref="XElement"/>.</param>
        /// <param name="key">Name of typed child element as <see cref="string"/>.</param>
        /// <param name="defaultValue">Default value if child element not found.</param>
        /// <returns>Typed value.</returns>
        public static char GetCharValue(this XElement data, string key, char defaultValue)
        {
            char retValue = defaultValue;
            XElement value = data.Element(key);
            if (value != null)
            {
                // The element holds the character code, e.g. "65" gives 'A'. Codes outside
                // 0..65535 throw OverflowException.
                retValue = Convert.ToChar(Convert.ToInt32(value.Value));
            }
            return retValue;
        }
        #endregion
        #endregion
    }
}
