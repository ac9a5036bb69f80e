/*
 * Defines the off-page connector state names and the serializable settings objects for connector
 * classes, colour pairs and property mappings. ConnectorStates converts between internal state
 * names and localized display names in both directions, and sorts names into default, connected
 * and user-defined groups. Each settings class follows the same pattern: AssignFrom copies fields,
 * Clone builds a new object and calls AssignFrom, MakeSaveCopy keeps a clone in an XML-ignored
 * SaveCopy, and Compare holds the field-by-field comparison. The instance Equals, the static
 * Equals and the == and != operators all lead to Compare. OPCClassConfiguration owns a list of
 * OPCMapping objects and compares them by their Key.
 */
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using log4net.Util.TypeConverters;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.OffPageConnectorConfig
{
    /// <summary>
    /// Off-Page Connector states
    /// </summary>
    public static class ConnectorStates
    {
        //OPC states
        public const string Unconnected ="Unconnected";
        public const string Connected = "Connected";
        public const string ConnectedWithOtherProject = "ConnectedWithOtherProject";
        public const string ConnectedWithOtherProjectWithInconsistency = "ConnectedWithOtherProjectWithInconsistency";
        public const string ConnectedWithInconsistency = "ConnectedWithInconsistency";
        public const string UnknownFlowDirection = "UnknownFlowDirection";
        public const string FlowDirectionConflict = "FlowDirectionConflict";
        public const string AttributeFlowTaskList = "AttributeFlowTaskList";

        public const string UserDefinedUnconnected = "Unconnected_Userdefined";

        /// <summary>
        /// Maps each of the eight built-in state names to its localized resource text;
        /// UserDefinedUnconnected has no entry, so GetDisplayName returns it unchanged.
        /// </summary>
        private static readonly Dictionary<string, string> _mapStateNamesToDisplayNames =
          new Dictionary<string, string>()
          {
            { Unconnected, PlantToolResources.Resources.PlantToolsResources.OPC_Settings_Unconnected },
            { Connected, PlantToolResources.Resources.PlantToolsResources.OPC_Settings_Connected },
            { ConnectedWithOtherProject, PlantToolResources.Resources.PlantToolsResources.OPC_Settings_ConnectedToOtherProject },
            { ConnectedWithOtherProjectWithInconsistency, PlantToolResources.Resources.PlantToolsResources.OPC_Settings_ConnectedToOtherProjectWithInconsistencies },
            { ConnectedWithInconsistency, PlantToolResources.Resources.PlantToolsResources.OPC_Settings_Inconsistencies },
            { UnknownFlowDirection, PlantToolResources.Resources.PlantToolsResources.OPC_Settings_UnknownFlowDirection },
            { FlowDirectionConflict, PlantToolResources.Resources.PlantToolsResources.OPC_Settings_FlowDirectionConflict },
            { AttributeFlowTaskList, PlantToolResources.Resources.PlantToolsResources.OPC_Settings_AttributeFlowTaskList },
          };

        /// <summary>
        /// Reverse of the map above, with the localized texts as keys; the resource texts must all
        /// differ, or the collection initializer throws when the class is first used.
        /// </summary>
        private static readonly Dictionary<string, string> _mapStateDisplayNamesToNames =
          new Dictionary<string, string>()
          {
            { PlantToolResources.Resources.PlantToolsResources.OPC_Settings_Unconnected, Unconnected },
            { PlantToolResources.Resources.PlantToolsResources.OPC_Settings_Connected, Connected },
            { PlantToolResources.Resources.PlantToolsResources.OPC_Settings_ConnectedToOtherProject, ConnectedWithOtherProject },
            { PlantToolResources.Resources.PlantToolsResources.OPC_Settings_ConnectedToOtherProjectWithInconsistencies, ConnectedWithOtherProjectWithInconsistency },
            { PlantToolResources.Resources.PlantToolsResources.OPC_Settings_Inconsistencies, ConnectedWithInconsistency },
            { PlantToolResources.Resources.PlantToolsResources.OPC_Settings_UnknownFlowDirection, UnknownFlowDirection },
            { PlantToolResources.Resources.PlantToolsResources.OPC_Settings_FlowDirectionConflict, FlowDirectionConflict },
            { PlantToolResources.Resources.PlantToolsResources.OPC_Settings_AttributeFlowTaskList, AttributeFlowTaskList },
          };

        /// <summary>
        /// True only for the eight built-in names; UserDefinedUnconnected, null and any other text
        /// give false.
        /// </summary>
        public static bool IsDefaultState(string name)
        {
            return name == Unconnected ||
                  name == Connected ||
                  name == ConnectedWithOtherProject ||
                  name == ConnectedWithOtherProjectWithInconsistency ||
                  name == ConnectedWithInconsistency ||
                  name == UnknownFlowDirection ||
                  name == FlowDirectionConflict ||
                  name == AttributeFlowTaskList;
        }

        /// <summary>
        /// Unconnected and UnknownFlowDirection are the two built-in states left out, so
        /// FlowDirectionConflict and AttributeFlowTaskList count as connected.
        /// </summary>
        public static bool IsConnectedState(string name)
        {
            return name == Connected ||
                  name == ConnectedWithOtherProject ||
                  name == ConnectedWithInconsistency ||
                  name == ConnectedWithOtherProjectWithInconsistency ||
                  name == FlowDirectionConflict ||
                  name == AttributeFlowTaskList;
        }
        /// <summary>
        /// Any name that is not one of the eight built-in states counts as user-defined, for
        /// example "Custom" or null; UserDefinedUnconnected is also matched by name.
        /// </summary>
        public static bool IsUserDefinedState(string stateName)
        {
            return stateName == UserDefinedUnconnected || !IsDefaultState(stateName);
        }
        /// <summary>
        /// Null and empty input come back unchanged, and so does any name without a mapped display
        /// text; only the eight built-in names are translated.
        /// </summary>
        public static string GetDisplayName(string stateName)
        {
            if (string.IsNullOrEmpty(stateName))
                return stateName;

            if (!_mapStateNamesToDisplayNames.TryGetValue(stateName, out string? displayName))
                return stateName;

            return displayName;
        }

        /// <summary>
        /// Inverse of GetDisplayName: an unknown display text comes back as it is, so a
        /// user-defined state name passes through both lookups unchanged.
        /// </summary>
        public static string GetName(string stateDisplayName)
        {
            if (string.IsNullOrEmpty(stateDisplayName))
                return stateDisplayName;

            if(!_mapStateDisplayNamesToNames.TryGetValue(stateDisplayName, out string? stateName))
                return stateDisplayName;
            return stateName;
        }

    }
    //--------------------------------------------------------------------------------
    public sealed class OPCClassConfiguration
    {
        /// <summary>
        /// Snapshot made by MakeSaveCopy; AssignFrom never copies it, so every clone starts with a
        /// null SaveCopy.
        /// </summary>
        private OPCClassConfiguration? _saveCopy;

        //Properties:
        public string? Class { get; set; }
        public System.Collections.Generic.List<OPCMapping> Mappings { get; set; } = new();
        public string? NodeExpression { get; set; }
        public string? Rule { get; set; }
        public string? Filter { get; set; }
        //Pseudo properties:
        [XmlIgnore]
        public OPCClassConfiguration? SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public void MakeSaveCopy()
        {
            this.SaveCopy = this.Clone(true);
        }
        public OPCClassConfiguration Clone(bool makeSaveCopy = false)
        {
            OPCClassConfiguration objClone = new OPCClassConfiguration();
            objClone.AssignFrom(this, makeSaveCopy);
            return objClone;
        }

        /// <summary>
        /// When src.Mappings is null this object keeps its current list; otherwise it gets a new
        /// list with a clone of each mapping, and null entries stay null.
        /// </summary>
        public void AssignFrom(OPCClassConfiguration src, bool makeSaveCopy = false)
        {
            Class = src.Class.StringCopy();
            NodeExpression = src.NodeExpression.StringCopy();
            Rule = src.Rule.StringCopy();
            Filter = src.Filter.StringCopy();
            if (src.Mappings != null)
            {
                this.Mappings = new List<OPCMapping>();
                foreach (OPCMapping obj in src.Mappings)
                {
                    this.Mappings.Add(obj?.Clone());
                }
            }
        }

        /// <summary>
        /// object.ToString supplies the type name, and the connector class is appended in angle
        /// brackets.
        /// </summary>
        public override string ToString()
        {
            //used by LogHelper:
            return base.ToString() + " <" + Class + ">";
        }

        /// <summary>
        /// Both casts to object make this a reference null check, so the overloaded == cannot
        /// recurse back into Compare.
        /// </summary>
        public bool Compare(OPCClassConfiguration second)
        {
            if ((Object)second == null)
                return false;

            if (Class != second.Class ||
                NodeExpression != second.NodeExpression ||
                Rule != second.Rule ||
                Filter != second.Filter)
                return false;
            // Each mapping here is looked up in second by its Key. Key holds every field that
            // OPCMapping.Compare checks, so the order of the two lists does not matter, only the
            // count and the key matches.
            if (Mappings != null && second.Mappings != null)
            {
                if (Mappings.Count != second.Mappings.Count)
                    return false;
                foreach (var baseMapping in Mappings)
                {
                    var other = second.Mappings.FirstOrDefault(x => x.Key.Equals(baseMapping.Key));
                    if (other == null || baseMapping != other)
                        return false;
                }
            }
            else if ((Mappings == null && second.Mappings != null) || (Mappings != null && second.Mappings == null))
                return false;
            return true;
        }
        /// <summary>
        /// Hides object.Equals(object, object) for this type: two nulls are equal and one null is
        /// not. Any non-null argument of another type makes the cast throw InvalidCastException.
        /// </summary>
        public static bool Equals(Object first, Object second)
        {
            if (first == null)
            {
                if (second == null)
                    return true;
                return false;
            }
            if (second == null)
                return false;

            return (((OPCClassConfiguration)first).Compare((OPCClassConfiguration)second));
        }

        /// <summary>
        /// Returns false for null and for objects of other types instead of throwing, unlike the
        /// static overload.
        /// </summary>
        public override bool Equals(Object second)
        {
            if (second == null)
                return false;

            OPCClassConfiguration? second_ = second as OPCClassConfiguration;
            if ((object)second_ == null)
                return false;

            return (Compare(second_));
        }
        /// <summary>
        /// Both operators go through the static Equals, so comparing a null with a null gives true
        /// without dereferencing either side.
        /// </summary>
        public static bool operator ==(OPCClassConfiguration first, OPCClassConfiguration second)
        {
            return OPCClassConfiguration.Equals(first, second);
        }
        public static bool operator !=(OPCClassConfiguration first, OPCClassConfiguration second)
        {
            return !OPCClassConfiguration.Equals(first, second);
        }
        /// <summary>
        /// Each field is mixed in as ret = ret*3 XOR hash, with 0 for a null field. With all four
        /// strings null and no mappings the result goes 21, 63, 189, 567. Mappings are mixed in
        /// list order, so two lists that Compare finds equal but hold in a different order can hash
        /// differently.
        /// </summary>
        public override int GetHashCode()
        {
            int ret = 7;
            ret = (ret * 3) ^ (Class != null ? Class.GetHashCode() : 0);
            ret = (ret * 3) ^ (NodeExpression != null ? NodeExpression.GetHashCode() : 0);
            ret = (ret * 3) ^ (Rule != null ? Rule.GetHashCode() : 0);
            ret = (ret * 3) ^ (Filter != null ? Filter.GetHashCode() : 0);
            if (Mappings != null)
            {
                foreach (var map in Mappings)
                {
                    ret = (ret * 3) ^ (map != null ? map.GetHashCode() : 0);
                }
            }
            return ret;
        }
    }//class OPCClassConfiguration
     //--------------------------------------------------------------------------------
    public sealed class OPCColorPair
    {
        //private variables:
        private OPCColorPair? _saveCopy;

        //Properties:
        public string? Name { get; set; }
        public string? Color { get; set; }

        //Pseudo properties:
        [XmlIgnore]
        public OPCColorPair? SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public void MakeSaveCopy()
        {
            this.SaveCopy = this.Clone(true);
        }
        public OPCColorPair Clone(bool makeSaveCopy = false)
        {
            OPCColorPair objClone = new OPCColorPair();
            objClone.AssignFrom(this, makeSaveCopy);
            return objClone;
        }

        /// <summary>
        /// Copies only Name and Color; SaveCopy is left as it was.
        /// </summary>
        public void AssignFrom(OPCColorPair src, bool makeSaveCopy = false)
        {
            Name = src.Name.StringCopy();
            Color = src.Color.StringCopy();
        }
        public override string ToString()
        {
            //used by LogHelper:
            return $"{base.ToString()} <{Name}: {Color}>";
        }

        /// <summary>
        /// Equal only when both Name and Color match with ordinal string equality; two nulls count
        /// as equal.
        /// </summary>
        public bool Compare(OPCColorPair second)
        {
            if ((Object)second == null)
                return false;

            return (Name == second.Name &&
                    Color == second.Color);
        }
        /// <summary>
        /// Same null rules as OPCClassConfiguration.Equals: both null gives true, one null gives
        /// false, and a non-null argument of another type throws on the cast.
        /// </summary>
        public static bool Equals(Object first, Object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;

            return (((OPCColorPair)first).Compare((OPCColorPair)second));
        }

        public override bool Equals(Object second)
        {
            if (second == null)
                return false;

            OPCColorPair? second_ = second as OPCColorPair;
            if ((object)second_ == null)
                return false;

            return Compare(second_);
        }
        public static bool operator ==(OPCColorPair first, OPCColorPair second)
        {
            return OPCColorPair.Equals(first, second);
        }
        public static bool operator !=(OPCColorPair first, OPCColorPair second)
        {
            return !OPCColorPair.Equals(first, second);
        }
        /// <summary>
        /// With Name and Color both null the result goes 7*3 = 21, then 21*3 = 63.
        /// </summary>
        public override int GetHashCode()
        {
            int ret = 7;
            ret = (ret * 3) ^ (Name != null ? Name.GetHashCode() : 0);
            ret = (ret * 3) ^ (Color != null ? Color.GetHashCode() : 0);
            return ret;
        }
    }//class OPCColorPair
     //--------------------------------------------------------------------------------
    public sealed class OPCMapping
    {
        //private variables:
        private OPCMapping? _saveCopy;
        /// <summary>
        /// Cache for MappingDirectionString; it is filled on the first get or by the setter and is
        /// not cleared when MappingDirection or Map is changed directly.
        /// </summary>
        private string? _mappingDirectionString = null;

        //Properties:
        public string PIDClass { get; set; } = string.Empty;
        public string PIDProperty { get; set; } = string.Empty;
        public bool Map { get; set; } = false;
        public bool InconsistencyCheck { get; set; } = true;
        /// <summary>
        /// Stored as an int so it serializes as a number; its values follow MappingDirectionEnum,
        /// where None = 0, Drag = 1, Outgoing = 2 and Incoming = 3.
        /// </summary>
        public int MappingDirection { get; set; } = (int) MappingDirectionEnum.Drag;
        public bool OverrideIfEmpty { get; set; } = false;
        //Pseudo properties:

        [XmlIgnore]
		public string? MappingDirectionString
        {
            get
            {
                // Once a non-blank string is cached it is returned as it is, even if
                // MappingDirection has changed since.
                if (!string.IsNullOrWhiteSpace(_mappingDirectionString))
                    return _mappingDirectionString;

                switch (MappingDirection)
                {
                    case (int)MappingDirectionEnum.None: _mappingDirectionString = PlantToolResources.Resources.PlantToolsResources.OPCSettings_MappingDirection_None; break;
                    case (int)MappingDirectionEnum.Drag: _mappingDirectionString = PlantToolResources.Resources.PlantToolsResources.OPCSettings_MappingDirection_Drag; break;
                    case (int)MappingDirectionEnum.Outgoing: _mappingDirectionString = PlantToolResources.Resources.PlantToolsResources.OPCSettings_MappingDirection_Outgoing; break;
                    // Any number other than 0, 1 or 2 is shown as Incoming, for example 3 or 7.
                    default: _mappingDirectionString = PlantToolResources.Resources.PlantToolsResources.OPCSettings_MappingDirection_Incoming; break;
                }
                return _mappingDirectionString;
            }
            // The text is cached as given. Map is set to false only for None; any text that is not
            // None, Drag or Outgoing, including null, sets Incoming with Map true.
            set
            {
                _mappingDirectionString = value;
                if (_mappingDirectionString == PlantToolResources.Resources.PlantToolsResources.OPCSettings_MappingDirection_None)
                {
                    MappingDirection = (int)MappingDirectionEnum.None;
                    Map = false;
                    return;
                }
                if (_mappingDirectionString == PlantToolResources.Resources.PlantToolsResources.OPCSettings_MappingDirection_Drag)
                {
                    MappingDirection = (int)MappingDirectionEnum.Drag;
                    Map = true;
                    return;
                }
                if (_mappingDirectionString == PlantToolResources.Resources.PlantToolsResources.OPCSettings_MappingDirection_Outgoing)
                {
                    MappingDirection = (int)MappingDirectionEnum.Outgoing;
                    Map = true;
                    return;
                }

                MappingDirection = (int)MappingDirectionEnum.Incoming;
                Map = true;
            }
        }

        [XmlIgnore]
        public string Key => $"{PIDClass}|{PIDProperty}|{Map}|{InconsistencyCheck}|{OverrideIfEmpty}|{MappingDirection}";

        [XmlIgnore]
        public OPCMapping? SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public void MakeSaveCopy()
        {
            this.SaveCopy = this.Clone(true);
        }
        public OPCMapping Clone(bool makeSaveCopy = false)
        {
            OPCMapping objClone = new OPCMapping();
            objClone.AssignFrom(this, makeSaveCopy);
            return objClone;
        }

        /// <summary>
        /// Copies the six stored fields but not the cached direction string, so the clone builds
        /// its text again from MappingDirection on the first get.
        /// </summary>
        public void AssignFrom(OPCMapping src, bool makeSaveCopy = false)
        {
            PIDClass = src.PIDClass.StringCopy();
            PIDProperty = src.PIDProperty.StringCopy();
            Map = src.Map;
            InconsistencyCheck = src.InconsistencyCheck;
            MappingDirection = src.MappingDirection;
            OverrideIfEmpty = src.OverrideIfEmpty;
        }
        /// <summary>
        /// Shows the cached or derived direction text instead of the stored number, so reading it
        /// here can fill the cache.
        /// </summary>
        public override string ToString()
        {
            //used by LogHelper:
            return $"{base.ToString()} <{PIDClass}, {PIDProperty}, {Map}, {InconsistencyCheck}, {OverrideIfEmpty}, {MappingDirectionString}>";
        }

        /// <summary>
        /// Checks the same six fields that make up Key; strings are compared with ordinal equality.
        /// </summary>
        public bool Compare(OPCMapping second)
        {
            if ((object)second == null)
                return false;

            return (PIDClass == second.PIDClass &&
                    PIDProperty == second.PIDProperty &&
                    Map == second.Map &&
                    InconsistencyCheck == second.InconsistencyCheck &&
                    OverrideIfEmpty == second.OverrideIfEmpty &&
                    MappingDirection == second.MappingDirection);
        }
        /// <summary>
        /// Same null rules as the other types here; a non-null argument that is not an OPCMapping
        /// throws on the cast.
        /// </summary>
        public static bool Equals(Object first, Object second)
        {
            if (first == null)
            {
                if (second == null)
                    return true;
                return false;
            }
            if (second == null)
                return false;

            return ((OPCMapping)first).Compare((OPCMapping)second);
        }

        public override bool Equals(Object second)
        {
            if (second == null)
                return false;

            OPCMapping? second_ = second as OPCMapping;
            if ((object)second_ == null)
                return false;

            return Compare(second_);
        }
        public static bool operator ==(OPCMapping first, OPCMapping second)
        {
            return OPCMapping.Equals(first, second);
        }
        public static bool operator !=(OPCMapping first, OPCMapping second)
        {
            return !OPCMapping.Equals(first, second);
        }
        /// <summary>
        /// Uses the same *3 XOR chain as the other classes, with bool and int hashes mixed in after
        /// the two strings.
        /// </summary>
        public override int GetHashCode()
        {
            int ret = 7;
            ret = (ret * 3) ^ (PIDClass != null ? PIDClass.GetHashCode() : 0);
            ret = (ret * 3) ^ (PIDProperty != null ? PIDProperty.GetHashCode() : 0);
            ret = (ret * 3) ^ Map.GetHashCode();
            ret = (ret * 3) ^ InconsistencyCheck.GetHashCode();
            ret = (ret * 3) ^ OverrideIfEmpty.GetHashCode();
            ret = (ret * 3) ^ MappingDirection.GetHashCode();
            return ret;
        }
    }

    /// <summary>
    /// The order of these members fixes the numbers stored in MappingDirection, so inserting or
    /// reordering members changes the meaning of saved settings.
    /// </summary>
    public enum MappingDirectionEnum
    {
        None,
        Drag,
        Outgoing,
        Incoming
    }
}
