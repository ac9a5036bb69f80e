/*
 * Holds the class selection for the spec-driven link settings: a base class name and an ordered
 * list of class names, serialized under the ClassSelected root. The parent configuration lives in
 * a static field, so assigning ParentConfiguration on one instance sets it for every instance. It
 * must be set before BaseClassName or ClassNames is assigned, or before ClassNames is read.
 * Outside base action mode, changing either value calls ClearLists on that parent, and reading an
 * empty ClassNames fills it from PossibleSpecLinkClasses. GetValidClassName resolves a drawing
 * object or a database row to the first listed class it belongs to.
 */
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using log4net;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Do NOT change the Guid without changing the Settings component
    /// </summary>
    [XmlRoot(ElementName = "ClassSelected")]
    public class ClassSelectedGroup
    {
        static private ILog Log => LogHelper.Log();
        public static readonly Guid _settingsId = new Guid("df8cd6da-15fe-4bf7-bd41-70fc4c43310a");

        /// <summary>
        /// Static, so one parent is shared by all instances. The setters below read IsBaseAction
        /// from it, so it must be assigned first.
        /// </summary>
        private static SpecDrivenLinkConfiguration _parentConfiguration = null;
        private Guid _classSelectedGroupGuidGuid = Guid.NewGuid();

        /// <summary>
        /// saved copy for undo comparisions for dataItem edits
        /// </summary>
        private ClassSelectedGroup _saveCopy;
        public ClassSelectedGroup()
        { }

        /// <summary>
        /// Builds the instance from a V9 configuration. It keeps its own new Guid, because the V9
        /// overload of AssignFrom copies no Guid.
        /// </summary>
        public ClassSelectedGroup(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src) : this()
        {
            AssignFrom(src);
        }

        [XmlIgnore]
        public SpecDrivenLinkConfiguration ParentConfiguration { get => _parentConfiguration; set => _parentConfiguration = value; }

        private string _baseClassName;
        [XmlAttribute("BaseClassName")]
        public string BaseClassName
        {
            get
            {
                // A blank or null name is replaced by "InLineAssets" and stored, so a read never
                // returns a blank name and Compare sees the default.
                if (string.IsNullOrWhiteSpace(_baseClassName))
                    _baseClassName = "InLineAssets";
                return _baseClassName;
            }

            set
            {
                if (ParentConfiguration.IsBaseAction == true)
                {
                    _baseClassName = value;
                }
                else
                {
                    // Outside base action mode, only a real change (ordinal string comparison)
                    // clears the parent's lists. Assigning the same name again does nothing.
                    if (_baseClassName != value)
                    {
                        _baseClassName = value;
                        //clear lists only if the base class name has changed!
                        ParentConfiguration.ClearLists();
                    }
                }
            }
        }

        private List<string> _classNames;
        [XmlArray("ClassNameDefinitions")]
        [XmlArrayItem(typeof(string), ElementName = "ClassName")]
        public List<string> ClassNames
        {
            get
            {
                //send the class names list as EntireClientClassNamesList
                if (ParentConfiguration.IsBaseAction == false)
                {
                    // A null or empty list is replaced by a new list holding the
                    // PossibleSpecLinkClasses names, so edits to the returned list do not touch
                    // that source. In base action mode the field is returned as it is, and it may
                    // be null.
                    if (_classNames == null || _classNames.Count == 0)
                    {
                        _classNames = new List<string>(SpecDrivenLinkConfiguration.PossibleSpecLinkClasses);
                    }
                }
                return _classNames;
            }
            set
            {
                if (ParentConfiguration.IsBaseAction == true)
                {
                    _classNames = value;
                }
                else
                {
                    // This is a reference comparison, so a new list holding the same names still
                    // counts as a change and clears the parent's lists.
                    if (_classNames != value)
                    {
                        _classNames = value;
                        //clear lists only if the class names have changed
                        ParentConfiguration.ClearLists();
                    }
                }
                _classNames = value;
            }
        }

        /// <summary>
        /// Returns the first name in ClassNames, in list order, for which the object is of that
        /// type. Returns null if the manager is null, the id is invalid or no name matches.
        /// </summary>
        public string GetValidClassName(DataLinksManager dataLinksMng, ObjectId objectId)
        {
            if (null == dataLinksMng || !objectId.IsValid)
            {
                return null;
            }
            string className = null;
            foreach (var cn in ClassNames)
            {
                if (dataLinksMng.IsObjectOfType(objectId, cn))
                {
                    className = cn;
                    break;
                }
            }
            return className;
        }

        public string GetValidClassName(DataLinksManager dataLinksMng, PlantObjectId plantObjectId)
        {
            // Convert.ToInt32 throws OverflowException when the row id is outside the int range.
            int number = Convert.ToInt32(plantObjectId.RowId);

            return GetValidClassName(dataLinksMng, number, plantObjectId.ObjectType);
        }

        public string GetValidClassName(DataLinksManager dataLinksMng, long rowId)
        {
            // Passes no object type, so the default None lets the row-table fallback below apply.
            return GetValidClassName(dataLinksMng, Convert.ToInt32(rowId));
        }

        /// <summary>
        /// Tries each listed class in order. If none matches and the type is PlantPipeRun or None,
        /// it falls back to the name of the database table holding the row. That fallback gives
        /// null when the ProcessPower database or the row is missing. For any other type with no
        /// match, the result is null.
        /// </summary>
        public string GetValidClassName(DataLinksManager dataLinksMng, int rowId, PlantObjectType plantObjectType = PlantObjectType.None)
        {
            if (null == dataLinksMng)
            {
                return null;
            }
            string className = null;
            foreach (var cn in ClassNames)
            {
                if (dataLinksMng.IsObjectOfType(rowId, cn))
                {
                    className = cn;
                    break;
                }
            }
            if (string.IsNullOrEmpty(className))
            {
                if (plantObjectType == PlantObjectType.PlantPipeRun || plantObjectType == PlantObjectType.None)
                {
                    var db = AcPlant.Database.PlantDatabase.ACPProcessPower;
                    if (db != null)
                    {
                        className = db.GetRow(rowId)?.Table?.Name;
                    }
                }
            }

            return className;
        }

        [XmlIgnore]
        public Guid ClassSelectedGroupGuid { get => _classSelectedGroupGuidGuid; set => _classSelectedGroupGuidGuid = value; }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reports false and leaves the list untouched.
        /// </summary>
        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            return false;
        }

        /// <summary>
        /// Equal when the base class names match and the class-name lists are both null or hold the
        /// same names in the same order. The Guid is not compared here. The reads go through the
        /// getters, which can fill in a default base name or class list before the comparison.
        /// </summary>
        public bool Compare(ClassSelectedGroup second)
        {
            if (second == null)
            {
                return false;
            }

            if (BaseClassName != second.BaseClassName)
            {
                return false;
            }
            else
            {
                if (ClassNames != null && second.ClassNames == null ||
                    ClassNames == null && second.ClassNames != null)
                    return false;

                if (ClassNames != null && second.ClassNames != null)
                {
                    if (ClassNames.Count != second.ClassNames.Count)
                        return false;

                    for (int pos = 0; pos < ClassNames.Count; pos++)
                    {
                        string firstChild = ClassNames[pos];
                        string secondChild = second.ClassNames[pos];

                        if (secondChild == null)
                            return false;

                        if (firstChild != secondChild)
                            return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Backs == and !=. Two nulls are equal and one null is not. Otherwise both arguments are
        /// cast to ClassSelectedGroup and compared.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null)
            {
                return false;
            }
            if (second == null)
            {
                return false;
            }
            ClassSelectedGroup firstPoint = (ClassSelectedGroup)first;
            return firstPoint.Compare((ClassSelectedGroup)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            else
            {
                if (!(second is ClassSelectedGroup))
                {
                    return false;
                }
            }
            return this.Compare((ClassSelectedGroup)second);
        }

        public static bool operator ==(ClassSelectedGroup first, ClassSelectedGroup second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ClassSelectedGroup first, ClassSelectedGroup second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Uses the same fields as Compare: the base name, then each class name in order, each
        /// combined as (hash * 3) XOR value from a start of 7. The Guid is left out, so equal
        /// groups hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = hash * 3 ^ (BaseClassName != null ? BaseClassName.GetHashCode() : 0);

            if (ClassNames != null && ClassNames.Count > 0)
            {
                foreach (var item in ClassNames)
                {
                    hash = hash * 3 ^ (item.GetHashCode());
                }
            }
            else
            {
                hash = hash * 3 ^ (0);
            }
            return hash;
        }

        public ClassSelectedGroup SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// The copy runs AssignFrom through its setters, so outside base action mode, making a
        /// clone can call ClearLists on the shared parent configuration.
        /// </summary>
        public ClassSelectedGroup Clone(bool makeSaveCopy = false)
        {
            ClassSelectedGroup copy = new ClassSelectedGroup();
            copy.AssignFrom(this, makeSaveCopy);

            return copy;
        }

        /// <summary>
        /// Copies the Guid and the base class name, then builds a fresh list with duplicates
        /// dropped and first occurrences kept, so ["A", "B", "A"] becomes ["A", "B"]. Both values
        /// go through the setters, so outside base action mode this can clear the parent's lists.
        /// </summary>
        public void AssignFrom(ClassSelectedGroup src,
            bool makeSaveCopy = false)
        {
            ClassSelectedGroupGuid = src.ClassSelectedGroupGuid;
            BaseClassName = src.BaseClassName.StringCopy();
            // NOTE: 
            // - do not put ClassNames = src.ClassNames or AssignClientClassNamesList here
            // - just copy the names in case these are already freezed from the EntityClassNamesMap or ClientClassNamesMap
            // - to avoid breaking the readonly functionality!!! 

            List<string> classNamesList = null;

            if (src.ClassNames != null)
            {
                classNamesList = new List<string>();

                foreach (var item in src.ClassNames)
                {
                    if (!classNamesList.Contains(item))
                    {
                        classNamesList.Add(item.StringCopy());
                    }
                }
            }

            ClassNames = classNamesList;
        }

        /// <summary>
        /// Makes the same copy from a V9 configuration, including the duplicate removal and
        /// possible ClearLists, but copies no Guid.
        /// </summary>
        public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src,
            bool makeSaveCopy = false)
        {
            BaseClassName = src.BaseClassName.StringCopy();

            // NOTE: 
            // - do not put ClassNames = src.ClassNames or AssignClientClassNamesList here
            // - just copy the names in case these are already freezed from the EntityClassNamesMap or ClientClassNamesMap
            // - to avoid breaking the readonly functionality!!! 

            List<string> classNamesList = null;

            if (src.ClassNames != null)
            {
                classNamesList = new List<string>();

                foreach (var item in src.ClassNames)
                {
                    if (!classNamesList.Contains(item))
                    {
                        classNamesList.Add(item.StringCopy());
                    }
                }
            }

            ClassNames = classNamesList;
        }

        /// <summary>
        /// The text is the type name, the Guid and a "(V2)&gt;" tag. The class names are left out.
        /// </summary>
        public override string ToString()
        {
            string result = base.ToString() + " <" + ClassSelectedGroupGuid + "> (V2)>";

            return result;
        }
    }

}
