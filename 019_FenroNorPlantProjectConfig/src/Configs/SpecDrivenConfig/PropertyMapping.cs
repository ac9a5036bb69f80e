/*
 * Pairs a SpecProperty name with a ClassProperty name, both written as child elements under their
 * property names, and tags the pair with an unserialized Guid. Clone and MakeSaveCopy copy through
 * AssignFrom, Guid included. Equality, the operators and GetHashCode all use the two strings plus
 * that Guid.
 */
using System;
using FenroNor.PlantToolsCommon;

using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
   public class PropertyMapping
   {
      public string SpecProperty { get; set; }
      public string ClassProperty { get; set; }

      /// <summary>
      /// Each instance starts with a new Guid, including one the XmlSerializer creates while
      /// loading, so matching strings alone never make two independently created mappings equal.
      /// </summary>
      private Guid _propertyMappingGuid = Guid.NewGuid();
      [XmlIgnore]
      public Guid PropertyMappingGuid
      {
         get
         {
            return _propertyMappingGuid;
         }
         set
         {
            _propertyMappingGuid = value;
         }
      }

      [XmlIgnore]
      public bool HasErrors => false;

      private PropertyMapping _saveCopy;
      [XmlIgnore]
      public PropertyMapping SaveCopy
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


      public PropertyMapping Clone(bool makeSaveCopy = false)
      {
         PropertyMapping copy = new PropertyMapping();

         copy.AssignFrom(this, makeSaveCopy);

         return copy;
      }

      /// <summary>
      /// Copies only the two strings and the Guid. PortInfo.AssignFrom calls Clone, which runs
      /// this, to give each port its own list entries.
      /// </summary>
      public void AssignFrom(PropertyMapping src, bool makeSaveCopy = false)
      {
         SpecProperty = src.SpecProperty.StringCopy();
         ClassProperty = src.ClassProperty.StringCopy();
         PropertyMappingGuid = src.PropertyMappingGuid;
      }

      public override string ToString()
      {
         return $"{base.ToString()} <{PropertyMappingGuid}> (V2), <{SpecProperty}>, <{ClassProperty}>";
      }


      public bool Compare(PropertyMapping second)
      {
         if (second == null)
         {
            return false;
         }

         return SpecProperty == second.SpecProperty &&
            ClassProperty == second.ClassProperty &&
            PropertyMappingGuid == second.PropertyMappingGuid;
      }

      /// <summary>
      /// Backs == and !=. Null matches only null, and a non-null argument that is not a
      /// PropertyMapping throws on the cast.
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

         return ((PropertyMapping)first).Compare((PropertyMapping)second);
      }

      public override bool Equals(object second)
      {
         if (second == null)
         {
            return false;
         }

         return second is PropertyMapping && Compare((PropertyMapping)second);
      }

      public static bool operator ==(PropertyMapping first, PropertyMapping second)
      {
         return Equals(first, second);
      }

      public static bool operator !=(PropertyMapping first, PropertyMapping second)
      {
         return !Equals(first, second);
      }

      /// <summary>
      /// Uses the same (hash * 3) ^ value scheme as PortInfo, with a null string folding in 0.
      /// Every input is mutable, so change a mapping only while it is not held in a hash set or
      /// used as a dictionary key.
      /// </summary>
      public override int GetHashCode()
      {
         int hash = 7;

         // objects
         hash = hash * 3 ^ (SpecProperty != null ? (int)SpecProperty.GetHashCode() : 0);
         hash = hash * 3 ^ (ClassProperty != null ? (int)ClassProperty.GetHashCode() : 0);

         // Structure!
         hash = hash * 3 ^ PropertyMappingGuid.GetHashCode();

         return hash;
      }

   }
}
