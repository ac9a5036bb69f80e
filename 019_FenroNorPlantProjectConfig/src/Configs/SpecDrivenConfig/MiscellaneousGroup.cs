using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
   /// <summary>
   /// This group holds the welding point classes and the branch symbol classes of the spec-driven
   /// link configuration. It is written to XML under the element Miscellaneous.
   /// </summary>
   [XmlRoot(ElementName = "Miscellaneous")]
   public class MiscellaneousGroup
   {
      public MiscellaneousGroup()
      {
      }

      /// <summary>
      /// Builds the group from a V9 configuration by copying its welding and branch classes.
      /// </summary>
      public MiscellaneousGroup(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src) : this()
      {
         AssignFrom(src);
      }


      private Guid _miscellaneousGroupGuid = Guid.NewGuid();
      public static readonly Guid _settingsId = new Guid("a20bec36-3af6-47a3-8660-8ac31948928c");


      /// <summary>
      /// Log4Net
      /// </summary>
      private static ILog Log => LogHelper.Log();


      #region ProjectConfigurationGroup Properties



      /// <summary>
      /// Each MiscellaneousGroup holds its own parent. Setting it on one instance does not
      /// change it for the others.
      /// </summary>
      private SpecDrivenLinkConfiguration _parentConfiguration = null;

      [XmlIgnore]
      public SpecDrivenLinkConfiguration ParentConfiguration
      {
         get
         {
            return _parentConfiguration;
         }

         set
         {
            _parentConfiguration = value;
         }
      }

      private List<string> _weldingPointClasses;
      [XmlIgnore]
      public List<string> WeldingPointClasses
      {
         get
         {
            // The list is built only once, on the first read, from WeldingClasses. Later changes
            // to WeldingClasses do not reach it. For example, "B,A" becomes ["A","B"]. Split does
            // not trim spaces, so "A, B" gives "A" and " B".
            if (_weldingPointClasses == null)
            {
               _weldingPointClasses = new List<string>();
               if (!string.IsNullOrEmpty(WeldingClasses))
               {
                  var classList = WeldingClasses.Split(',');
                  _weldingPointClasses.AddRange(classList);
                  _weldingPointClasses.Sort();
               }
            }

            return _weldingPointClasses;
         }

         // The setter sorts the given list in place, which changes the caller's list. It fills
         // WeldingPointClassNames and WeldingClasses. For example, ["B","A"] gives "A,B". A null
         // or empty list clears both to null.
         set
         {
            _weldingPointClasses = value;

            if (_weldingPointClasses != null && _weldingPointClasses.Count > 0)
            {
               _weldingPointClasses.Sort();
               string welders = "";
               welders = String.Join<string>(",", _weldingPointClasses);
               WeldingPointClassNames = WeldingClasses = welders;
            }
            else
            {
               WeldingPointClassNames = WeldingClasses = null;
            }

         }
      }


      [XmlIgnore]
      public string WeldingPointClassNames { get; set; }

      /// <summary>
      /// Only this comma-separated string goes to XML. The list and WeldingPointClassNames are
      /// derived values and are not stored.
      /// </summary>
      [XmlElement(ElementName = "WeldingPointClasses")]
      public string WeldingClasses { get; set; }



      // BranchSymbolClasses

      [XmlArray("BranchSymbolClasses")]
      [XmlArrayItem(typeof(PlantProjectConfig.Configs.SpecDrivenConfig.BranchClass), ElementName = "BranchClass")]
      public List<BranchClass> BranchSymbolClasses { get; set; }



      /// <summary>
      /// GUID for this node. Used for linking.
      /// </summary>
      [XmlIgnore]
      public Guid MiscellaneousGroupGuid
      {
         get
         {
            return _miscellaneousGroupGuid;
         }
         set
         {
            _miscellaneousGroupGuid = value;
         }
      }


      [XmlIgnore]
      public bool HasErrors
      {
         // This group never reports errors.
         get { return false; }
      }

      public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
      {
         // No extra settings files belong to this group.
         return false;
      }
      #endregion

      /// <summary>
      /// Returns true if both objects are equal. Is used to compare whether both objects are different and should be saved.
      /// </summary>
      /// <param name="second">Second object to compare to</param>
      /// <returns>true if both are equal</returns>
      public bool Compare(MiscellaneousGroup second)
      {
         if (second == null)
         {
            return false;
         }

         // This is an ordinal string comparison, so "A,B" and "B,A" count as different.
         if (WeldingClasses != second.WeldingClasses)
         {
            return false;
         }

         if ((BranchSymbolClasses != null && second.BranchSymbolClasses == null) ||
             (BranchSymbolClasses == null && second.BranchSymbolClasses != null))
         {
            return false;
         }

         if (BranchSymbolClasses != null && second.BranchSymbolClasses != null)
         {
            if (BranchSymbolClasses.Count != second.BranchSymbolClasses.Count)
            {
               return false;
            }

            // The lists are compared by position, so the same classes in a different order make
            // the groups unequal.
            for (int i = 0; i < BranchSymbolClasses.Count; i++)
            {
               BranchClass branchClass = BranchSymbolClasses[i];

               BranchClass branchClassSecond = second.BranchSymbolClasses[i];

               // The GUIDs are checked first so that a mismatch ends the loop before the full
               // comparison.
               if (branchClass.BranchClassGuid != branchClassSecond.BranchClassGuid)
               {
                  return false;
               }

               // The != here uses the operators defined on BranchClass.
               if (branchClassSecond == null || branchClass != branchClassSecond)
               {
                  return false;
               }
            }
         }

         return true;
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

         return ((MiscellaneousGroup)first).Compare((MiscellaneousGroup)second);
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

         if (!(second is MiscellaneousGroup)) return false;
         return Compare((MiscellaneousGroup)second);
      }

      /// <summary>
      /// Overload for = operator
      /// </summary>
      /// <param name="first">First MiscellaneousGroup</param>
      /// <param name="second">Second MiscellaneousGroup</param>
      /// <returns>true, if both MiscellaneousGroup are the same, otherwise false</returns>
      public static bool operator ==(MiscellaneousGroup first, MiscellaneousGroup second)
      {
         return Equals(first, second);
      }

      /// <summary>
      /// Overload for != operator
      /// </summary>
      /// <param name="first">First MiscellaneousGroup</param>
      /// <param name="second">Second MiscellaneousGroup</param>
      /// <returns>true, if both MiscellaneousGroup are NOT the same, otherwise false</returns>
      public static bool operator !=(MiscellaneousGroup first, MiscellaneousGroup second)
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
            // The hash uses the same fields as Compare and depends on list order. A null list and
            // an empty list both mix in 0, so they hash alike.
            int hash = 7;
            hash = hash * 3 ^ (WeldingClasses != null ? WeldingClasses.GetHashCode() : 0);
            if (BranchSymbolClasses != null && BranchSymbolClasses.Count > 0)
            {
               foreach (var tWelding in BranchSymbolClasses)
               {
                  hash = hash * 3 ^ tWelding.GetHashCode();
               }
            }
            else
            {
               hash = hash * 3 ^ 0;
            }

            return hash;
         }
      }


      #region ISaveInNetSettings

      private MiscellaneousGroup _saveCopy;


      public MiscellaneousGroup SaveCopy { get => _saveCopy; set => _saveCopy = value; }


      public void MakeSaveCopy()
      {
         SaveCopy = Clone(true);
      }

      public MiscellaneousGroup Clone(bool makeSaveCopy = false)
      {
         var newDerived = new MiscellaneousGroup();
         newDerived.AssignFrom(this, makeSaveCopy);
         return newDerived;
      }

      public void AssignFrom(MiscellaneousGroup src, bool makeSaveCopy = false)
      {
         MiscellaneousGroupGuid = MiscellaneousGroupGuid; // Guid is target Guid

         WeldingClasses = src.WeldingClasses.StringCopy();


         // A null source list leaves the target's list unchanged. A clone of a group without
         // branch classes keeps null.
         if (src.BranchSymbolClasses != null)
         {
            BranchSymbolClasses = new List<BranchClass>();
            foreach (var item in src.BranchSymbolClasses)
            {
               // Null entries in the source list stay null in the copy.
               BranchSymbolClasses.Add(item?.Clone());
            }
         }
      }

      /// <summary>
      /// Converts from the V9 configuration. CloneAs turns each V9 branch class into the current
      /// BranchClass type. The group's GUID is left as it is.
      /// </summary>
      public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
      {

         WeldingClasses = src.WeldingClasses.StringCopy();

         if (src.BranchSymbolClasses != null)
         {
            BranchSymbolClasses = new List<BranchClass>();
            foreach (var item in src.BranchSymbolClasses)
            {
               BranchSymbolClasses.Add(item?.CloneAs());
            }
         }
      }

      public void ClearLists()
      {
      }


      public override string ToString()
      {
         // (V2) is used to distinguish between versions
         return $"{base.ToString()} <{MiscellaneousGroupGuid}> (V2)>";
      }



      #endregion

   } // End Class



} // End Namespace
