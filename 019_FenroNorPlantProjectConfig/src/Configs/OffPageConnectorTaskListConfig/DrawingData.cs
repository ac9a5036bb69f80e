/*
 * Holds one drawing's row id and name as an XML-serializable record that tracks changes against a
 * snapshot. MakeSaveCopy stores a clone as SaveCopy. HasChanges compares the live object with that
 * snapshot through the overloaded != operator, which routes to the static Equals and then to
 * Compare. Equality, hashing and ToString all rest on the same two fields.
 */
using System.Collections.Generic;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig
{
    [XmlRoot("DrawingData")]

    public class DrawingData
    {
        /// <summary>
        /// Null until MakeSaveCopy runs. When only one side is null the equality operator returns
        /// false, so HasChanges then reports a change.
        /// </summary>
        private DrawingData _saveCopy;

        private int _dwgRowId;
        private string _drawingName;

        private static log4net.ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        public DrawingData(int dwgRowId, string dwgName)
        {
            _dwgRowId = dwgRowId;
            _drawingName = dwgName;
        }       

        /// <summary>
        /// XmlSerializer builds instances through this constructor, then fills DrawingName and
        /// DrawingRowId from the element's attributes.
        /// </summary>
        public DrawingData()
        {
        }

        [XmlAttribute]
        public string DrawingName
        {
            get
            {
                return _drawingName;
            }
            set
            {
                _drawingName = value;
            }
        }
       
        [XmlAttribute]
        public int DrawingRowId
        {
            get
            {
                return _dwgRowId;
            }
            set
            {
                _dwgRowId = value;
            }
        }

        [XmlIgnore]
        public DrawingData SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        [XmlIgnore]
        public bool HasErrors
        {
            get { return false; }
        }

        public bool HasChanges()
        {
            // Compares by value, not by reference: a fresh snapshot equals the live object until
            // DrawingRowId or DrawingName is edited.
            return this != SaveCopy;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            bool valid = true;

            return valid;
        }

        public DrawingData Clone(bool makeSaveCopy = false)
        {
            // The clone gets only the two fields; its own SaveCopy stays null.
            DrawingData clone = new DrawingData();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        public void AssignFrom(DrawingData src, bool makeSaveCopy = false)
        {
            DrawingRowId = src.DrawingRowId;
            DrawingName = src.DrawingName.StringCopy();
        }

        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool hasAnyChanges = HasChanges();
            bool prjDbWillChange = false;
            // prjDbWillChange is fixed at false, so the caller's prjDbChanges comes back
            // unchanged.
            prjDbChanges = prjDbChanges || prjDbWillChange;           

            return hasAnyChanges;
        }

        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            bool getFile = false;

            return getFile;
        }

        public bool Compare(DrawingData second)
        {
            if ((object)second == null) return false;

            if ((DrawingRowId != second.DrawingRowId) || (DrawingName != second.DrawingName)) return false;
                      
            return true;
        }

        /// <summary>
        /// Inside the class this static hides object.Equals(object, object), so == and != land
        /// here. Two nulls are equal and one null is not; otherwise both sides are cast to
        /// DrawingData and compared field by field.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;
            return ((DrawingData)first).Compare((DrawingData)second);
        }

        public override bool Equals(object second)
        {
            if (second == null) return false;
            return second is DrawingData && Compare((DrawingData)second);
        }

        public static bool operator ==(DrawingData first, DrawingData second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(DrawingData first, DrawingData second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Multiplication binds before XOR, so this is ((21 ^ rowIdHash) * 3) ^ nameHash. For
            // row id 5: 21 ^ 5 = 16, times 3 gives 48, then that is XORed with the name's hash.
            // Objects that are equal under Compare therefore get the same hash.
            return (unchecked(7 * 3) ^ DrawingRowId.GetHashCode()) * 3
                ^ (DrawingName != null ? DrawingName.GetHashCode() : 0);
        }

        public override string ToString()
        {
            return string.Format("{0}: <{1}>, <{2}>", base.ToString(), DrawingName, DrawingRowId);
        }       
    }
}
