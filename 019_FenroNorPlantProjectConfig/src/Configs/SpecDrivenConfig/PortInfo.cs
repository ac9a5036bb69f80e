/*
 * Holds one port's XML-mapped settings (its PortName, size and end-type property names and an
 * ordered list of PropertyMapping entries) plus a Guid identity that the XmlSerializer neither
 * writes nor reads. Clone and MakeSaveCopy both run through AssignFrom, which copies the Guid as
 * well, so a copy compares equal to its source until either one is edited. Compare, both Equals
 * methods, the operators and GetHashCode share one equality: every field, the Guid and each list
 * entry by position.
 */
using System;
using System.Collections.Generic;
using FenroNor.ElriTor;

using FenroNor.PlantToolsCommon;

using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
   public class PortInfo
   {
      public PortInfo()
      {
      }
      public PortInfo(PortName portName, string sizeProperty, string endTypeProperty)
      {
         PortName = portName;
         SizeProperty = sizeProperty;
         EndTypeProperty = endTypeProperty;
      }

      [XmlAttribute("PortName")]
      public PortName PortName { get; set; }
      [XmlElement(ElementName = "SizeProperty")]
      public string SizeProperty { get; set; }
      [XmlElement(ElementName = "EndTypeProperty")]
      public string EndTypeProperty { get; set; }
      [XmlArray("OtherProperties"), XmlArrayItem(typeof(PropertyMapping), ElementName = "PropertyMapping")]
      public List<PropertyMapping> OtherProperties { get; set; }

      /// <summary>
      /// Each new instance gets a fresh Guid, including one the XmlSerializer builds on load, so
      /// two loads of the same XML compare unequal.
      /// </summary>
      private Guid _portInfoGuid = Guid.NewGuid();
      [XmlIgnore]
      public Guid PortInfoGuid
      {
         get
         {
            return _portInfoGuid;
         }
         set
         {
            _portInfoGuid = value;
         }
      }

      [XmlIgnore]
      public bool HasErrors => false;

      private PortInfo _saveCopy;
      [XmlIgnore]
      public PortInfo SaveCopy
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


      public PortInfo Clone(bool makeSaveCopy = false)
      {
         PortInfo copy = new PortInfo();

         copy.AssignFrom(this, makeSaveCopy);

         return copy;
      }

      /// <summary>
      /// The list is rebuilt from a Clone of each entry, so source and target share no
      /// PropertyMapping instances. When src.OtherProperties is null the target keeps its current
      /// list, which for a fresh Clone means null.
      /// </summary>
      public void AssignFrom(PortInfo src, bool makeSaveCopy = false)
      {

         PortName = src.PortName;       // this is an enum thus value type

         SizeProperty = src.SizeProperty.StringCopy();
         EndTypeProperty = src.EndTypeProperty.StringCopy();
         if (src.OtherProperties != null)
         {
            OtherProperties = new List<PropertyMapping>();
            foreach (PropertyMapping propertyMapping in src.OtherProperties)
            {
               OtherProperties.Add(propertyMapping?.Clone());  //propertyMapping could be null
            }
         }
         
         PortInfoGuid = src.PortInfoGuid;
      }

      public override string ToString()
      {
         return $"{base.ToString()} <{PortInfoGuid}> (V2), <{PortName}>, <{SizeProperty}>, <{EndTypeProperty}>";
      }


      /// <summary>
      /// The count test comes first so the indexed loop cannot run past the end of second's list. A
      /// null list and an empty one both count as 0 and so compare equal.
      /// </summary>
      public bool Compare(PortInfo second)
      {
         if (second == null)
         {
            return false;
         }

         if ((OtherProperties?.Count ?? 0) != (second.OtherProperties?.Count ?? 0))
         {
            return false;
         }

         if (PortName != second.PortName ||
            SizeProperty != second.SizeProperty ||
            EndTypeProperty != second.EndTypeProperty ||
            PortInfoGuid != second.PortInfoGuid)
         {
            return false;
         }

         for (int i = 0; i < (OtherProperties?.Count ?? 0); i++)
         {
            PropertyMapping item1 = OtherProperties[i];
            PropertyMapping item2 = second.OtherProperties[i];

            // Entries are matched by position, so the same mappings in another order make the
            // ports unequal. The item1 != item2 test uses PropertyMapping's overloaded operator,
            // which ends in its Compare.
            if (item1?.PropertyMappingGuid != item2?.PropertyMappingGuid)
            {
               return false;
            }

            if (item2 == null || item1 != item2)
            {
               return false;
            }
         }

         return true;
      }

      /// <summary>
      /// Backs == and !=. Two nulls are equal and one null is not; a non-null argument of another
      /// type throws InvalidCastException on the cast.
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

         return ((PortInfo)first).Compare((PortInfo)second);
      }

      public override bool Equals(object second)
      {
         if (second == null)
         {
            return false;
         }

         return second is PortInfo && Compare((PortInfo)second);
      }

      public static bool operator ==(PortInfo first, PortInfo second)
      {
         return Equals(first, second);
      }

      public static bool operator !=(PortInfo first, PortInfo second)
      {
         return !Equals(first, second);
      }

      /// <summary>
      /// Each step computes (hash * 3) ^ value, so starting from 7 the first step gives 21 ^
      /// PortName.GetHashCode(). All inputs are mutable, so editing an object while it sits in a
      /// hash set changes its hash and lookups stop finding it.
      /// </summary>
      public override int GetHashCode()
      {
         int hash = 7;

         hash = hash * 3 ^ PortName.GetHashCode();

         hash = hash * 3 ^ (SizeProperty != null ? (int)SizeProperty.GetHashCode() : 0);
         hash = hash * 3 ^ (EndTypeProperty != null ? (int)EndTypeProperty.GetHashCode() : 0);
         if (OtherProperties != null && OtherProperties.Count > 0)
         {
            foreach (PropertyMapping propertyMapping in OtherProperties)
            {
               hash = hash * 3 ^ (propertyMapping?.GetHashCode() ?? 0);
            }
         }
         else
         {
            // hash * 3 ^ 0 is just hash * 3, the same step a null list takes, which matches
            // Compare treating null and empty lists as equal.
            hash = hash * 3 ^ 0;
         }

         hash = hash * 3 ^ PortInfoGuid.GetHashCode();

         return hash;
      }


   }
}
