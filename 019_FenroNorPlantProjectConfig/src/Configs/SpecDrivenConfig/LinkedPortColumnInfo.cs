using System;

using System.Xml;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
   /// <summary>
   /// Holds one linked column pair, a class column and an external column, plus its filter and
   /// visibility flags. It is stored to XML and keeps a save copy so the tool can tell when the
   /// values have changed.
   /// </summary>
   public class LinkedPortColumnInfo
   {
      public LinkedPortColumnInfo()
      {

         // Visible is not set here, so it also starts as false, the default for bool.
         UseAsFilter = false;
      }


      /// <summary>
      /// Every new instance gets its own GUID. The GUID is marked XmlIgnore, so it is not written
      /// to XML. AssignFrom overwrites it with the source's GUID.
      /// </summary>
      private Guid _linkedPortColumnInfoGuid = Guid.NewGuid();


      #region ProjectConfigurationGroup Properties

      [XmlElement(ElementName = "ClassColumn")]
      public string ClassColumn { get; set; }

      [XmlElement(ElementName = "ExternalColumn")]
      public string ExternalColumn { get; set; }

      [XmlAttribute("UseAsFilter")]
      public bool UseAsFilter { get; set; }

      [XmlAttribute("Visible")]
      public bool Visible { get; set; }

      /// <summary>
      /// GUID for this node. Used for linking.
      /// </summary>
      [XmlIgnore]
      public Guid LinkedPortColumnInfoGuid
      {
         get
         {
            return _linkedPortColumnInfoGuid;
         }
         set
         {
            _linkedPortColumnInfoGuid = value;
         }
      }

      [XmlIgnore]
      public bool HasErrors
      {
         // This class never reports errors.
         get { return false; }
      }

      #endregion
      #region ISaveInNetSettings Implementation

      private LinkedPortColumnInfo _saveCopy;


      [XmlIgnore]
      public LinkedPortColumnInfo SaveCopy { get => _saveCopy; set => _saveCopy = value; }


      public void MakeSaveCopy()
      {
         // The save copy keeps the source's GUID. Compare therefore returns true against it until
         // a stored value is changed.
         SaveCopy = Clone(true);
      }

      public LinkedPortColumnInfo Clone(bool makeSaveCopy = false)
      {
         var newDerived = new LinkedPortColumnInfo();
         newDerived.AssignFrom(this, makeSaveCopy);
         return newDerived;
      }
      public void AssignFrom(LinkedPortColumnInfo src, bool makeSaveCopy = false)
      {
         UseAsFilter = src.UseAsFilter;
         Visible = src.Visible;
         ClassColumn = src.ClassColumn.StringCopy();
         ExternalColumn = src.ExternalColumn.StringCopy();
         // The GUID is copied as well. A clone must match its source in Compare, and Compare
         // includes the GUID.
         LinkedPortColumnInfoGuid = src.LinkedPortColumnInfoGuid; // GUID belongs to target
      }


      public override string ToString()
      {
         // (V2) is used to distinguish between versions
         return $"{base.ToString()} <{LinkedPortColumnInfoGuid}> (V2), <{ClassColumn}>, <{ExternalColumn}>, <{UseAsFilter}>, <{Visible}>";
      }

      /// <summary>
      /// Returns true if both objects are equal. Is used to compare whether both objects are different and should be saved.
      /// </summary>
      /// <param name="second">Second object to compare to</param>
      /// <returns>true if both are equal</returns>
      public bool Compare(LinkedPortColumnInfo second)
      {
         // A null argument never counts as equal. The case where both sides are null is handled by
         // the static Equals.
         if (second == null)
         {
            return false;
         }

         return UseAsFilter == second.UseAsFilter && Visible == second.Visible && ClassColumn == second.ClassColumn &&
            ExternalColumn == second.ExternalColumn && LinkedPortColumnInfoGuid == second.LinkedPortColumnInfoGuid;
      }



      /// <summary>
      /// Returns true, if both objects are equal. This is an overload which also considers if one of the objects is null and the other isn't.
      /// </summary>
      /// <param name="first">First object to compare</param>
      /// <param name="second">Second object to compare</param>
      /// <returns>returns true, if both objects are equal. Especially returns true, if both objects are null.</returns>
      public static bool Equals(object first, object second)
      {
         // The parameters are typed object, so these null checks compare references and do not
         // call the overloaded operators again.
         if (first == null && second == null)
         { return true; }
         if (first == null)
         { return false; }
         if (second == null)
         { return false; }

         // If either argument is not a LinkedPortColumnInfo, the cast throws an
         // InvalidCastException instead of returning false.
         return ((LinkedPortColumnInfo)first).Compare((LinkedPortColumnInfo)second);
      }


      /// <summary>
      /// IEquatable Method to Equal. Returns true if both objects are equal.
      /// </summary>
      /// <param name="second">Second objects to compare to.</param>
      /// <returns>returns true if objects are equal. Otherwise false.</returns>
      public override bool Equals(object second)
      {
         if (second == null)
         { return false; }

         // Any other type, including a subtype check failure, counts as not equal. No exception is
         // thrown here.
         if (!(second is LinkedPortColumnInfo)) return false;
         return Compare((LinkedPortColumnInfo)second);
      }

      /// <summary>
      /// Overload for = operator
      /// </summary>
      /// <param name="first">Fist LinkedPortColumnInfo</param>
      /// <param name="second">Second LinkedPortColumnInfo</param>
      /// <returns>true, if both LinkedPortColumnInfo are the same, otherwise false</returns>
      public static bool operator ==(LinkedPortColumnInfo first, LinkedPortColumnInfo second)
      {
         // This calls the static Equals(object, object). Comparing against null with == is
         // therefore safe from recursion.
         return Equals(first, second);
      }

      /// <summary>
      /// Overload for != operator
      /// </summary>
      /// <param name="first">First LinkedPortColumnInfo</param>
      /// <param name="second">Second LinkedPortColumnInfo</param>
      /// <returns>true, if both LinkedPortColumnInfo are NOT the same, otherwise false</returns>
      public static bool operator !=(LinkedPortColumnInfo first, LinkedPortColumnInfo second)
      {
         return !Equals(first, second);
      }

      // Needed by compiler as well
      public override int GetHashCode()
      {
         // if prime numbers for multiplikation and xor are used - the number of the same hash codes is the lowest
         // https://begriffs.com/posts/2018-06-05-cs-falsehoods-programming.html
         unchecked // Overflow positiv-> negative is allowed
         {
            // The hash covers the same five fields as Compare, so equal objects hash the same.
            // Multiplication binds tighter than XOR. With UseAsFilter true and Visible false: 21 ^
            // 1 = 20, then 20 * 3 = 60, then 60 ^ 0 = 60.
            return (((((7 * 3)
               ^ (UseAsFilter.GetHashCode()))
               * 3 ^ (Visible.GetHashCode()))
               * 3 ^ (ClassColumn != null ? ClassColumn.GetHashCode() : 0))
               * 3 ^ (ExternalColumn != null ? ExternalColumn.GetHashCode() : 0))
               * 3 ^ LinkedPortColumnInfoGuid.GetHashCode();
         }
      }


      #endregion


   } // End Class

} // End Namespace
