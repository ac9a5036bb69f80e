/*
 * Writes objects to XML files and reads them back. The usual IO, permission and serializer
 * failures become a SettingsException with a localized message, and the original exception is kept
 * as the inner exception. On Windows NT, writing can also open the saved file to everyone.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;


namespace FenroNor.PlantProjectConfig.Utilities
{
    public static class PETHelper
    {
        public static void ToXmlFileInternal(object data, string fileName, bool setAccessToAll)
        {
            try
            {
                // Creates missing folders first. A failure here surfaces as PathHelperException
                // and is rethrown with its own message.
                PathHelper.AssurePathExist(Path.GetDirectoryName(fileName));

                // Truncate empties an existing file and CreateNew makes a new one, so no bytes of
                // a longer old file remain after the new XML.
                FileMode mode = (File.Exists(fileName)) ? FileMode.Truncate : FileMode.CreateNew;
                using (FileStream writer = new FileStream(fileName, mode, FileAccess.Write))
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // Registering an empty prefix for the empty namespace stops XmlSerializer from
                    // adding its default xsi and xsd namespace declarations to the root element.
                    ns.Add(string.Empty, string.Empty);
                    XmlSerializer serializer = new XmlSerializer(data.GetType());
                    serializer.Serialize(writer, data, ns);

                    writer.Close();
                }
                // Grants the Everyone group full control on the saved file. Any failure to change
                // the access rules is ignored, since the data has already been written at this
                // point.
                if (setAccessToAll && (Environment.OSVersion.Platform == PlatformID.Win32NT))
                {
                    try
                    {
                        FileSecurity securityRules = new FileSecurity();
                        SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null); // EVERYONE
                        securityRules.AddAccessRule(new FileSystemAccessRule(sid, FileSystemRights.FullControl, AccessControlType.Allow));
                        new FileInfo(fileName).SetAccessControl(securityRules);
                    }
                    catch
                    { }
                }
            }
            catch (SecurityException ex)
            {
                throw new SettingsException(PlantToolsResources.Msg_SavePermissionRequired, ex);
            }
            catch (InvalidOperationException ex)
            {
                throw new SettingsException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex);
            }
            catch (IOException ex)
            {
                throw new SettingsException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new SettingsException(PlantToolsResources.Msg_SavePermissionRequired, ex);
            }
            catch (PathHelperException ex)
            {
                throw new SettingsException(ex.Message, ex);
            }
        }

        public static T FromXmlFile<T>(string fileName)
        {
            // An empty name is rejected before the try, so this ArgumentException reaches the
            // caller unwrapped.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(PlantToolsResources.NullOrEmptyParameter, "fileName");
            }
            try
            {
                using (FileStream reader = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    T data = (T)serializer.Deserialize(reader);
                    reader.Close();
                    return data;
                }
            }
            catch (IOException ex)
            {
                throw new SettingsException(String.Format(PlantToolsResources.Msg_SetupFileNotFound, fileName), ex);
            }
            catch (SecurityException ex)
            {
                throw new SettingsException(String.Format(PlantToolsResources.Msg_OpenPermissionRequired, fileName), ex);
            }
            catch (InvalidOperationException ex)
            {
                throw new SettingsException(String.Format(PlantToolsResources.Msg_InvalidSetupFile, fileName), ex);
            }
            
        }
    }
}
