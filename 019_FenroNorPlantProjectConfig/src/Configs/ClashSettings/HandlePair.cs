/*
 * Stores a pair of long handles as XML attributes and gives the pair value semantics: copying,
 * equality and hashing use Handle1 and Handle2 in that order, so (1,2) and (2,1) are different
 * pairs. SaveCopy holds a snapshot that HasChanges compares against.
 */
using FenroNor.PlantProjectConfig.Configs.BaseData;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.ClashSettings
{
    public class HandlePair
    {
        #region Construction

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to deserialize the pair.
        /// </summary>
        public HandlePair(){}

        public HandlePair(long handle1, long handle2)
        {
            Handle1 = handle1;
            Handle2 = handle2;
        }

        #endregion // Construction

        [XmlAttribute] 
        public long Handle1 { get; set; }
        [XmlAttribute]
        public long Handle2 { get; set; }

        #region ISetting implementation

        [XmlIgnore]
        public HandlePair SaveCopy { get; set; }

        [XmlIgnore] public bool IsLoaded { get; set; } = false;

        public bool HasChanges()
        {
            // Through the != operator, a null SaveCopy counts as changed.
            bool hasChanges = this != SaveCopy;
            return hasChanges || AreTablesMissing();
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Copies only the two handles; SaveCopy and IsLoaded are not carried over.
        /// </summary>
        public HandlePair Clone(bool makeSaveCopy = false)
        {
            var newConfig = new HandlePair();

            newConfig.AssignFrom(this, makeSaveCopy);

            return newConfig;
        }

        public void AssignFrom(HandlePair src, bool makeSaveCopy = false)
        {
            Handle1 = src.Handle1;
            Handle2 = src.Handle2;
        }

        public bool Compare(HandlePair second)
        {
            if (second == null)
            {
                return false;
            }

            // Order-sensitive: each handle is compared only with the handle in the same position.
            return Handle1 == second.Handle1 && Handle2 == second.Handle2;
        }

        public static bool Equals(object first, object second)
        {
            if (first == null)
            {
                if (second == null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (second == null)
                {
                    return false;
                }

                // Casts without a type check, so an argument that is not a HandlePair throws
                // InvalidCastException.
                return ((HandlePair)first).Compare((HandlePair)second);
            }
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is HandlePair cs2 && this.Compare(cs2);
        }

        public static bool operator ==(HandlePair first, HandlePair second)
        {
            return Equals(first, (object)second);
        }

        public static bool operator !=(HandlePair first, HandlePair second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;
                // Example: Handle1=1 and Handle2=2 give (21^1)=20, then (20*3)^2=62; a small
                // non-negative long hashes to its own value.
                hash = hash * 3 ^ Handle1.GetHashCode();
                hash = hash * 3 ^ Handle2.GetHashCode();
                return hash;
            }
        }

        #endregion // ISetting implementation
    }
}
