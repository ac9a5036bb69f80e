/*
 * Writes objects as XML to files or strings with XmlSerializer and reads them back. Saving picks
 * the serializer from the object's runtime type, and loading uses the type the caller supplies, so
 * that type must match the saved root element.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace FenroNor.PlantReporterCommon.Revisions
{
    public static class UtilSerialize
    {
        /// <summary>
        /// FileMode.Create replaces an existing file. The stream is closed in finally even when
        /// serialization throws, and exceptions reach the caller unchanged.
        /// </summary>
        public static void SaveToXml(object obj, string path)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(path, FileMode.Create);
                XmlSerializer ser = new XmlSerializer(obj.GetType());
                ser.Serialize(fs, obj);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Opens the file read-only, and a missing file throws. The result is an object that the
        /// caller must cast to the type it passed.
        /// </summary>
        public static object LoadFromXml(string path, Type type)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(path, FileMode.Open, FileAccess.Read);

                XmlSerializer ser = new XmlSerializer(type);
                return ser.Deserialize(fs);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Serializes through a StringWriter, so the XML declaration in the returned string names
        /// UTF-16 as its encoding.
        /// </summary>
        public static string SaveToString(object obj)
        {
            StringWriter strWriter = new StringWriter();
            try
            {
                XmlSerializer ser = new XmlSerializer(obj.GetType());
                ser.Serialize(strWriter, obj);
                return strWriter.ToString();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                strWriter.Close();
            }
        }

        /// <summary>
        /// Reads the XML from memory. Input that does not match the given type throws from
        /// Deserialize.
        /// </summary>
        public static object LoadFromString(string stringObject, Type type)
        {
            StringReader strReader = null;
            try
            {
                strReader = new StringReader(stringObject);
                XmlSerializer ser = new XmlSerializer(type);
                return ser.Deserialize(strReader);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (strReader != null) strReader.Close();
            }
        }

    }
}
