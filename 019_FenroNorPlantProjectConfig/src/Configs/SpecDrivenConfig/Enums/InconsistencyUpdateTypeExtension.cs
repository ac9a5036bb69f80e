/*
 * Converts InconsistencyUpdateType values to localized display names and back, and builds a cached
 * name/value choice list for pickers. To parse, it first builds six static lists, one per enum
 * member, on the first call. Each list holds that member's name in the resource culture and then
 * in every other supported language, so a name saved under one language still parses after
 * switching. DisplayName goes the other way and returns only the current-culture name. GetChoices
 * uses DisplayName, so its cached names stay in the culture that was active on its first call.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.Collections.Generic;
using Resources = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums
{
    public static class InconsistencyUpdateTypeExtension
    {

        /// <summary>
        /// Each of the six lists is filled by InitLInconsistencyUpdateTypeDisplayNamesByLanguages
        /// and read only by ToInconsistencyUpdateType.
        /// </summary>
        private static List<string> _displayNamesBiDirectionalCopy;
        private static List<string> _displayNamesNoUpdate;
        private static List<string> _displayNamesPidToP3dCopy;
        private static List<string> _displayNamesP3dToPidCopy;
        private static List<string> _displayNamesDelete3dObject;
        private static List<string> _displayNamesRemovePnPidFromP3dObject;
        private static ILog Log => LogHelper.Log();
        private const string UnknownPropertyErrorFormat = "Unknown extra property {0}";

        /// <summary>
        /// All six lists are assigned together, so testing only the first for null tells whether
        /// initialization has run. Later language changes do not rebuild them.
        /// </summary>
        private static void InitLInconsistencyUpdateTypeDisplayNamesByLanguages()
        {
            if (_displayNamesBiDirectionalCopy == null)
            {
                _displayNamesBiDirectionalCopy = InitLanguageList("InconsistencyUpdateType_BiDirectionalCopy");
                _displayNamesNoUpdate = InitLanguageList("InconsistencyUpdateType_NoUpdate");
                _displayNamesPidToP3dCopy = InitLanguageList("InconsistencyUpdateType_PIDToP3DCopy");
                _displayNamesP3dToPidCopy = InitLanguageList("InconsistencyUpdateType_P3DToPIDCopy");
                _displayNamesDelete3dObject = InitLanguageList("InconsistencyUpdateType_Delete3DObject");
                _displayNamesRemovePnPidFromP3dObject = InitLanguageList("InconsistencyUpdateType_RemovePnPIDFromP3DObject");
            }
        }

        /// <summary>
        /// For a member with three supported languages, the list holds three strings: the
        /// resource-culture name first, then the two other languages. Skipping the current language
        /// avoids adding the first entry a second time.
        /// </summary>
        private static List<string> InitLanguageList(string key)
        {
            var displayNames = new List<string>();
            var currentLanguage = PlantToolResources.PlantToolResources.CurrentLanguage;
            displayNames.Add(GetString(key, Resources.ResourceManager, Resources.Culture));
            foreach (var language in PlantToolResources.PlantToolResources.SupportedLanguages)
            {
                if (language != currentLanguage)
                {
                    displayNames.Add(GetString(key, Resources.ResourceManager, PlantToolResources.PlantToolResources.GetLanguageCulture(language)));
                }
            }
            return displayNames;
        }
        /// <summary>
        /// Returns null instead of calling the manager when either argument is null, so a language
        /// list may contain a null entry.
        /// </summary>
        internal static string GetString(string key, System.Resources.ResourceManager resourceManager, System.Globalization.CultureInfo resourceCulture)
        {
            if (resourceManager is null || resourceCulture is null)
            {
                return null;
            }
            return resourceManager.GetString(key, resourceCulture);
        }

        /// <summary>
        /// Matching uses exact, case-sensitive string equality. The lists are checked in
        /// declaration order, so if two members shared a localized name, the earlier member would
        /// win. For example, the current-culture DisplayName of NoUpdate returns NoUpdate.
        /// </summary>
        public static InconsistencyUpdateType ToInconsistencyUpdateType(this string inconsistencyUpdateType)
        {
            InitLInconsistencyUpdateTypeDisplayNamesByLanguages();
            if (_displayNamesBiDirectionalCopy.Contains(inconsistencyUpdateType))
            {
                return InconsistencyUpdateType.BiDirectionalCopy;
            }
            else if (_displayNamesNoUpdate.Contains(inconsistencyUpdateType))
            {
                return InconsistencyUpdateType.NoUpdate;
            }
            else if (_displayNamesPidToP3dCopy.Contains(inconsistencyUpdateType))
            {
                return InconsistencyUpdateType.PIDToP3DCopy;
            }
            else if (_displayNamesP3dToPidCopy.Contains(inconsistencyUpdateType))
            {
                return InconsistencyUpdateType.P3DToPIDCopy;
            }
            else if (_displayNamesDelete3dObject.Contains(inconsistencyUpdateType))
            {
                return InconsistencyUpdateType.Delete3DObject;
            }
            else if (_displayNamesRemovePnPidFromP3dObject.Contains(inconsistencyUpdateType))
            {
                return InconsistencyUpdateType.RemovePnPIDFromP3DObject;
            }
            else
            {
                // A string found in none of the lists throws, for example with the message
                // "Unknown extra property Foo".
                throw new Exception(string.Format(UnknownPropertyErrorFormat, inconsistencyUpdateType));
            }

        }

        /// <summary>
        /// Reads the resource properties directly, so it reflects the current culture and needs no
        /// initialization. Every member of the enum has a case here.
        /// </summary>
        public static string DisplayName(this InconsistencyUpdateType inconsistencyUpdateType)
        {
            switch (inconsistencyUpdateType)
            {
                case InconsistencyUpdateType.BiDirectionalCopy:
                    return Resources.InconsistencyUpdateType_BiDirectionalCopy;
                case InconsistencyUpdateType.NoUpdate:
                    return Resources.InconsistencyUpdateType_NoUpdate;
                case InconsistencyUpdateType.PIDToP3DCopy:
                    return Resources.InconsistencyUpdateType_PIDToP3DCopy;
                case InconsistencyUpdateType.P3DToPIDCopy:
                    return Resources.InconsistencyUpdateType_P3DToPIDCopy;
                case InconsistencyUpdateType.Delete3DObject:
                    return Resources.InconsistencyUpdateType_Delete3DObject;
                case InconsistencyUpdateType.RemovePnPIDFromP3DObject:
                    return Resources.InconsistencyUpdateType_RemovePnPIDFromP3DObject;
                default:
                    // Reached only for integers cast to the enum that match no declared member.
                    throw new Exception(string.Format(UnknownPropertyErrorFormat, inconsistencyUpdateType));
            }
        }

    }

    /// <summary>
    /// Pairs a display name with its enum value for list controls. The DisplayMember and
    /// ValueMember constants name these two properties for data binding.
    /// </summary>
    public class InconsistencyUpdateTypeChoice
    {
        public const string DisplayMember = "Name"; //nameof(Name) cannot be used,  because at compiled platform it has different rule to write name automatically  
        public const string ValueMember = "Value"; //nameof(Value) cannot be used,  because at compiled platform it has different rule to write name automatically  

        /// <summary>
        /// Built once and then returned as the same list instance on every call, so a caller that
        /// changes the list changes it for all later callers.
        /// </summary>
        private static List<InconsistencyUpdateTypeChoice> _possibleChoices;

        public InconsistencyUpdateTypeChoice(string name, InconsistencyUpdateType value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public InconsistencyUpdateType Value { get; private set; }

        public static List<InconsistencyUpdateTypeChoice> GetChoices()
        {
            if (_possibleChoices == null)
            {
                _possibleChoices = new List<InconsistencyUpdateTypeChoice>();

                // Enum.GetValues returns the values in ascending order, so the six choices follow
                // declaration order, starting with BiDirectionalCopy.
                foreach (InconsistencyUpdateType eValue in Enum.GetValues(typeof(InconsistencyUpdateType)))
                {
                    _possibleChoices.Add(new InconsistencyUpdateTypeChoice(eValue.DisplayName(), eValue));
                }
            }
            return _possibleChoices;
        }

    }
}
