/*
 * Serves as a temporary object id that stands for a whole related-properties group rather than a
 * drawing object. Its Id is PlantObjectId.Null unless AssignFrom copies another. Two instances are
 * equal when their Ids compare equal and they reference the same group object. MakeSaveCopy
 * records a snapshot that HasChanges later compares against.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class RelatedPropertiesGroupTempId : IObjectId
    {
        public PlantObjectId Id { get; private set; } = PlantObjectId.Null;

        public RelatedPropertiesGroupTempId(RelatedPropertiesGroup relatedPropertiesGroup)

        {
            RelatedPropertiesGroup = relatedPropertiesGroup;
        }

        public RelatedPropertiesGroup RelatedPropertiesGroup { get; private set; }

        public override string ToString()
        {
            return string.Format("{0}, <{1}>, <{2}>", base.ToString(), Id, RelatedPropertiesGroup);
        }

        #region Implementation of IChangeable

        public RelatedPropertiesGroupTempId SaveCopy { get; set; }

        public bool HasChanges()
        {
            // Before MakeSaveCopy, SaveCopy is null. The != operator then returns true, because
            // static Equals(this, null) is false, so HasChanges reports changes.
            return ((this != SaveCopy) || AreTablesMissing());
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
        #endregion

        public bool IsValid()
        {
            return true;
        }

        #region Copy operators

        /// <summary>
        /// The clone shares the same group object and gets a cloned Id. Its SaveCopy is not copied.
        /// </summary>
        public RelatedPropertiesGroupTempId Clone(bool makeSaveCopy = false)
        {
            var result = new RelatedPropertiesGroupTempId(RelatedPropertiesGroup);

            result.AssignFrom(this, makeSaveCopy);

            return result;
        }

        /// <summary>
        /// Only Id is copied; the group reference and SaveCopy of this instance stay unchanged.
        /// </summary>
        public void AssignFrom(RelatedPropertiesGroupTempId src, bool makeSaveCopy = false)
        {
            Id = src.Id.Clone();
        }

        #endregion Copy operators

        #region Compare and Equality Operators

        public bool Compare(RelatedPropertiesGroupTempId second)
        {
            if (second == null)
            {
                return false;
            }

            // The groups are compared by reference, because RelatedPropertiesGroup defines no
            // equality of its own.
            if (Id != second.Id ||
                RelatedPropertiesGroup != second.RelatedPropertiesGroup)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The parameters are typed object, so these null checks use reference equality and never
        /// recurse into the operators below. A non-null argument of another type throws
        /// InvalidCastException.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null &&
                second == null)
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

            return ((RelatedPropertiesGroupTempId)first).Compare((RelatedPropertiesGroupTempId)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            // Unlike the static Equals, this returns false for other types instead of throwing.
            if (!(second is RelatedPropertiesGroupTempId))
            {
                return false;
            }

            return Compare((RelatedPropertiesGroupTempId)second);
        }

        /// <summary>
        /// Both operators go through static Equals, so two nulls are equal and a null and a
        /// non-null are not.
        /// </summary>
        public static bool operator ==(RelatedPropertiesGroupTempId first, RelatedPropertiesGroupTempId second)
        {
            return (RelatedPropertiesGroupTempId.Equals(first, second));
        }

        public static bool operator !=(RelatedPropertiesGroupTempId first, RelatedPropertiesGroupTempId second)
        {
            return (RelatedPropertiesGroupTempId.Equals(first, second) == false);
        }

        #endregion Compare and Equality Operators

        #region Hash Function

        public override int GetHashCode()
        {
            int hashCode = 0;

            // C# multiplication binds tighter than ^. With a null group, hashCode is 21, and the
            // next line computes (21 * 3) ^ Id hash, which is 63 ^ Id hash.
            hashCode = unchecked(7 * 3) ^ (RelatedPropertiesGroup != null ? RelatedPropertiesGroup.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ Id.GetHashCode();

            return hashCode;
        }

        #endregion
    }
}
