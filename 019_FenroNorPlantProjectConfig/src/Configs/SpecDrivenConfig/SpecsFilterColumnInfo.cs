/*
 * Maps a ClassColumn name to an ExternalColumn name, both serialized as child elements, and tags
 * the pair with an in-memory Guid. Copies made by Clone or MakeSaveCopy keep that Guid through
 * AssignFrom, so they compare equal to the source. Compare, the Equals methods, the operators and
 * GetHashCode treat two column infos as equal only when both names and the Guid match.
 */
using System;
using FenroNor.PlantToolsCommon;

using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
   public class SpecsFilterColumnInfo
   {
      public string ClassColumn { get; set; }
      public string ExternalColumn { get; set; }

      /// <summary>
      /// The Guid is not persisted, so each object loaded from XML gets a new Guid, and two loads
      /// of the same file do not compare equal.
      /// </summary>
      private Guid _specsFilterColumnInfoGuid = Guid.NewGuid();
      [XmlIgnore]
      public Guid SpecsFilterColumnInfoGuid
      {
         get
         {
            return _specsFilterColumnInfoGuid;
         }
         set
         {
            _specsFilterColumnInfoGuid = value;
         }
      }

      [XmlIgnore]
      public bool HasErrors => false;

      private SpecsFilterColumnInfo _saveCopy;
      [XmlIgnore]
      public SpecsFilterColumnInfo SaveCopy
      {
         get
         {
            return _saveCopy;
         }
         set
         {
            _saveCopy = value;
         }
      }

      /// <summary>
      /// Keeps a deep copy in SaveCopy; comparing against it stays true until a column name or the
      /// Guid changes.
      /// </summary>
      public void MakeSaveCopy()
      {
         SaveCopy = Clone(true);
      }


      public SpecsFilterColumnInfo Clone(bool makeSaveCopy = false)
      {
         SpecsFilterColumnInfo copy = new SpecsFilterColumnInfo();

         copy.AssignFrom(this, makeSaveCopy);

         return copy;
      }

      public void AssignFrom(SpecsFilterColumnInfo src, bool makeSaveCopy = false)
      {
         ClassColumn = src.ClassColumn.StringCopy();
         ExternalColumn = src.ExternalColumn.StringCopy();
         SpecsFilterColumnInfoGuid = src.SpecsFilterColumnInfoGuid;
      }

      public override string ToString()
      {
         return $"{base.ToString()} <{SpecsFilterColumnInfoGuid}> (V2), <{ClassColumn}>, <{ExternalColumn}>";
      }


      public bool Compare(SpecsFilterColumnInfo second)
      {
         if (second == null)
         {
            return false;
         }

         return ClassColumn == second.ClassColumn &&
            ExternalColumn == second.ExternalColumn &&
            SpecsFilterColumnInfoGuid == second.SpecsFilterColumnInfoGuid;
      }

      /// <summary>
      /// Backs == and !=. It accepts null on either side, but a non-null argument of another type
      /// throws InvalidCastException.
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

         return ((SpecsFilterColumnInfo)first).Compare((SpecsFilterColumnInfo)second);
      }

      public override bool Equals(object second)
      {
         if (second == null)
         {
            return false;
         }

         return second is SpecsFilterColumnInfo && Compare((SpecsFilterColumnInfo)second);
      }

      public static bool operator ==(SpecsFilterColumnInfo first, SpecsFilterColumnInfo second)
      {
         return Equals(first, second);
      }

      public static bool operator !=(SpecsFilterColumnInfo first, SpecsFilterColumnInfo second)
      {
         return !Equals(first, second);
      }

      /// <summary>
      /// Starting at 7, each of the three fields is folded in as (hash * 3) ^ its hash, with 0
      /// standing in for a null name. These are the same fields Compare checks, so equal objects
      /// hash alike.
      /// </summary>
      public override int GetHashCode()
      {
         int hash = 7;

         hash = hash * 3 ^ (ClassColumn != null ? (int)ClassColumn.GetHashCode() : 0);
         hash = hash * 3 ^ (ExternalColumn != null ? (int)ExternalColumn.GetHashCode() : 0);
         hash = hash * 3 ^ SpecsFilterColumnInfoGuid.GetHashCode();

         return hash;
      }

   }
}
