/*
 * Saves any object to an XML file and loads one back with XmlSerializer, logging failures at debug
 * level instead of throwing. A caller therefore gets no sign of a failed save, and learns of a
 * failed load only through a null result.
 */
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolsCommon;
using log4net;
using FenroNor.PlantToolLogger;
using System;
using System.IO;
using System.Xml.Serialization;


namespace FenroNor.PlantProjectConfig.Serialization
{
    public static class UtilSerialize
    {
        private static ILog Log => LogHelper.Log();
        public static void SaveToXml(object obj, string path)
        {
            FileStream stream = null;

            try
            {
                if (obj == null || string.IsNullOrEmpty(path))
                    return;

                var direct = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(direct) && !Directory.Exists(direct))
                    Directory.CreateDirectory(direct);

                // FileMode.Create overwrites an existing file, so its old content is gone before
                // serialization begins.
                stream = new FileStream(path, FileMode.Create);
                var ser = new XmlSerializer(obj.GetType());
                ser.Serialize(stream, obj);
            }
            catch (Exception exe)
            {
                Log.Debug(exe.Message, exe);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        public static object LoadFromXml(string path, Type type)
        {
            FileStream stream = null;
            object obj = null;

            try
            {
                // A null type, an empty path, a missing file or XML that does not match the type
                // all end in a null return.
                if (type == null || string.IsNullOrEmpty(path))
                    return obj;

                stream = new FileStream(path, FileMode.Open, FileAccess.Read);
                var ser = new XmlSerializer(type);
                obj = ser.Deserialize(stream);
                return obj;
            }
            catch (Exception e)
            {
                Log.Debug(e.Message, e);
                obj = null;
                return obj;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
    }


}
