using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using System;

using System.Xml;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
   /// <summary>
   /// Holds one mapped column pair with its key and visibility flags. It can also hold a
   /// ClassNewColumnInfo for a class property that is still to be created.
   /// </summary>
   public class MappedColumnInfo
   {
      public MappedColumnInfo()
      {

         // Both flags start false. ClassNewColumnInfo starts null, so IsNewClassProperty starts
         // false.
         Visible = false;
         IsKey = false;

      }


      /// <summary>
      /// The GUID is fresh for each instance and is not stored in XML. AssignFrom overwrites it
      /// with the source's GUID.
      /// </summary>
      private Guid _mappedColumnInfoGuid = Guid.NewGuid();


      #region ProjectConfigurationGroup Properties

      [XmlElement(ElementName = "ClassColumn")]
      public string ClassColumn { get; set; }

      [XmlElement(ElementName = "ExternalColumn")]
      public string ExternalColumn { get; set; }

      [XmlAttribute("Visible")]
      public bool Visible { get; set; }

      [XmlAttribute("IsKey")]
      public bool IsKey { get; set; }

      [XmlElement(ElementName = "ClassNewColumnInfo")]
      public ClassNewColumnInfo ClassNewColumnInfo { get; set; }

      /// <summary>
      /// This has no setter and no XmlIgnore. It is derived only from whether ClassNewColumnInfo is
      /// set.
      /// </summary>
      public bool IsNewClassProperty
      {
         get
         {
            return ClassNewColumnInfo != null;
         }
      }

      /// <summary>
      /// GUID for this node. Used for linking.
      /// </summary>
      [XmlIgnore]
      public Guid MappedColumnInfoGuid
      {
         get
         {
            return _mappedColumnInfoGuid;
         }
         set
         {
            _mappedColumnInfoGuid = value;
         }
      }

      [XmlIgnore]
      public bool HasErrors
      {
         get { return false; }
      }

      #endregion
      #region ISaveInNetSettings Implementation

      private MappedColumnInfo _saveCopy;


      [XmlIgnore]
      public MappedColumnInfo SaveCopy { get => _saveCopy; set => _saveCopy = value; }


      public void MakeSaveCopy()
      {
         // The save copy carries the same GUID and a cloned ClassNewColumnInfo. Later edits to
         // this object do not show up in the copy.
         SaveCopy = Clone(true);
      }

      public MappedColumnInfo Clone(bool makeSaveCopy = false)
      {
         var newDerived = new MappedColumnInfo();
         newDerived.AssignFrom(this, makeSaveCopy);
         return newDerived;
      }
      public void AssignFrom(MappedColumnInfo src, bool makeSaveCopy = false)
      {

         IsKey = src.IsKey;
         Visible = src.Visible;
         ClassColumn = src.ClassColumn.StringCopy();
         ExternalColumn = src.ExternalColumn.StringCopy();
         // When the source has no ClassNewColumnInfo, the target's one is cleared.
         ClassNewColumnInfo = src.ClassNewColumnInfo?.Clone();
         // The GUID is copied so that a clone compares equal to its source.
         MappedColumnInfoGuid = src.MappedColumnInfoGuid; // GUID belongs to target
      }


      public override string ToString()
      {
         // (V2) is used to distinguish between versions
         return $"{base.ToString()} <{MappedColumnInfoGuid}> (V2), <{ClassColumn}>, <{ExternalColumn}>, <{IsKey}>, <{Visible}>";
      }

      /// <summary>
      /// Returns true if both objects are equal. Is used to compare whether both objects are different and should be saved.
      /// </summary>
      /// <param name="second">Second object to compare to</param>
      /// <returns>true if both are equal</returns>
      public bool Compare(MappedColumnInfo second)
      {
         if (second == null)
         {
            return false;
         }

         // Whether ClassNewColumnInfo counts as equal depends on that type's == operator. Without
         // an overload, it is a reference comparison.
         return  IsKey == second.IsKey && Visible == second.Visible && ClassColumn == second.ClassColumn &&
            ExternalColumn == second.ExternalColumn && ClassNewColumnInfo == second.ClassNewColumnInfo && MappedColumnInfoGuid == second.MappedColumnInfoGuid;
      }



      /// <summary>
      /// Returns true, if both objects are equal. This is an overload which also considers if one of the objects is null and the other isn't.
      /// </summary>
      /// <param name="first">First object to compare</param>
      /// <param name="second">Second object to compare</param>
      /// <returns>returns true, if both objects are equal. Especially returns true, if both objects are null.</returns>
      public static bool Equals(object first, object second)
      {
         if (first == null && second == null)
         { return true; }
         if (first == null)
         { return false; }
         if (second == null)
         { return false; }

         // The hard casts throw if either argument is another type. The instance Equals checks the
         // type first.
         return ((MappedColumnInfo)first).Compare((MappedColumnInfo)second);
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

         if (!(second is MappedColumnInfo)) return false;
         return Compare((MappedColumnInfo)second);
      }

      /// <summary>
      /// Overload for = operator
      /// </summary>
      /// <param name="first">Fist MappedColumnInfo</param>
      /// <param name="second">Second MappedColumnInfo</param>
      /// <returns>true, if both MappedColumnInfo are the same, otherwise false</returns>
      public static bool operator ==(MappedColumnInfo first, MappedColumnInfo second)
      {
         // This routes to the static Equals, so a null on either side gives false, and null
         // against null gives true.
         return Equals(first, second);
      }

      /// <summary>
      /// Overload for != operator
      /// </summary>
      /// <param name="first">First MappedColumnInfo</param>
      /// <param name="second">Second MappedColumnInfo</param>
      /// <returns>true, if both MappedColumnInfo are NOT the same, otherwise false</returns>
      public static bool operator !=(MappedColumnInfo first, MappedColumnInfo second)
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
            // The hash covers the same six fields as Compare. A null string or a null
            // ClassNewColumnInfo adds 0. With IsKey true and Visible true: 21 ^ 1 = 20, then 20 *
            // 3 ^ 1 = 61.
            return ((((((7 * 3)
               ^ (IsKey.GetHashCode()))
               * 3 ^ (Visible.GetHashCode()))
               * 3 ^ (ClassColumn != null ? ClassColumn.GetHashCode() : 0))
               * 3 ^ (ExternalColumn != null ? ExternalColumn.GetHashCode() : 0))
                  * 3 ^ (ClassNewColumnInfo != null ? ClassNewColumnInfo.GetHashCode() : 0))
               * 3 ^ MappedColumnInfoGuid.GetHashCode();
         }
      }


      #endregion


   } // End Class

} // End Namespace
