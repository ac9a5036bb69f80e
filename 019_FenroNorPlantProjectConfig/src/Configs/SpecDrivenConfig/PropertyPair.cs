/*
 * Links a PIDProperty name to a P3DProperty name and carries XML-attribute flags for mapping and
 * inconsistency handling, plus an unserialized Guid identity. The constructor sets the flag
 * defaults, and Clone and MakeSaveCopy copy every field through AssignFrom. Compare, both Equals
 * methods, the operators and GetHashCode take in every field and the Guid, so changing any single
 * flag makes a pair unequal to its saved copy.
 */
using System;
using FenroNor.PlantToolsCommon;

using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
   public class PropertyPair
   {
      /// <summary>
      /// The XmlSerializer builds instances through this constructor, so an attribute missing from
      /// the XML keeps the value set here: MapProperty true, the other two flags false and
      /// NoUpdate.
      /// </summary>
      public PropertyPair()
      {
         UseForInconsistencyCheck = false;
         MapProperty = true;
         AllowIgnoringInconsistency = false;
         InconsistencyUpdateType = InconsistencyUpdateType.NoUpdate;
      }

      public string PIDProperty { get; set; }
      public string P3DProperty { get; set; }
      // in XSD
      [XmlAttribute]
      public bool MapProperty { get; set; }
      [XmlAttribute]
      public bool UseForInconsistencyCheck { get; set; }

      [XmlAttribute]
      public InconsistencyUpdateType InconsistencyUpdateType { get; set; }
      [XmlAttribute]
      public bool AllowIgnoringInconsistency { get; set; }

      /// <summary>
      /// Each instance gets a new Guid, including every one loaded from XML, because XmlIgnore
      /// keeps the Guid out of the file.
      /// </summary>
      private Guid _propertyPairGuid = Guid.NewGuid();
      [XmlIgnore]
      public Guid PropertyPairGuid
      {
         get
         {
            return _propertyPairGuid;
         }
         set
         {
            _propertyPairGuid = value;
         }
      }



      [XmlIgnore]
      public bool HasErrors =>  false;

      private PropertyPair _saveCopy;
      [XmlIgnore]
      public PropertyPair SaveCopy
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


      public void MakeSaveCopy()
      {
         SaveCopy = Clone(true);
      }


      public PropertyPair Clone(bool makeSaveCopy = false)
      {
         PropertyPair copy = new PropertyPair();

         copy.AssignFrom(this, makeSaveCopy);

         return copy;
      }

      /// <summary>
      /// Copies all seven members, the flags as plain values and the strings through StringCopy.
      /// Any new serialized property must also be added here, in Compare and in GetHashCode, or
      /// clones and comparisons will miss it.
      /// </summary>
      public void AssignFrom(PropertyPair src, bool makeSaveCopy = false)
      {
         PIDProperty = src.PIDProperty.StringCopy();
         P3DProperty = src.P3DProperty.StringCopy();
         MapProperty = src.MapProperty;
         UseForInconsistencyCheck = src.UseForInconsistencyCheck;
         InconsistencyUpdateType = src.InconsistencyUpdateType;
         AllowIgnoringInconsistency = src.AllowIgnoringInconsistency;
         PropertyPairGuid = src.PropertyPairGuid;
      }

      /// <summary>
      /// Only the Guid, the two names and MapProperty appear in the text; the inconsistency
      /// settings are left out.
      /// </summary>
      public override string ToString()
      {
         return $"{base.ToString()} <{PropertyPairGuid}> (V2), <{PIDProperty}>, <{P3DProperty}>, <{MapProperty}>";
      }


      public bool Compare(PropertyPair second)
      {
         if (second == null)
         {
            return false;
         }

         return PIDProperty == second.PIDProperty &&
            P3DProperty == second.P3DProperty && 
            MapProperty == second.MapProperty &&
            UseForInconsistencyCheck == second.UseForInconsistencyCheck &&
            InconsistencyUpdateType == second.InconsistencyUpdateType &&
            AllowIgnoringInconsistency == second.AllowIgnoringInconsistency &&
            PropertyPairGuid == second.PropertyPairGuid;
      }

      /// <summary>
      /// Backs == and !=. Two nulls are equal and one null is unequal; a non-null object that is
      /// not a PropertyPair throws on the cast.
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

         return ((PropertyPair)first).Compare((PropertyPair)second);
      }

      public override bool Equals(object second)
      {
         if (second == null)
         {
            return false;
         }

         return second is PropertyPair && Compare((PropertyPair)second);
      }

      public static bool operator ==(PropertyPair first, PropertyPair second)
      {
         return Equals(first, second);
      }

      public static bool operator !=(PropertyPair first, PropertyPair second)
      {
         return !Equals(first, second);
      }

      /// <summary>
      /// Hashes the same seven members that Compare checks, each step computing (hash * 3) ^ value
      /// from a start of 7, so pairs that Compare as equal also get equal hashes.
      /// </summary>
      public override int GetHashCode()
      {
         int hash = 7;

         // Pid
         hash = hash * 3 ^ (PIDProperty != null ? (int)PIDProperty.GetHashCode() : 0);
         hash = hash * 3 ^ (P3DProperty != null ? (int)P3DProperty.GetHashCode() : 0);
         hash = hash * 3 ^ MapProperty.GetHashCode();
         hash = hash * 3 ^ UseForInconsistencyCheck.GetHashCode();
         hash = hash * 3 ^ InconsistencyUpdateType.GetHashCode();
         hash = hash * 3 ^ AllowIgnoringInconsistency.GetHashCode();
         hash = hash * 3 ^ PropertyPairGuid.GetHashCode();

         return hash;
      }

   }
}
