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
   [XmlRoot(ElementName = "NotPlacedObjectRules")]
   public class NotPlacedObjectRulesGroup
   {
      /// <summary>
      /// The rule list is created up front so that ClearLists and Compare work on a new instance.
      /// </summary>
      public NotPlacedObjectRulesGroup()
      {
         // *** Init Lists ***
         AutopipeNPORules = new List<AutopipeNPORule>();

      }

      /// <summary>
      /// Builds the group from a V9 configuration. The FastenerClassNode setter reads
      /// ParentConfiguration, so the parent must already be set.
      /// </summary>
      public NotPlacedObjectRulesGroup(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src) : this()
      {
         AssignFrom(src);
      }



      private Guid _notPlacedObjectRulesGroupGuid = Guid.NewGuid();
      private string _fastenerClassNode;
      public static readonly Guid _settingsId = new Guid("277ca328-0e63-4e34-a472-b3202c30994b");


      /// <summary>
      /// Log4Net
      /// </summary>
      private static ILog Log => LogHelper.Log();


      #region ProjectConfigurationGroup Properties


      /// <summary>
      /// This field is static, so all NotPlacedObjectRulesGroup instances share one parent
      /// configuration.
      /// </summary>
      private static SpecDrivenLinkConfiguration _parentConfiguration = null;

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

      [XmlElement(ElementName = "FastenerClassNode")]
      public string FastenerClassNode
      {
         get
         {
            return _fastenerClassNode;
         }

         // The setter dereferences ParentConfiguration.IsBaseAction. ParentConfiguration must be
         // set before any assignment, including during XML loading, cloning and conversion from
         // V9. Otherwise a NullReferenceException is thrown.
         set
         {
            // if BaseAction is set we fill in the vaule independend if it is empty or not 
            // if not a BaseAction is active we only set the value if the new value is different
            if (ParentConfiguration.IsBaseAction)
            {
               _fastenerClassNode = value;
            }
            else
            {
               if (_fastenerClassNode != value)
               {
                  _fastenerClassNode = value;
               }
            }
         }
      }

      /// <summary>
      /// This is stored as an element. A null value is omitted from the XML and reads back as null.
      /// </summary>
      [XmlElement(ElementName = "NPOOwnerPortNumberProperty")]
      public string NPOOwnerPortNumberProperty { get; set; }

      [XmlArray("AutopipeNPORules")]
      [XmlArrayItem(typeof(PlantProjectConfig.Configs.SpecDrivenConfig.AutopipeNPORule), ElementName = "AutopipeNPORule")]
      public List<AutopipeNPORule> AutopipeNPORules { get; set; }



      /// <summary>
      /// GUID for this node. Used for linking.
      /// </summary>
      [XmlIgnore]
      public Guid NotPlacedObjectRulesGroupGuid
      {
         get
         {
            return _notPlacedObjectRulesGroupGuid;
         }
         set
         {
            _notPlacedObjectRulesGroupGuid = value;
         }
      }


      [XmlIgnore]
      public bool HasErrors
      {
         get { return false; }
      }

      public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
      {
         return false;
      }
      #endregion


      /// <summary>
      /// Returns true if both objects are equal. Is used to compare whether both objects are different and should be saved.
      /// </summary>
      /// <param name="second">Second object to compare to</param>
      /// <returns>true if both are equal</returns>
      public bool Compare(NotPlacedObjectRulesGroup second)
      {
         // A null argument never counts as equal. The case where both sides are null is handled by
         // the static Equals.
         if (second == null)
         {
            return false;
         }

         if (NPOOwnerPortNumberProperty != second.NPOOwnerPortNumberProperty)
         {
            return false;
         }

         if (FastenerClassNode != second.FastenerClassNode)
         {
            return false;
         }

         if ((AutopipeNPORules != null && second.AutopipeNPORules == null) ||
             (AutopipeNPORules == null && second.AutopipeNPORules != null))
         {
            return false;
         }

         if (AutopipeNPORules != null && second.AutopipeNPORules != null)
         {
            if (AutopipeNPORules.Count != second.AutopipeNPORules.Count)
            {
               return false;
            }

            // The rules are compared by position, so reordering them makes the groups unequal.
            for (int i = 0; i < AutopipeNPORules.Count; i++)
            {
               AutopipeNPORule autopipeNPORule = AutopipeNPORules[i];

               AutopipeNPORule autopipeNPORuleSecond = second.AutopipeNPORules[i];

               if (autopipeNPORule.AutopipeNPORuleGuid != autopipeNPORuleSecond.AutopipeNPORuleGuid)
               {
                  return false;
               }

               // The != here uses the operators defined on AutopipeNPORule.
               if (autopipeNPORuleSecond == null || autopipeNPORule != autopipeNPORuleSecond)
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

         // The hard casts throw if either argument is not a NotPlacedObjectRulesGroup.
         return ((NotPlacedObjectRulesGroup)first).Compare((NotPlacedObjectRulesGroup)second);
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

         if (!(second is NotPlacedObjectRulesGroup)) return false;
         return Compare((NotPlacedObjectRulesGroup)second);
      }

      /// <summary>
      /// Overload for = operator
      /// </summary>
      /// <param name="first">First NotPlacedObjectRulesGroup</param>
      /// <param name="second">Second NotPlacedObjectRulesGroup</param>
      /// <returns>true, if both NotPlacedObjectRulesGroup are the same, otherwise false</returns>
      public static bool operator ==(NotPlacedObjectRulesGroup first, NotPlacedObjectRulesGroup second)
      {
         return Equals(first, second);
      }

      /// <summary>
      /// Overload for != operator
      /// </summary>
      /// <param name="first">First NotPlacedObjectRulesGroup</param>
      /// <param name="second">Second NotPlacedObjectRulesGroup</param>
      /// <returns>true, if both NotPlacedObjectRulesGroup are NOT the same, otherwise false</returns>
      public static bool operator !=(NotPlacedObjectRulesGroup first, NotPlacedObjectRulesGroup second)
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
            // Only the rules go into the hash. Groups that differ only in their strings can share
            // a hash, which is allowed because Compare still tells them apart.
            int hash = 7;

            if (AutopipeNPORules != null && AutopipeNPORules.Count > 0)
            {
               foreach (var tAP in AutopipeNPORules)
               {
                  hash = hash * 3 ^ tAP.GetHashCode();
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

      private NotPlacedObjectRulesGroup _saveCopy;


      public NotPlacedObjectRulesGroup SaveCopy { get => _saveCopy; set => _saveCopy = value; }


      public void MakeSaveCopy()
      {
         SaveCopy = Clone(true);
      }

      public NotPlacedObjectRulesGroup Clone(bool makeSaveCopy = false)
      {
         var newDerived = new NotPlacedObjectRulesGroup();
         newDerived.AssignFrom(this, makeSaveCopy);
         return newDerived;
      }

      /// <summary>
      /// The string copies go through the FastenerClassNode setter, so ParentConfiguration must be
      /// set before cloning.
      /// </summary>
      public void AssignFrom(NotPlacedObjectRulesGroup src, bool makeSaveCopy = false)
      {
         NotPlacedObjectRulesGroupGuid = NotPlacedObjectRulesGroupGuid; // Guid is target Guid
         NPOOwnerPortNumberProperty = src.NPOOwnerPortNumberProperty.StringCopy();
         FastenerClassNode = src.FastenerClassNode.StringCopy();

         // A null source list leaves the target's list unchanged. A fresh clone keeps the empty
         // list from the constructor.
         if (src.AutopipeNPORules != null)
         {
            AutopipeNPORules = new List<AutopipeNPORule>();
            foreach (var item in src.AutopipeNPORules)
            {
               AutopipeNPORules.Add(item?.Clone());
            }
         }

      }

      /// <summary>
      /// Converts from the V9 configuration. CloneAs turns each V9 rule into the current
      /// AutopipeNPORule type.
      /// </summary>
      public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
      {
         NPOOwnerPortNumberProperty = src.NPOOwnerPortNumberProperty.StringCopy();
         FastenerClassNode = src.FastenerClassNode.StringCopy();

         if (src.AutopipeNPORules != null)
         {
            AutopipeNPORules = new List<AutopipeNPORule>();
            foreach (var item in src.AutopipeNPORules)
            {
               AutopipeNPORules.Add(item?.CloneAs());
            }
         }
      }


      /// <summary>
      /// This empties the list in place, so any other holder of the same list sees it cleared too.
      /// </summary>
      public void ClearLists()
      {
         AutopipeNPORules.Clear();

      }


      public override string ToString()
      {
         // (V2) is used to distinguish between versions
         return $"{base.ToString()} <{NotPlacedObjectRulesGroupGuid}> (V2)>";
      }



      #endregion

   } // End Class



} // End Namespace
