/*
 * Builds the display description of one property of one plant object for the properties palette,
 * drawing on the project part's database and changes manager. LoadPropertyInfo stores the result
 * of GetPropertyInfo in Property, which stays null until then. GetPropertyInfo checks its cases in
 * order. Missing inputs give an empty result, general properties get a fixed read-only "not
 * available" entry, and three '#' pseudo-properties get fixed read-only values. All other
 * properties get their value, data type, acquisition mode, tag and pick-list flags, read-only
 * state and change-status colours. Last, the font colour is replaced for objects that are not
 * placed, depending on whether they are in the XML data cache.
 */
using AssignTagPropertiesConfig = FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig;
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.BaseData;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PluginUtils.PropertiesPalette;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;


namespace FenroNor.PlantDataManager.PropertiesPalette
{
    /// <summary>
    /// Represents a property of a specific object, without the value.
    /// </summary>
    class ObjectPropertyInfo : IObjectPropertyInfo
    {
        private static ILog Log => LogHelper.Log();

        public ObjectPropertyInfo(PlantObjectId id,
                                  string propertyName,
                                  ProjectPartManager project)
        {
            Id = id;
            PropertyName = propertyName;
            Project = project;
            // Left null until LoadPropertyInfo is called.
            Property = null;
        }

        public PlantObjectId Id { get; private set; }

        public string PropertyName { get; private set; }

        private ProjectPartManager Project { get; set; }


        public PropertyInfo Property { get; private set; }

        public void LoadPropertyInfo()
        {
            Property = GetPropertyInfo();
        }

        /// <inheritdoc/>
        public PropertyInfo GetPropertyInfo()
        {
            PropertyInfo result = new PropertyInfo();

            // If any input is missing, a default PropertyInfo comes back with no name set, and the
            // not-placed colour step at the end is skipped.
            if (PropertyName == null || Id.IsNull || Project == null)
            {
                return result;
            }

            // A non-null result marks a general property, which is shown read-only as NotAvailable
            // with Unknown acquisition mode; returning here also skips the not-placed font colour
            // step.
            if (FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.AcadPropertiesExtension.CheckIfPropertyIsGeneral(PropertyName) != null)
            {
                result.PropertyName = PropertyName;
                result.PropertyValue = PlantToolsResources.NotAvailable;
                result.AcquisitionMode = AcquisitionMode.Unknown;
                result.IsTag = false;
                result.IsPickList = false;
                result.IsReadOnly = true;

                return result;
            }

            result.PropertyName = PropertyName;
            string className = Project.Database.GetObjectClassName(Id);
            // IsSystem is set for every path below, including the '#' pseudo-properties.
            result.IsSystem = Project.Database.IsSystemProperty(className, PropertyName);

            // The '#' pseudo-properties get a fixed value and read-only only; their data type,
            // acquisition mode, tag and pick-list flags keep PropertyInfo defaults, and no
            // change-status colours are applied.
            if (string.Equals(PropertyName, "#ClassName"))
            {
                result.PropertyValue = Project.Database.GetLocalizedClassDisplayName(className);
                result.IsReadOnly = true;

            }
            else if (string.Equals(PropertyName, "#SymbolName"))
            {
                result.PropertyValue = PlantToolsResources.NotAvailable;
                result.IsReadOnly = true;
            }
            else if (string.Equals(PropertyName, "#GraphicalStyle"))
            {
                result.PropertyValue = PlantToolsResources.NotAvailable;
                result.IsReadOnly = true;
            }
            else
            {
                result.PropertyValue = Project.ChangesManager.GetObjectPropertyAsString(Id, PropertyName);
                result.DataType = Project.Database.GetObjectPropertyDataType(Id, PropertyName);
                result.AcquisitionMode = Project.ChangesManager.GetAcquisitionMode(Id, PropertyName);
                // A property counts as a tag if it is literally "Tag" or is configured as an
                // additional tag property for the object's class.
                result.IsTag = string.Equals(PropertyName, "Tag") ||
                           IsAdditionalTagPropertyForObject(PropertyName, className, Project);

                //Pick list properties

                if (Project.Database.IsPicklistProperty(className, PropertyName))
                {
                    result.IsPickList = true;
                    result.PickListValues = new List<KeyValuePair<string, string>>();
                    // Each entry is keyed by the raw value, and its display text adds the
                    // description when there is one; for example, value "CS" with description
                    // "Carbon steel" is shown as "CS - Carbon steel". A null collection leaves
                    // IsPickList true with an empty list.
                    PicklistItemCollection picklistItems = Project.Database.GetPickListValues(className, PropertyName);
                    if (picklistItems != null)
                    {
                        foreach (var pickItem in picklistItems)
                        {
                            string pickItemText = pickItem.Value;
                            if (!string.IsNullOrEmpty(pickItem.Description))
                            {
                                pickItemText = pickItem.Value + " - " + pickItem.Description;
                            }
                            KeyValuePair<string, string> pickListPair = new KeyValuePair<string, string>(pickItem.Value, pickItemText);
                            result.PickListValues.Add(pickListPair);
                        }
                    }
                }

                // Read-only states listed explicitly
                result.IsReadOnly = Project.Database.IsPropertyReadOnly(className, PropertyName) ||
                                string.Equals(PropertyName, "#ClassName") || // currently cannot be changed by the user
                                string.Equals(PropertyName, "PnPID") ||     // readonly always
                                string.Equals(PropertyName, "#SymbolName") ||     // readonly always
                                string.Equals(PropertyName, "#GraphicalStyle") || // currently cannot be changed by the user
                                className == "P3dConnector"; // readonly always

                // The status is read from the current project's active part, not from Project.
                // Background colour, contrasting font colour and tooltip are set only when the
                // status is not None.
                ChangeStatus status = Manager.Instance.CurrentProject.ActivePart.ChangesManager.GetPropChangeStatus(Id, PropertyName);

                if (status != ChangeStatus.None)
                {
                    result.BackColor = Manager.Instance.GetStatusColor(status);
                    result.FontColor = PlantDataManagerCommon.Utils.ContrastColor(result.BackColor);
                    result.Tooltip = Manager.Instance.CurrentProject.ActivePart.ChangesManager.GetTooltipText(Id, PropertyName);

                }
            }

            // This step overrides any font colour set above. A non-graphical object that is not
            // placed uses Status017 if it is in the XML data cache and Status006 if not; a
            // graphical one that is not placed uses Status016 or Status005.
            SettingsColors color = Manager.Instance.Settings.ColorSettings;
            if (Id.IsNonGraphicalNotPlaced)
            {
                result.FontColor = Color.FromArgb(Id.IsInXmlDataCache ? color.Status017Color : color.Status006Color);

            }
            else if (Id.IsGraphicalNotPlaced)
            {
                result.FontColor = Color.FromArgb(Id.IsInXmlDataCache ? color.Status016Color : color.Status005Color);
            }

            return result;
        }

        /// <summary>
        /// Checks whether the specified property is configured as an additional tag property
        /// for the specified class type.
        /// </summary>
        /// <param name="propertyName">The property name to check</param>
        /// <param name="className">The class name</param>
        /// <param name="projectPart">The project part</param>
        /// <returns>True if the property is an additional tag property, otherwise false</returns>
        private static bool IsAdditionalTagPropertyForObject(string propertyName, string className, ProjectPartManager projectPart)
        {
            if (string.IsNullOrEmpty(propertyName) || string.IsNullOrEmpty(className) || projectPart == null)
                return false;

            try
            {
                // True when the part type is Piping; it is passed on as the flag for the
                // tag-property check.
                var isMetalWorkPart = projectPart.PartType == ProjectPartType.Piping;

                // Get the class definition using the database from the project part
                var classDefinition = projectPart.Database
                    ?.GetClassDefinition(className);

                if (classDefinition == null)
                    return false;

                return AssignTagPropertiesConfig.UsedClasses.IsAdditionalTagProperty(
                    classDefinition,
                    propertyName,
                    isMetalWorkPart);
            }
            catch
            {
                // Any exception during the lookup is treated as "not an additional tag property".
                return false;
            }
        }
    }
}
