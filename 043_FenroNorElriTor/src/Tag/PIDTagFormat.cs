/*
 * XML-serializable record of three strings, ClassName, Name and FormatString, with change tracking
 * against a snapshot. MakeSaveCopy stores a clone in SaveCopy, and HasChanges later compares the
 * current values with it through the != operator, which routes to Compare. Equality and
 * GetHashCode both work by value over the three strings.
 */
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.ElriTor.Tag
{                                           
    [XmlRoot("PIDTagFormat")]
    public class PIDTagFormat
    {
        #region private fields
        private PIDTagFormat _saveCopy;
        #endregion

        #region Properties
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// ClassName and Name are written as XML attributes; FormatString has no attribute, so it
        /// becomes a child element; SaveCopy is excluded.
        /// </summary>
        [XmlAttribute("className")]
        public string ClassName
        {
            get;
            set;
        } = null;
        [XmlAttribute("name")]
        public string Name
        {
            get;
            set;
        } = null;
        
        public string FormatString
        {
            get;
            set;
        } = null;

        [XmlIgnore]
        public PIDTagFormat SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }
        #endregion

        /// <summary>
        /// True when SaveCopy is null or differs in any of the three strings; if MakeSaveCopy was
        /// never called, the null SaveCopy counts as a change. With no difference, the result is
        /// AreTablesMissing, which returns false.
        /// </summary>
        public bool HasChanges()
        {
            var thisChanged = false;
            if (this != SaveCopy)
            {
                thisChanged = true;
            }

            if (!thisChanged)
            {
                return AreTablesMissing();
            }

            return thisChanged;
        }
        public bool AreTablesMissing()
        {
          return false;  
        }

        public bool HasErrors()
        {
            return false;
        }

        /// <summary>
        /// Call after loading or saving so HasChanges compares against this state; later edits to
        /// this object do not reach the copy.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

       public PIDTagFormat Clone(bool makeSaveCopy = false)
       {
           PIDTagFormat newDoc = new PIDTagFormat();
           newDoc.AssignFrom(this, makeSaveCopy);
           return newDoc;
       }

        /// <summary>
        /// Copies the three strings; a null source field is copied as null.
        /// </summary>
        public void AssignFrom(PIDTagFormat src, bool makeSaveCopy = false)
        {
            // Any failure, such as a null src, is logged and swallowed, so fields assigned before
            // it keep their new values.
            try
            {
                ClassName = src.ClassName.StringCopy();
                Name = src.Name.StringCopy();
                FormatString = src.FormatString.StringCopy();
            }
            catch (System.Exception e)
            {
                Log.Error(e.Message, e);
            }
        }


        public bool Compare(PIDTagFormat second)
        {
            if (second == null)
                return false;

            return ClassName == second.ClassName &&
                   Name == second.Name &&
                   FormatString == second.FormatString;
        }


        /// <summary>
        /// Two nulls are equal and a single null is unequal, which lets == and != take null
        /// operands such as an unset SaveCopy.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((PIDTagFormat)first).Compare(((PIDTagFormat)second));
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return second is PIDTagFormat && Compare((PIDTagFormat)second);
        }

        public static bool operator ==(PIDTagFormat first, PIDTagFormat second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PIDTagFormat first, PIDTagFormat second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Null and empty strings both contribute 0; with all three empty, the hash goes from 7 to
        /// 21, 63 and then 189.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = hash * 3 ^ (!string.IsNullOrEmpty(ClassName) ? ClassName.GetHashCode() : 0);
            hash = hash * 3 ^ (!string.IsNullOrEmpty(Name) ? Name.GetHashCode() : 0);
            hash = hash * 3 ^ (!string.IsNullOrEmpty(FormatString) ? FormatString.GetHashCode() : 0);

            return hash;
        }
    }
}
