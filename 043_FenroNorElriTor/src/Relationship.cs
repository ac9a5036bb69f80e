/*
 * Immutable record of a named relationship between two plant objects, each with a role, plus a
 * boolean kind flag. Equality is by value over all six fields. Compare does the field checks, and
 * the instance Equals, the static Equals and the == and != operators all route to it. GetHashCode
 * mixes the same six fields, so equal relationships hash alike.
 */
using System;

// ReSharper disable once CheckNamespace

namespace FenroNor.ElriTor
{
    public class Relationship
    {
        public Relationship(PlantObjectId mainPlantObjId, PlantObjectId relatedPlantObjectId,
            string relationshipName, string mainObjRole, string relatedObjRole,
            bool isACPRelationshipType)
        {
            MainPlantObjectId = mainPlantObjId;
            RelatedPlantObjectId = relatedPlantObjectId;
            RelationshipName = relationshipName;
            MainObjectRole = mainObjRole;
            RelatedObjectRole = relatedObjRole;
            IsACPRelationshipType = isACPRelationshipType;

        }

        public string RelationshipName { get; private set; }

        public string MainObjectRole { get; private set; }

        public PlantObjectId MainPlantObjectId { get; private set; }

        public string RelatedObjectRole { get; private set; }

        public PlantObjectId RelatedPlantObjectId { get; private set; }

        public bool IsACPRelationshipType { get; private set; }

        /// <summary>
        /// base.ToString() yields the type's full name, so the text starts with it, followed by the
        /// bracketed fields.
        /// </summary>
        public override string ToString()
        {
            return
                $"{base.ToString()}: <{RelationshipName}>, <{MainObjectRole}>: <{MainPlantObjectId}>, <{RelatedObjectRole}>: <{RelatedPlantObjectId}>, <{IsACPRelationshipType}>";
        }

        /// <summary>
        /// The string fields compare ordinally through string.Equals, and the two ids through ==.
        /// </summary>
        public bool Compare(Relationship second)
        {
            return RelationshipName.Equals(second.RelationshipName) &&
                   MainObjectRole.Equals(second.MainObjectRole) &&
                   this.MainPlantObjectId == second.MainPlantObjectId &&
                   RelatedObjectRole.Equals(second.RelatedObjectRole) &&
                   this.RelatedPlantObjectId == second.RelatedPlantObjectId &&
                   this.IsACPRelationshipType == second.IsACPRelationshipType;
        }


        /// <summary>
        /// Two nulls are equal and a single null is unequal; otherwise both arguments are cast to
        /// Relationship, so an argument of another type throws InvalidCastException. The == and !=
        /// operators rely on this null handling.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((Relationship)first).Compare(((Relationship)second));
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return second is Relationship && this.Compare((Relationship)second);
        }

        public static bool operator ==(Relationship first, Relationship second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(Relationship first, Relationship second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // hash * 3 ^ x parses as (hash * 3) ^ x: starting from 7, the first step gives 21 XOR
            // the name's hash, and each later field repeats this. unchecked lets the
            // multiplication wrap instead of throwing.
            unchecked // Enable calculation of hashvalue to overflow without errors
            {
                int hash = 7;
                hash = hash * 3 ^ this.RelationshipName.GetHashCode();
                hash = hash * 3 ^ this.MainObjectRole.GetHashCode();
                hash = hash * 3 ^ this.MainPlantObjectId.GetHashCode();
                hash = hash * 3 ^ this.RelatedObjectRole.GetHashCode();
                hash = hash * 3 ^ this.RelatedPlantObjectId.GetHashCode();
                hash = hash * 3 ^ this.IsACPRelationshipType.GetHashCode();

                return hash;
            }
        }
    }
}
