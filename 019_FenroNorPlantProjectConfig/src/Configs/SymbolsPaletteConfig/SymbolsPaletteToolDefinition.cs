/*
 * Turns an AutoCAD tool palette Tool into a serializable definition: the constructor parses the
 * tool's XML and, if it holds a Macro, Initialize runs CollectData and then StoreImage for the
 * dark and light images. CollectData classifies the macro as a hyperlink or a command; for
 * commands, CollectGeneralProperties gathers the specified general properties into a Properties
 * object shared with the command object. StoreImage writes each image as a PNG named after the
 * tool id, loads it back and copies path and image to CustomObject, so it has to run after
 * CollectData has created that object. Each image path is held in two forms that the path setters
 * keep in step.
 */
using Autodesk.AutoCAD.Windows.ToolPalette;
using Autodesk.AutoCAD.Windows;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;

using AcDocument = Autodesk.AutoCAD.ApplicationServices.Document;
using XmlSerialize = FenroNor.PlantProjectConfig.XmlSerializeUtil;
using AcApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Image = System.Drawing.Image;
using ToolImage = Autodesk.AutoCAD.Windows.ToolPalette.Image;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    public class SymbolsPaletteToolDefinition
    {
        #region ### Properties ...

        /// <summary>
        /// Shared by all four path properties and handed by reference to SetFileNameFormats and
        /// GetFileNameFormats.
        /// </summary>
        private Boolean _hasFilePathChanges;

        /// <summary>
        /// Each image path is held as a pair of fields, and either of its two setters fills both of
        /// them.
        /// </summary>
        private String _darkPathSymbolInternal;
        private String _darkPathSymbol;

        private String _lightPathSymbolInternal;
        private String _lightPathSymbol;

        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Macro of the tool
        /// </summary>
        public String Macro
        {
            get;
            set;
        }

        #region ### Hyperlink ...

        /// <summary>
        /// Captures, as group hyperlink, a double-quoted text that starts with http and contains
        /// :// and follows a space or tab somewhere after the text browser". Since . does not match
        /// a newline, the whole match has to lie on one line of the macro.
        /// </summary>
        private readonly Regex _hyperlinkFromMacro = new Regex(@".*browser\"".*[ \t]\""(?<hyperlink>http.*://.*)\"".*", RegexOptions.Multiline);

        #endregion ### Hyperlink ...

        #endregion ### Properties ...

        #region ### xml properites ...

        /// <summary>
        /// Style name
        /// </summary>
        public String                       StyleName
        {
            get;
            set;
        }

        /// <summary>
        /// Unique GUID for Id
        /// </summary>
        [XmlAttribute("id")]
        public Guid                         Identifier
        {
            get;
            // A fresh Guid for every instance; the Tool constructor overwrites it with the given
            // toolId.
            set;
        } = Guid.NewGuid();

        /// <summary>
        /// Index of image in palette
        /// </summary>
        [XmlAttribute("stateImageIndex")]
        public Int32                        StateImageIndex
        {
            get;
            // Stays -1 unless set by a caller or by XML deserialization.
            set;
        } = -1;

        /// <summary>
        /// Name of tool
        /// </summary>
        [XmlAttribute("name")]
        public string Name
        {
            get;
            set;
        }

        #endregion ### xml properites ...

        #region ### .ctor ...

        /// <summary>
        /// Default constructor
        /// </summary>
        public SymbolsPaletteToolDefinition()
        { }

        /// <summary>
        /// Constructor from an existing Autodesk.AutoCAD.Windows.ToolPalette.Tool
        /// </summary>
        /// <param name="tool">The existing tool</param>
        public SymbolsPaletteToolDefinition(Guid toolId, Tool tool)
        {
            // A null tool, or one whose XML has no Macro element, leaves the instance with its
            // defaults and IsValid false.
            if (tool != null)
            {
                Identifier = toolId;
                // Only the XML for SaveFlags.UserInfo is parsed; it supplies both the Macro check
                // and the Tool element handed to CollectData.
                XDocument xDoc = XDocument.Parse(tool.GetXml(SaveFlags.UserInfo));

                // Only proceed, if tool has Macro
                if (xDoc.Descendants("Macro").FirstOrDefault() != null)
                {
                    XElement userInfo   = xDoc.Descendants("Tool").FirstOrDefault();
                    // Both images are requested at 256 by 256 pixels.
                    Size resolution     = new Size(256, 256);
                    ToolImage darkImage     = null;
                    ToolImage lightImage    = null;
                    try
                    {
                        // Any exception while fetching an image is swallowed, leaving that image
                        // null so Initialize can fall back to the other one.
                        darkImage = tool.GetImage(resolution, true);
                    }
                    catch (Exception) { }
                    try
                    {
                        lightImage = tool.GetImage(resolution, false);
                    }
                    catch (Exception) { }

                    // Initialize has to come first because CollectData creates CustomObject; Name
                    // and Description are read from the tool afterwards, and Name is then copied
                    // onto CustomObject together with the id.
                    Initialize(toolId, userInfo, darkImage, lightImage);
                    Name = tool.Name;
                    Description = tool.Description;
                    if (CustomObject != null)
                    {
                        CustomObject.Identifier = toolId;
                        CustomObject.Name = Name;
                    }
                    // Set only on this path, where a Macro element was found.
                    IsValid = true;
                }
            }
        }

        #endregion ### .ctor ...

        #region ### Initialize ...

        private void Initialize(Guid toolId, XElement userInfo, ToolImage darkImage, ToolImage lightImage)
        {
            // store general properties
            CollectData(userInfo);

            // store images
            // check path for target custom images "images" at basepath
            String path = null;
            // The images folder is looked up and created only when at least one image exists, so a
            // tool without images writes no file and leaves all path properties null.
            if (darkImage != null || lightImage != null)
            {
                path = SymbolsPaletteIO.ProjectSymbolsPaletteSettingImagesFolder;
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }
            if (darkImage != null || lightImage != null)
            {
                // Each side falls back to the other image, so a tool that yields only a light
                // image gets that picture stored both as the _Dark and the _Light file.
                StoreImage(darkImage != null ? darkImage : lightImage, path, toolId, true);
                StoreImage(lightImage != null ? lightImage : darkImage, path, toolId, false);
            }
        }

        #endregion ### Initialize ...

        #region ### Collect basic properties from userInfo ...

        /// <summary>
        /// Collect basic properties from Xlement userInfo of tool definition
        /// </summary>
        /// <param name="userInfo">userInfo element of tool definition</param>
        private void CollectData(XElement userInfo)
        {
            // Reset to None first, so that a Data element without a usable Macro is reported by
            // the warning below.
            CustomObjectType = CustomObjectType.None;

            XElement     macro  = null;
            var data = userInfo.Descendants("Data").FirstOrDefault();
            if (data != null)
            {
                // A Macro under Data/Command is preferred; Data/Macro is used only when there is
                // no Command element at all, not when Command exists without a Macro.
                var command = data.Element("Command");
                if (command != null)
                    macro = command.Element("Macro");
                else
                    macro = data.Element("Macro");
                if (macro != null)
                {
                    Macro = macro.Value;
                    // The hyperlink test wins: a macro matching _hyperlinkFromMacro becomes a
                    // hyperlink object and skips property collection.
                    if (IsHyperlink(Macro, out String hyperlinkString))
                    {
                        CustomObjectType = CustomObjectType.HyperLink;
                        CustomObject = new SymbolsPaletteCustomHyperLinkObject(hyperlinkString);
                    }
                    else
                    {
                        CustomObjectType = CustomObjectType.Command;
                        // The command object is built from this definition and filled with general
                        // properties before it is exposed as CustomObject.
                        var commandObject = new SymbolsPaletteCustomCommandObject(this);        // CustomObject
                        CollectGeneralProperties(data, commandObject);
                        CustomObject = commandObject;
                    }
                }
                if (CustomObjectType == CustomObjectType.None)
                {
                    Log.Warn($"\n--- unknown ... check it --------- start\n{data}\n--- unknown ... check it --------- end");
                }
            }
        }

        /// <summary>
        /// Created lazily by HasPropValue when the first property with unspecified false is met; it
        /// stays null if none is, and once created it is reused by all later calls.
        /// </summary>
        public Properties CustomCommandObjectProperties
        {
            get;
            set;
        }

        /// <summary>
        /// Does propertyValue - denoted by unspecified - have a property value?
        /// Side effect: initialize customCommandObjectProperties, if propertyValue has a property value
        /// </summary>
        /// <param name="data">Data element of userInfo</param>
        /// <returns>True: has property value; o/w false</returns>
        private Boolean HasPropValue(XElement data)
        {
            // hasProp holds the unspecified flag; it starts true, is passed as the third argument
            // when the attribute is read, and is returned inverted.
            Boolean hasProp = true;
            if (data != null)
            {
                var propInfo = data.Element("BasicPropInfo");
                if (propInfo != null)
                {
                    var propValue = propInfo.Element("PropValue");
                    if (propValue != null)
                    {
                        hasProp = XmlSerialize.GetBoolAttribute(propValue, "unspecified", hasProp);
                        if (!hasProp && CustomCommandObjectProperties == null)
                            CustomCommandObjectProperties = new Properties();
                    }
                }
            }
            // Returns true only when BasicPropInfo/PropValue exists and its unspecified flag reads
            // false; a null data element, a missing child element or an unspecified flag of true
            // all give false.
            return !hasProp;
        }

        /// <summary>
        /// If it the macro a hyperlink command?
        /// </summary>
        /// <param name="macro"></param>
        /// <returns></returns>
        private Boolean IsHyperlink(String macro, out String hyperlink)
        {
            // A failed match yields an empty group value, which counts as no hyperlink.
            hyperlink = _hyperlinkFromMacro.Match(macro).Groups["hyperlink"].Value;
            return !String.IsNullOrWhiteSpace(hyperlink);
        }

        /// <summary>
        /// Collect general properties and store them in command.Properties
        /// </summary>
        /// <param name="data">Data element from userInfo</param>
        /// <param name="customCommandObject">command command with a field Properties</param>
        private void CollectGeneralProperties(XElement data, SymbolsPaletteCustomCommandObject customCommandObject)
        {
            if (customCommandObject != null)
            {
                // Without a GeneralProperties element, the command object's Properties is left
                // untouched.
                var general = data.Element("GeneralProperties");
                if (general != null)
                {
                    var color = general.Element("Color");
                    // Each HasPropValue call has to come before its assignment, because that call
                    // is what creates CustomCommandObjectProperties when the first specified
                    // property is met.
                    if (HasPropValue(color))
                        CustomCommandObjectProperties.Color = new PropertyColor(color);

                    var layer = general.Element("Layer");
                    if (HasPropValue(layer))
                        CustomCommandObjectProperties.Layer = new PropertyLayer(layer);

                    var lineType = general.Element("Linetype");
                    if (HasPropValue(lineType))
                        CustomCommandObjectProperties.LineType = new PropertyLineType(lineType);

                    var lineTypeScale = general.Element("LinetypeScale");
                    if (HasPropValue(lineTypeScale))
                        CustomCommandObjectProperties.LineTypeScale = new PropertyLineTypeScale(lineTypeScale);

                    var lineWeight = general.Element("LineWeight");
                    if (HasPropValue(lineWeight))
                        CustomCommandObjectProperties.LineWeight = new PropertyLineWeight(lineWeight);

                    var transparency = general.Element("Transparency");
                    if (HasPropValue(transparency))
                        CustomCommandObjectProperties.Transparency = new PropertyTransparency(transparency);

                    var textstyle = general.Element("Textstyle");
                    if (HasPropValue(textstyle))
                        CustomCommandObjectProperties.TextStyle = new PropertyTextStyle(textstyle);

                    var dimstyle = general.Element("Dimstyle");
                    if (HasPropValue(dimstyle))
                        CustomCommandObjectProperties.DimensionStyle = new PropertyDimensionStyle(dimstyle);

                    // The same Properties instance is shared by this definition and the command
                    // object; it is null here if no property was specified and none was created
                    // earlier.
                    customCommandObject.Properties = CustomCommandObjectProperties;
                }
            }
        }

        private void StoreImage(ToolImage image, String basePath, Guid toolId, Boolean isDarkImage)
        {
            if (image != null)
            {
                if (isDarkImage)
                {
                    // The file is named after the tool id as <toolId>_Dark.png inside basePath;
                    // setting DarkPathSymbolInternal also clears DarkPathSymbolImage, which is why
                    // the image is loaded again below.
                    DarkPathSymbolInternal = Path.Combine(basePath, $"{toolId}_Dark.png");
                    // An image file that already exists for this id is reused and not overwritten;
                    // only a missing one is converted and saved.
                    if (!SymbolsPaletteIO.CustomImageExists(DarkPathSymbolInternal))
                    {
                        image.ConvertTo(ImageType.PNG, true);
                        image.Save(DarkPathSymbolInternal, ImageType.PNG);
                        // already removed png files are not able to move into the zip file -> "used in open packages" error
                        SymbolsPaletteIO.MoveCustomImageFileToZip(DarkPathSymbolInternal);
                    }
                    // Loaded only after the path setter has cleared the cached image, then copied
                    // to CustomObject together with the path.
                    DarkPathSymbolImage = SymbolsPaletteIO.LoadCustomImage(DarkPathSymbolInternal);

                    // also store Image in Custom Object
                    if (CustomObject != null)
                    {
                        CustomObject.DarkPathSymbolInternal = DarkPathSymbolInternal;
                        CustomObject.DarkPathSymbolImage = DarkPathSymbolImage;
                    }
                }
                else
                {
                    // Same steps as the dark branch, with the file named <toolId>_Light.png.
                    LightPathSymbolInternal = Path.Combine(basePath, $"{toolId}_Light.png");
                    if (!SymbolsPaletteIO.CustomImageExists(LightPathSymbolInternal))
                    {
                        image.ConvertTo(ImageType.PNG, true);
                        image.Save(LightPathSymbolInternal, ImageType.PNG);
                        // already removed png files are not able to move into the zip file -> "used in open packages" error
                        SymbolsPaletteIO.MoveCustomImageFileToZip(LightPathSymbolInternal);
                    }
                    LightPathSymbolImage = SymbolsPaletteIO.LoadCustomImage(LightPathSymbolInternal);

                    // also store Image in Custom Object
                    if (CustomObject != null)
                    {
                        CustomObject.LightPathSymbolInternal = LightPathSymbolInternal;
                        CustomObject.LightPathSymbolImage = LightPathSymbolImage;
                    }
                }
            }
        }

        #endregion ### Collect basic properties from userInfo ...

        #region ### additional properties ...

        /// <summary>
        /// Hyperlink or command object created by CollectData; null when no Macro was found.
        /// </summary>
        public SymbolsPaletteCustomObject CustomObject
        {
            get;
            set;
        }

        [XmlAttribute("description")]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// CustomObjectType
        /// </summary>
        [XmlIgnore]
        public CustomObjectType CustomObjectType
        {
            // None, HyperLink or Command as decided by CollectData; excluded from XML.
            get;
            set;
        }
        [XmlIgnore]
        public String DarkPathSymbolInternal
        {
            get => _darkPathSymbolInternal;
            set
            {
                // Passing true marks the value as the internal form; both backing fields are
                // filled from it, and the cached image is cleared so it cannot show a stale file.
                value.SetFileNameFormats(true, out _darkPathSymbol, out _darkPathSymbolInternal, ref _hasFilePathChanges);
                DarkPathSymbolImage = null;
            }
        }
        /// <summary>
        /// Serialized form of the dark path; its getter runs the stored value through
        /// GetFileNameFormats with false, and setting it also updates DarkPathSymbolInternal.
        /// </summary>
        public String DarkPathSymbol
        {
            get => _darkPathSymbol.GetFileNameFormats(false, ref _hasFilePathChanges);
            set
            {
                value.SetFileNameFormats(false, out _darkPathSymbol, out _darkPathSymbolInternal, ref _hasFilePathChanges);
                DarkPathSymbolImage = null;
            }
        }
        /// <summary>
        /// Cached bitmap filled by StoreImage; any change to either form of the dark path resets it
        /// to null.
        /// </summary>
        [XmlIgnore]
        public Image DarkPathSymbolImage
        {
            get;
            set;
        }
        [XmlIgnore]
        public String LightPathSymbolInternal
        {
            get => _lightPathSymbolInternal;
            set
            {
                // Mirrors DarkPathSymbolInternal for the light image.
                value.SetFileNameFormats(true, out _lightPathSymbol, out _lightPathSymbolInternal, ref _hasFilePathChanges);
                LightPathSymbolImage = null;
            }
        }
        public String LightPathSymbol
        {
            // Serialized counterpart of LightPathSymbolInternal, handled like DarkPathSymbol.
            get => _lightPathSymbol.GetFileNameFormats(false, ref _hasFilePathChanges);
            set
            {
                value.SetFileNameFormats(false, out _lightPathSymbol, out _lightPathSymbolInternal, ref _hasFilePathChanges);
                LightPathSymbolImage = null;
            }
        }
        [XmlIgnore]
        public Image LightPathSymbolImage
        {
            get;
            set;
        }

        /// <summary>
        /// Is tool definition valid?
        /// </summary>
        [XmlIgnore]
        public Boolean IsValid
        {
            // True only after the Tool constructor found a Macro; a default-constructed instance
            // stays false unless a caller sets it.
            get;
            set;
        }

        #endregion ### additional properties ...

    }
}
