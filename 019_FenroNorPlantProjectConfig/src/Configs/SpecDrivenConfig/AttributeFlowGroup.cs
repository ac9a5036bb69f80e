namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;

using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using System;
using log4net;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;


/// <summary>
///  AttributeFlow Group configuration data
///   
///     
/// </summary>
[XmlRoot(ElementName = "AttributeFlow")]
public class AttributeFlowGroup
{
    #region Members and properties

    #region public static readonly Guid _settingsId = new Guid("{5fc18e73-2af7-4c71-a9f3-9a5c2d7f42be}");
    public static readonly Guid _settingsId = new Guid("{5fc18e73-2af7-4c71-a9f3-9a5c2d7f42be}");
    #endregion

    #region private const string AttributeFlowPropertySpecColumn = "#SpecColumn#";
    private const string AttributeFlowPropertySpecColumn = "#SpecColumn#";
    #endregion

    #region LOG
    private static ILog Log
    {
        get
        {
            return PlantToolLogger.LogHelper.Log();
        }
    }
    #endregion

    #region CTORs
    /// <summary>
    /// initializes a new instance of Attribute flow group V2 with an empty object
    /// <summary>
    /// <param></param>
    public AttributeFlowGroup()
    {
        AttributeFlowEnabled = true;
        TriggerAttributeFlowWhenDeletingSegmentBreakers = false;
        AttributeFlowPortsInfo = CreateDefaultAttributeFlowPortsInfo();
        // This back reference lets the ports info reach the group's parent when it works out
        // IsBaseAction.
        AttributeFlowPortsInfo.ParentConfiguration = this;
    }
    /// <summary>
    /// Initializes a new instance of the AttributeFlowGroup class with base action configuration
    /// <summary>
    /// <param name="src">SpecDrivenLinkConfiguration sourceobject</param>
    public AttributeFlowGroup(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src)
        : this()
    {
        // Call the instance method to avoid code duplication
        AssignFrom(src, false);
    }
    #endregion


    #region public SpecDrivenLinkConfiguration ParentConfiguration { get; set; }
    private SpecDrivenLinkConfiguration _parentConfiguration = null;

    [XmlIgnore]
    public SpecDrivenLinkConfiguration ParentConfiguration
    {
        get { return _parentConfiguration; }
        set 
        { 
            _parentConfiguration = value;
            if (AttributeFlowPortsInfo != null)
            {
                // The ports info points back to this group, not to the configuration, so its
                // IsBaseAction walks two levels up.
                AttributeFlowPortsInfo.ParentConfiguration = this;
            }
        }
    }
    #endregion

    // Core Properties

    /// <summary>
    /// Enable or bypass the AttributeFlow feature.
    /// </summary>
    [XmlAttribute("AttributeFlowEnabled")]
    public bool AttributeFlowEnabled { get; set; }

    /// <summary>
    /// A list of user defnied rules that is applied during AttributeFLow. Rules are provisioning group dependent.
    /// </summary>
    [XmlArray("AttributeFlowUserRuleDefinitions")]
    [XmlArrayItem(typeof(AttributeFlowUserRuleDefinition), ElementName = "AttributeFlowUserRuleDefinition")]
    public List<AttributeFlowUserRuleDefinition> AttributeFlowUserRuleDefinitions { get; set; }

    /// <summary>
    /// Trigger an attribute flow when deleting a segment breaker.
    /// </summary>
    [XmlAttribute("TriggerAttributeFlowWhenDeletingSegmentBreakers")]
    public bool TriggerAttributeFlowWhenDeletingSegmentBreakers { get; set; }

    /// <summary>
    /// A group that contains the definitions and properties of the In/Out ports of parts/symbols.
    /// </summary>
    [XmlElement(ElementName = "AttributeFlowPortsInfo")]
    public AttributeFlowPortsInfo AttributeFlowPortsInfo { get; set; }
  

  

    // Attribute flow group

    /// <summary>
    /// A list of the properties that is used ni the attribute flow.
    /// </summary>
    [XmlArray("AttributeFlowProperties")]
    [XmlArrayItem(typeof(AttributeFlowProperty), ElementName = "AttributeFlowProperty")]

    public List<AttributeFlowProperty> AttributeFlowProperties
    {
        get
        {
            // Defaults are created lazily, and only outside base actions. For a base action a
            // missing list stays null, so the XML keeps exactly what was stored.
            // Without a ParentConfiguration no defaults are created.
            if (ParentConfiguration != null && !ParentConfiguration.IsBaseAction && _attributeFlowProperties == null)
            {
                    _attributeFlowProperties = CreateDefaultAttributeFlowProperties();
            }
            return _attributeFlowProperties;
        }
        set
        {
            if (ParentConfiguration == null || ParentConfiguration.IsBaseAction)
            {
                _attributeFlowProperties = value;
            }
            else if (_attributeFlowProperties != value)
            {
                _attributeFlowProperties = value;
            }
            _attributeFlowProperties = value;
        }
    }
    #region private List<AttributeFlowProperty> _attributeFlowProperties;
    private List<AttributeFlowProperty> _attributeFlowProperties;
    #endregion


    /// <summary>
    /// Gives the identifier of the version of the configuration group that also is used to tell which guid initialize the configure file.
    /// </summary>
    [XmlIgnore]
    public Guid AttributeFlowGroupGuid
    {
        get
        {
            return _attributeFlowGroupGuid;
        }
        set
        {
            _attributeFlowGroupGuid = value;
        }
    }

    #region private Guid _attributeFlowGroupGuid = Guid.NewGuid();
    /// <summary>
    /// Every new instance, clones included before AssignFrom runs, starts with its own random guid.
    /// </summary>
    private Guid _attributeFlowGroupGuid = Guid.NewGuid();
    #endregion

    /// <summary>
    /// Returns true if an instance of the configuration group or ant of it's serve objetcts contains an error or more.
    /// </summary>
    [XmlIgnore]
    public bool HasErrors { get; }
    #endregion



    #region public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
    /// <summary>
    /// This always returns false and never touches the list.
    /// </summary>
    public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
    {
        return false;
    }
    #endregion


    #region Public Methods
    #region public bool Compare(AttributeFlow second)
    /// <summary>
    /// Member Compare method that compares the data of two V1 versions of the group properties
    /// </summary>
    /// <param name="second">The second object in the comparision </param>
    /// <returns> Returns true when member all data in the two comparable instances are equal, otherwise false </returns>
    public bool Compare(AttributeFlowGroup second)
    {
        if (second == null)
        {
            return false;
        }
        // Group-level comparison
        if (this.AttributeFlowEnabled != second.AttributeFlowEnabled ||
            this.TriggerAttributeFlowWhenDeletingSegmentBreakers != second.TriggerAttributeFlowWhenDeletingSegmentBreakers ||
            this.AttributeFlowPortsInfo != second.AttributeFlowPortsInfo)
        {
            return false;
        }

        // Compare lists
        if ((AttributeFlowProperties == null && second.AttributeFlowProperties != null) ||
            (AttributeFlowProperties != null && second.AttributeFlowProperties == null) ||
            (AttributeFlowUserRuleDefinitions == null && second.AttributeFlowUserRuleDefinitions != null) ||
            (AttributeFlowUserRuleDefinitions != null && second.AttributeFlowUserRuleDefinitions == null))
        {
            return false;
        }

        // Lists count as equal only when they have the same length and match element by element in
        // the same order. A reordered list compares unequal.
        if (AttributeFlowProperties != null && second.AttributeFlowProperties != null)
        {
            if (AttributeFlowProperties.Count != second.AttributeFlowProperties.Count)
            {
                return false;
            }

            for (int i = 0; i < AttributeFlowProperties.Count; i++)
            {
                var attributeFlowProperty = AttributeFlowProperties[i];
                var secondAttributeFlowProperty = second.AttributeFlowProperties[i];

                // Guids are checked first. Elements that share a guid but differ in data still
                // fail the next check.
                if (attributeFlowProperty.AttributeFlowPropertyGuid != secondAttributeFlowProperty.AttributeFlowPropertyGuid)
                {
                    return false;
                }

                if (secondAttributeFlowProperty == null || attributeFlowProperty != secondAttributeFlowProperty)
                {
                    return false;
                }
            }
        }

        if (AttributeFlowUserRuleDefinitions != null && second.AttributeFlowUserRuleDefinitions != null)
        {
            if (AttributeFlowUserRuleDefinitions.Count != second.AttributeFlowUserRuleDefinitions.Count)
            {
                return false;
            }

            for (int i = 0; i < AttributeFlowUserRuleDefinitions.Count; i++)
            {
                var attributeFlowRole = AttributeFlowUserRuleDefinitions[i];
                var secondAttributeFlowRole = second.AttributeFlowUserRuleDefinitions[i];

                if (attributeFlowRole.AttributeFlowUserRuleDefinitionGuid != secondAttributeFlowRole.AttributeFlowUserRuleDefinitionGuid)
                {
                    return false;
                }

                if (secondAttributeFlowRole ==null || attributeFlowRole != secondAttributeFlowRole)
                {
                    return false; 
                }
            }
        }

        return true;
    }
    #endregion

    #region public static bool Equals(object first, object second)
    /// <summary>
    /// Static overloaded typed Equals method that compares the data of two V1 versions of the group properties returning if equal or not
    /// <summary>
    /// <param name="first"> First object to evaluate </param>
    /// <param name="second"> Second object to evaluate </param>
    /// <returns>Returns true when both data objects are same or not, othervise false</returns>
    public static bool Equals(Object first, Object second)
    {
        // Handle null cases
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

        // Cast to AttributeFlowGroup and call the Compare method
        return ((AttributeFlowGroup)first).Compare((AttributeFlowGroup)second);
    }
    #endregion

    #region public override bool Equals(object second)
    /// <summary>
    /// Overloaded Equals method that compares the data of two V1 versions of the group properties returning if equal or not
    /// <summary>
    /// <param name="second"> The object to evaluated against</param>
    /// <returns>Returns true when both data objects are same or not, othervise false</returns>
    public override bool Equals(object second)
    {
        if (second == null)
        {
            return false;
        }

        return second is AttributeFlowGroup && Compare((AttributeFlowGroup)second);
    }
    #endregion

    #region public static bool operator ==(AttributeFlowGroup first, AttributeFlowGroup second)
    /// <summary>
    /// Overloaded operator == that compares the data of two V1 versions of the group properties returning if equal or not
    /// <summary>
    /// <param name="first"> First object to evaluate </param>
    /// <param name="second"> Second object to evaluate </param>
    /// <returns>Returns true when both data objects are same or not, othervise false</returns>
    public static bool operator ==(AttributeFlowGroup first, AttributeFlowGroup second)
    {
        // Inside the class this binds to the static two-argument Equals, not to the operator. A
        // null operand therefore returns a result instead of recursing.
        return Equals(first, second);
    }
    #endregion

    #region public static bool operator !=(AttributeFlowGroup first, AttributeFlowGroup second)
    /// <summary>
    /// Overloaded operator != that compares the data of two V1 versions of the group properties returning if equal or not
    /// <summary>
    /// <param name="first"> First object to evaluate </param>
    /// <param name="second"> Second object to evaluate </param>
    /// <returns>Returns true when both data objects are same or not, othervise false</returns>
    public static bool operator !=(AttributeFlowGroup first, AttributeFlowGroup second)
    {
        return !Equals(first, second);
    }
    #endregion

    #region public override int GetHashCode()
    /// <summary>
    /// Generate Hash Code for use by Equals method
    /// </summary>
    /// <returns> Int valur for the hash code of the instance of members data</returns>
    public override int GetHashCode()
    {
        int hash = 7;
        unchecked
        {

            // The multiply runs before the XOR. With both flags true, 7*3=21, then 21^1=20, then
            // 20*3=60, then 60^1=61. A bool hashes to 1 for true and 0 for false.
            hash = hash * 3 ^ AttributeFlowEnabled.GetHashCode();
            hash = hash * 3 ^ TriggerAttributeFlowWhenDeletingSegmentBreakers.GetHashCode();
            // AttributeFlowPortsInfo must not be null here.
            hash = hash * 3 ^ AttributeFlowPortsInfo.GetHashCode();

            if (AttributeFlowProperties != null && AttributeFlowProperties.Count > 0)
            {
                foreach (var Property in AttributeFlowProperties)
                {
                    hash = hash * 3 ^ Property.GetHashCode();
                }
            }
            else
            {
                // A null list and an empty list add the same term, so both give the same hash.
                hash = hash * 3 ^ 0;
            }

            if (AttributeFlowUserRuleDefinitions != null && AttributeFlowUserRuleDefinitions.Count > 0)
            {
                foreach (var Role in AttributeFlowUserRuleDefinitions)
                {
                    hash = hash * 3 ^ Role.GetHashCode();
                }
            }
            else
            {
                hash = hash * 3 ^ 0;
            }
        }

        return hash;
    }
    #endregion

    #region public void CheckAttributeFlowSpecProperty()
    /// <summary>
    /// This method check if there is AttributeFLow attribute that uses Spec feature
    /// with #SpecColumn# weth spec column defined in spec parameters
    /// </summary>
    public void CheckAttributeFlowSpecProperty()
    {
        // This replaces every property still named with the placeholder by the configured spec
        // column. When no column is set, nothing changes and the placeholder is kept.
        // ParentConfiguration and its LinkedFieldsSettings must not be null.
        if (AttributeFlowProperties != null && !string.IsNullOrEmpty(ParentConfiguration.LinkedFieldsSettings.SpecColumn))
        {
            foreach (var Property in AttributeFlowProperties)
            {
                if (Property.PropertyName == AttributeFlowPropertySpecColumn)
                {
                    Property.PropertyName = ParentConfiguration.LinkedFieldsSettings.SpecColumn;
                }
            }
        }
    }
    #endregion

    #region private List<AttributeFlowProperty> CreateDefaultAttributeFlowProperties()
    private List<AttributeFlowProperty> CreateDefaultAttributeFlowProperties()
    {
            List<AttributeFlowProperty> returnedObject = new List<AttributeFlowProperty>();

            // The default list holds two properties in fixed order: Size, then the spec column.
            // IsUsingDefaultAttributeFlowProperties compares against this same order.
            AttributeFlowProperty newproperty = new AttributeFlowProperty
            {
                PropertyName = "Size",
                PassCheckPoints = new List<AttributeFlowCheckPoint>()
            };

            newproperty.PassCheckPoints.Add(AttributeFlowCheckPoint.SpecBreakSymbol);
            newproperty.PassCheckPoints.Add(AttributeFlowCheckPoint.BranchSameValue);
            newproperty.PassCheckPoints.Add(AttributeFlowCheckPoint.OffPageConnector);

            returnedObject.Add(newproperty);

        newproperty = new AttributeFlowProperty();

        // The second default property takes the spec column when one is known. Otherwise it takes
        // the placeholder, which CheckAttributeFlowSpecProperty swaps out later.
        if (!string.IsNullOrEmpty(ParentConfiguration.LinkedFieldsSettings.SpecColumn))
        {
            newproperty.PropertyName = ParentConfiguration.LinkedFieldsSettings.SpecColumn;
        }
        else
        {
            newproperty.PropertyName = AttributeFlowPropertySpecColumn;
        }
        newproperty.PassCheckPoints = new List<AttributeFlowCheckPoint>()
        {
            AttributeFlowCheckPoint.ReducerSymbol,
            AttributeFlowCheckPoint.BranchSameValue,
            AttributeFlowCheckPoint.OffPageConnector
        };

        returnedObject.Add(newproperty);
        return returnedObject;
    }
    private AttributeFlowPortsInfo CreateDefaultAttributeFlowPortsInfo()
    {
        // Only suffixes get defaults. Prefixes stay null from the dictionary defaults, and Port3
        // and Port4 use plain numeric suffixes.
        return new AttributeFlowPortsInfo
        {
            Enabled = false,
            Port1Suffix = "_Inlet",
            Port2Suffix = "_Outlet",
            Port3Suffix = "_3",
            Port4Suffix = "_4",
            ParentConfiguration = this
        };
    }
    #endregion

    /// <summary>
    /// This returns false for a null list. Names and checkpoints are compared position by position,
    /// so a reordered list is not treated as default. When either side's PassCheckPoints is null,
    /// the checkpoints of that entry are not compared.
    /// </summary>
    private bool IsUsingDefaultAttributeFlowProperties()
    {
        if (AttributeFlowProperties == null)
        {
            return false;
        }

        // Create a default list by calling CreateDefaultAttributeFlowProperties.
        var defaultConfiguration = CreateDefaultAttributeFlowProperties();

        if (defaultConfiguration == null || defaultConfiguration.Count != AttributeFlowProperties.Count)
        {
            return false;
        }

        // Compare the relevant fields
        bool areEqual = true;
        for (int i = 0; i < defaultConfiguration.Count; i++)
        {
            if (AttributeFlowProperties[i].PropertyName != defaultConfiguration[i].PropertyName)
            {
                areEqual = false;
                break;
            }

            // Null checks for PassCheckPoints
            if(AttributeFlowProperties[i].PassCheckPoints != null && defaultConfiguration[i].PassCheckPoints != null)
            {
                if (AttributeFlowProperties[i].PassCheckPoints.Count != defaultConfiguration[i].PassCheckPoints.Count)
                {
                    areEqual = false;
                    break;
                }

                for (int j = 0; j < defaultConfiguration[i].PassCheckPoints.Count; j++)
                {
                    if (AttributeFlowProperties[i].PassCheckPoints[j] != defaultConfiguration[i].PassCheckPoints[j])
                    {
                        areEqual = false;
                        break;
                    }
                }
            }
        }

        if (areEqual)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A missing ports info counts as default. Only Enabled and the eight prefix and suffix strings
    /// are compared. The two Store flags and the guid are ignored.
    /// </summary>
    private bool IsUsingDefaultAttributeFlowPortsInfo()
    {
        if (AttributeFlowPortsInfo != null)
        {
            var defaultAttributeFlowPortsInfo = CreateDefaultAttributeFlowPortsInfo();
            if(defaultAttributeFlowPortsInfo.Enabled != AttributeFlowPortsInfo.Enabled ||
                defaultAttributeFlowPortsInfo.Port1Prefix != AttributeFlowPortsInfo.Port1Prefix ||
                defaultAttributeFlowPortsInfo.Port2Prefix != AttributeFlowPortsInfo.Port2Prefix ||
                defaultAttributeFlowPortsInfo.Port3Prefix != AttributeFlowPortsInfo.Port3Prefix ||
                defaultAttributeFlowPortsInfo.Port4Prefix != AttributeFlowPortsInfo.Port4Prefix ||
                defaultAttributeFlowPortsInfo.Port1Suffix != AttributeFlowPortsInfo.Port1Suffix ||
                defaultAttributeFlowPortsInfo.Port2Suffix != AttributeFlowPortsInfo.Port2Suffix ||
                defaultAttributeFlowPortsInfo.Port3Suffix != AttributeFlowPortsInfo.Port3Suffix ||
                defaultAttributeFlowPortsInfo.Port4Suffix != AttributeFlowPortsInfo.Port4Suffix)
            {
                return false;
            }
        }
        return true;
    }
    // Support methods
    #region Save and Undo methods

    #region public AttributeFlow SaveCopy { get; set; }
    private AttributeFlowGroup _saveCopy;

    public AttributeFlowGroup SaveCopy
    {
        get { return _saveCopy; }
        set { _saveCopy = value; }
    }
    #endregion

    #region public void MakeSaveCopy()
    /// <summary>
    /// Creates a SaveCopy of the object, meaning calling the Clone method to make a deep clone of all property and data values
    /// </summary>
    public void MakeSaveCopy()
    {
        // The copy is a separate deep clone, so later edits to this instance do not reach it.
        SaveCopy = Clone(true);
    }
    #endregion

    #region public AttributeFlow Clone(bool makeSaveCopy = false)
    /// <summary>
    /// Deep clone all comparable property and data values
    /// <param> bool to indicate if to call the MakeSaveCopy method to create a deep clone of the instance of the class method are called on</param>
    /// </summary>
    /// <returns>An instance to the newly created configuration object</returns>
    public AttributeFlowGroup Clone(bool makeSaveCopy = false)
    {
        var returnedObject = new AttributeFlowGroup();
        returnedObject.ParentConfiguration = ParentConfiguration;

        // Copy all comparable fields and properties
        returnedObject.AssignFrom(this, makeSaveCopy);

        return returnedObject;
    }
    #endregion

    #region public void AssignFrom(AttributeFlow src, bool makeSaveCopy = false)
    /// <summary>
    /// Assign all comparable property and data values to instansize the current instance
    /// <param name="src">The object to assign from</param>
    /// <param name="makeSaveCopy">bool to indicate if to call the MakeSaveCopy method to create a deep clone of the instance of the class method are called on</param>
    /// </summary>

    public void AssignFrom(AttributeFlowGroup src, bool makeSaveCopy = false)
    {
        // The guid is copied so that a clone is equal to its source.
        AttributeFlowGroupGuid = src.AttributeFlowGroupGuid;
        AttributeFlowEnabled = src.AttributeFlowEnabled;
        TriggerAttributeFlowWhenDeletingSegmentBreakers = src.TriggerAttributeFlowWhenDeletingSegmentBreakers;

        // The ports info is deep copied, and a null source stays null.
        AttributeFlowPortsInfo = src.AttributeFlowPortsInfo?.Clone(false);

        // When the source list is null, the current list is kept as it is rather than cleared.
        if (src.AttributeFlowProperties != null)
        {
            AttributeFlowProperties = new List<AttributeFlowProperty>();
            foreach (var Property in src.AttributeFlowProperties)
            {
                // Null entries are kept as null, so list positions and counts still line up in
                // Compare.
                AttributeFlowProperties.Add(Property?.Clone(false));
            }
        }

        if (src.AttributeFlowUserRuleDefinitions != null)
        {
            AttributeFlowUserRuleDefinitions = new List<AttributeFlowUserRuleDefinition>();
            foreach (var Role in src.AttributeFlowUserRuleDefinitions)
            {
                AttributeFlowUserRuleDefinitions.Add(Role?.Clone(false));
            }
        }
    }

    /// <summary>
    /// Assigns the attribute flow values from a base action configuration
    /// <summary>
    /// <param name="src">SpecDrivenLinkConfiguration sourceobject</param>
    public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
    {
        AttributeFlowEnabled = src.AttributeFlowEnabled;
        TriggerAttributeFlowWhenDeletingSegmentBreakers = src.TriggerAttributeFlowWhenDeletingSegmentBreakers;
        // The result is dereferenced on the next line, so the source must have ports info.
        AttributeFlowPortsInfo = src.AttributeFlowPortsInfo?.CloneAs(false);
        AttributeFlowPortsInfo.ParentConfiguration = this;

        if (src.AttributeFlowProperties != null)
        {
            // Each item is converted with CloneAs. Null source items stay null.
            AttributeFlowProperties = new List<AttributeFlowProperty>();
            foreach (var Property in src.AttributeFlowProperties)
            {
                AttributeFlowProperties.Add(Property?.CloneAs(false));
            }
        }

        if (src.AttributeFlowUserRuleDefinitions != null)
        {
            AttributeFlowUserRuleDefinitions = new List<AttributeFlowUserRuleDefinition>();
            foreach (var Role in src.AttributeFlowUserRuleDefinitions)
            {
                AttributeFlowUserRuleDefinitions.Add(Role?.CloneAs(false));
            }
        }
    }
    #endregion

    #region public void ClearLists()
    public void ClearLists()
    {
        return;
    }
    #endregion



    #endregion
    #endregion

    #region public override string ToString()
    /// <summary>
    /// Overloaded ToString to do print out basic data. Use for debugging.
    /// </summary>
    /// <returns>string with data about the instance object</returns>
    public override string ToString()
    {
        // Example output: "...AttributeFlowGroup <guid> (V2)>".
        return $"{base.ToString()} <{AttributeFlowGroupGuid}> (V2)>";
    }
    #endregion

}


/// <summary>
/// AttributeFlow Port Definition
///   
/// An AttributeFlow Port Definition is the sufix or prefix on a block used to identify the inand outlet of a block used in Attribute flow
///     
/// </summary>
/// <remarks>
/// also refer to AttributeFlowGroup
/// </remarks>
public class AttributeFlowPortsInfo
{
    #region Members and properties

    #region CTORs
    /// <summary>
    /// initializes a new instance of Attribute flow port definition
    /// <summary>
    /// <param></param>
    public AttributeFlowPortsInfo()
    {
    }
    #endregion

    #region private AttributeFlowPortsInfo _saveCopy;
    private AttributeFlowPortsInfo _saveCopy; 
    #endregion

    #region private AttributeFlowGroup _parentConfiguration;
    private AttributeFlowGroup _parentConfiguration;

    /// <summary>
    /// Method that keeps track of the parent configuration so it can be available for use within any scenario.
    /// <summary>
    /// <return>Ensures to return the _parentConfiguration</return>
    [XmlIgnore]
    public AttributeFlowGroup ParentConfiguration
    {
        get { return _parentConfiguration; }
        set { _parentConfiguration = value; }
    }
    #endregion

    #region private port collection fields
    private Dictionary<int, PortDefinition> _portCollectionDict;
    private List<PortDefinition> _portCollection;
    #endregion

    #region public bool Enabled { get; set; }
    /// <summary>
    /// Enabling AttributeFlow Ports Info
    /// <summary>
    [XmlAttribute("Enabled")]
    public bool Enabled { get;set;}
    #endregion

    #region public bool StoreValuesOnlyForSegmentBreakers { get; set; }
    /// <summary>
    /// Store AttributeFlow Ports Info for Segment Breakers Only
    /// <summary>
    [XmlAttribute("StoreValuesOnlyForSegmentBreakers")]
    public bool StoreValuesOnlyForSegmentBreakers { get; set; }
    #endregion

    #region public bool StoreValuesOnlyForPropertiesWithNoAttributeFlow { get; set; }
    /// <summary>
    /// Store AttributeFlow Ports Info for Properties with no AttributeFlow Only
    /// <summary>
    [XmlAttribute("StoreValuesOnlyForPropertiesWithNoAttributeFlow")]
    public bool StoreValuesOnlyForPropertiesWithNoAttributeFlow { get; set; }
    #endregion

    #region public string Port1Prefix { get; set; }
    /// <summary>
    /// Port Definition syntax for below ToPort.
    /// <summary>
    [XmlIgnore]
    public string Port1Prefix
    {
        // Ports are always read and written through the lazily built dictionary. Numbers 1 to 4
        // always exist in it, so these indexers never throw.
        get => PortCollectionDictDict[1].Prefix;
        set => PortCollectionDictDict[1].Prefix = value;
    }
    #endregion

    #region public string Port1Suffix { get; set; }
    /// <summary>
    /// Port Definition syntax for below ToPort.
    /// <summary>
    [XmlIgnore]
    public string Port1Suffix
    {
        get => PortCollectionDictDict[1].Suffix;
        set => PortCollectionDictDict[1].Suffix = value;
    }
    #endregion

    #region public string Port2Prefix { get; set; }
    /// <summary>
    /// Port Definition syntax for below ToPort.
    /// <summary>
    [XmlIgnore]
    public string Port2Prefix
    {
        get => PortCollectionDictDict[2].Prefix;
        set => PortCollectionDictDict[2].Prefix = value;
    }
    #endregion

    #region public string Port2Suffix { get; set; }
    /// <summary>
    /// Port Definition syntax for below ToPort.
    /// <summary>
    [XmlIgnore]
    public string Port2Suffix
    {
        get => PortCollectionDictDict[2].Suffix;
        set => PortCollectionDictDict[2].Suffix = value;
    }
    #endregion

    #region public string Port3Prefix { get; set; }
    /// <summary>
    /// Port Definition syntax for below ToPort3.
    /// <summary>
    [XmlIgnore]
    public string Port3Prefix
    {
        get => PortCollectionDictDict[3].Prefix;
        set => PortCollectionDictDict[3].Prefix = value;
    }
    #endregion

    #region public string Port3Suffix { get; set; }
    /// <summary>
    /// Port Definition syntax for below ToPort3.
    /// <summary>
    [XmlIgnore]
    public string Port3Suffix
    {
        get => PortCollectionDictDict[3].Suffix;
        set => PortCollectionDictDict[3].Suffix = value;
    }
    #endregion

    #region public string Port4Prefix { get; set; }
    /// <summary>
    /// Port Definition syntax for below ToPort4.
    /// <summary>
    [XmlIgnore]
    public string Port4Prefix
    {
        get => PortCollectionDictDict[4].Prefix;
        set => PortCollectionDictDict[4].Prefix = value;
    }
    #endregion

    #region public string Port4Suffix { get; set; }
    /// <summary>
    /// Port Definition syntax for below ToPort4.
    /// <summary>
    [XmlIgnore]
    public string Port4Suffix
    {
        get => PortCollectionDictDict[4].Suffix;
        set => PortCollectionDictDict[4].Suffix = value;
    }
    #endregion

    #region private Dictionary<int, PortDefinition> PortCollectionDictDict
    /// <summary>
    /// Port definitions by port number.
    /// <summary>
    [XmlIgnore]
    private Dictionary<int, PortDefinition> PortCollectionDictDict
    {
        get
        {
            // The dictionary is built only once, on first access. It starts with four empty
            // definitions, whose prefix and suffix are null. Any loaded PortCollection entries
            // then replace them by PortNumber. With duplicate port numbers the last entry wins. A
            // number outside 1 to 4 is added but never reached by the PortN properties.
            if (_portCollectionDict == null)
            {
                _portCollectionDict = new Dictionary<int, PortDefinition>
                {
                    { 1, new PortDefinition{ PortNumber = 1, Prefix = null, Suffix = null }  },
                    { 2, new PortDefinition{ PortNumber = 2, Prefix = null, Suffix = null } },
                    { 3, new PortDefinition{ PortNumber = 3, Prefix = null, Suffix = null } },
                    { 4, new PortDefinition{ PortNumber = 4, Prefix = null, Suffix = null } },
                };

                if (_portCollection != null)
                {
                    foreach(var pd in _portCollection)
                    {
                        // The loaded definition object itself is stored, not a copy. Setting
                        // Port1Prefix or any other PortN value therefore changes the same object
                        // that PortCollection serializes.
                        _portCollectionDict[pd.PortNumber] = pd;
                    }
                }
            }

            return _portCollectionDict;
        }
    }
    #endregion

    #region public List<PortDefinition> PortCollection

    /// <summary>
    /// Port Definition array for prefix and suffix of the port
    /// <summary>
    [XmlArray("PortCollection")]
    [XmlArrayItem(typeof(PortDefinition), ElementName = "PortDefinition")]
    public List<PortDefinition> PortCollection
    {
        get
        {
            // While a base action is loading, the raw list is returned as it stands, so the
            // serializer fills exactly what the file holds. Otherwise a null or empty list is
            // replaced by the four dictionary entries, and saving always writes all four ports.
            if(!IsBaseAction)
            {
                if (_portCollection == null || _portCollection.Count == 0)
                {
                    // These are the dictionary's own objects, so the list and the PortN properties
                    // stay in step after this point.
                    _portCollection = new List<PortDefinition>
                    {
                        PortCollectionDictDict[1],
                        PortCollectionDictDict[2],
                        PortCollectionDictDict[3],
                        PortCollectionDictDict[4]
                    };
                }
            }
            return _portCollection;
        }
        set
        {
            _portCollection = value;
        }
    }
    #endregion

    #region private bool IsBaseAction
    [XmlIgnore]
    private bool IsBaseAction { 
        get
        {
            // This is true when the global loading flag is set, or when the owning group's parent
            // reports a base action. Without both parents only the loading flag counts.
            var isBaseAction = SpecDrivenBaseConfiguration.IsLoading;
            if (isBaseAction == false && ParentConfiguration != null && ParentConfiguration.ParentConfiguration != null)
            {
                isBaseAction = ParentConfiguration.ParentConfiguration.IsBaseAction;
            }

            return isBaseAction;
        }
    }
    #endregion

    #region public Guid AttributeFlowPortsInfoGuid { get; set; }
    /// <summary>
    /// Gives the identifier of the version of the configuration group that also is used to tell which guid initialize the configure file.
    /// </summary>
    [XmlIgnore]
    public Guid AttributeFlowPortsInfoGuid
    {
        get { return _attributeFlowPortsInfoGuid; }
        set { _attributeFlowPortsInfoGuid = value; }
    }

    #region private Guid _attributeFlowPortsInfoGuid = Guid.NewGuid();
    private Guid _attributeFlowPortsInfoGuid = Guid.NewGuid();
    #endregion
    #endregion

    #region public bool HasErrors { get; }
    /// <summary>
    /// Returns true if an instance of the configuration group or ant of it's serve objetcts contains an error or more.
    /// </summary>
    [XmlIgnore]
    public bool HasErrors { get; }
    #endregion
    #endregion

    #region Public Methods

    #region public class PortDefinition
    public class PortDefinition
    {
        public PortDefinition()
        {
        }
        public PortDefinition(int portNumber, string prefix, string suffix)
        {
            PortNumber = portNumber;
            Prefix = prefix;
            Suffix = suffix;
        }

        [XmlAttribute("PortNumber")] public int PortNumber { get; set; }
        [XmlAttribute("Prefix")] public string Prefix { get; set; }
        [XmlAttribute("Suffix")] public string Suffix { get; set; }
    }

    #endregion

    #region Save and Undo methods

    #region public AttributeFlowPortsInfo SaveCopy { get; set; }
    [XmlIgnore]
    public AttributeFlowPortsInfo SaveCopy
    {
        get { return _saveCopy; }
        set { _saveCopy = value; }
    }
    #endregion

    #region public void MakeSaveCopy()
    /// <summary>
    /// Creates a SaveCopy of the object, meaning calling the Clone method to make a deep clone of all property and data values
    /// </summary>
    public void MakeSaveCopy()
    {
        SaveCopy = Clone(true);
    }
    #endregion

    #region public AttributeFlowPortsInfo Clone(bool makeSaveCopy = false)
    /// <summary>
    /// Deep clone all comparable property and data values
    /// <param> bool to indicate if to call the MakeSaveCopy method to create a deep clone of the instance of the class method are called on</param>
    /// </summary>
    /// <returns>An instance to the newly created configuration object</returns>
    public AttributeFlowPortsInfo Clone(bool makeSaveCopy = false)
    {
        var returnedObject = new AttributeFlowPortsInfo();

        // Copy all comparable fields and properties
        returnedObject.AssignFrom(this, makeSaveCopy);

        return returnedObject;
    }
    #endregion

    #region public void AssignFrom(AttributeFlowPortsInfo src, bool makeSaveCopy = false)
    /// <summary>
    /// Assign all comparable property and data values to instansize the current instance
    /// <param name="src">The object to assign from</param>
    /// <param name="makeSaveCopy">bool to indicate if to call the MakeSaveCopy method to create a deep clone of the instance of the class method are called on</param>
    /// </summary>

    public void AssignFrom(AttributeFlowPortsInfo src, bool makeSaveCopy = false)
    {
        Enabled = src.Enabled;
        StoreValuesOnlyForSegmentBreakers = src.StoreValuesOnlyForSegmentBreakers;
        StoreValuesOnlyForPropertiesWithNoAttributeFlow = src.StoreValuesOnlyForPropertiesWithNoAttributeFlow;
        Port1Prefix = src.Port1Prefix.StringCopy();
        Port1Suffix = src.Port1Suffix.StringCopy();
        Port2Prefix = src.Port2Prefix.StringCopy();
        Port2Suffix = src.Port2Suffix.StringCopy();
        Port3Prefix = src.Port3Prefix.StringCopy();
        Port3Suffix = src.Port3Suffix.StringCopy();
        Port4Prefix = src.Port4Prefix.StringCopy();
        Port4Suffix = src.Port4Suffix.StringCopy();
        // This is copied last so the copy compares equal to its source.
        AttributeFlowPortsInfoGuid = src.AttributeFlowPortsInfoGuid;
    }
    #endregion

    #endregion

    #region public override string ToString()
    /// <summary>
    /// Overloaded ToString to do print out basic data. Use for debugging.
    /// </summary>
    /// <returns>string with data about the instance object</returns>
    public override string ToString()
    {
        return $"{base.ToString()} <{AttributeFlowPortsInfoGuid}> (V2), <{Enabled}>";
    }
    #endregion

    #region public bool Compare(AttributeFlowPortsInfo second)
    /// <summary>
    /// Member Compare method that compares the data of two V1 versions of the group properties
    /// </summary>
    /// <param name="second">The second object in the comparision </param>
    /// <returns> Returns true when member all data in the two comparable instances are equal, otherwise false </returns>
    public bool Compare(AttributeFlowPortsInfo second)
    {
        {
            if (second == null)
            {
                return false;
            }
            // The guid takes part in equality. Two ports infos with the same settings but
            // different guids are unequal, and each new instance gets a fresh guid.
            return
                Enabled == second.Enabled &&
                StoreValuesOnlyForSegmentBreakers == second.StoreValuesOnlyForSegmentBreakers &&
                StoreValuesOnlyForPropertiesWithNoAttributeFlow == second.StoreValuesOnlyForPropertiesWithNoAttributeFlow &&
                Port1Prefix == second.Port1Prefix &&
                Port1Suffix == second.Port1Suffix &&
                Port2Prefix == second.Port2Prefix &&
                Port2Suffix == second.Port2Suffix &&
                Port3Prefix == second.Port3Prefix &&
                Port3Suffix == second.Port3Suffix &&
                Port4Prefix == second.Port4Prefix &&
                Port4Suffix == second.Port4Suffix &&
                AttributeFlowPortsInfoGuid == second.AttributeFlowPortsInfoGuid;
        }
    }
    #endregion

    #region public static bool Equals(object first, object second)
    /// <summary>
    /// Static overloaded typed Equals method that compares the data of two V1 versions of the group properties returning if equal or not
    /// <summary>
    /// <param name="first"> First object to evaluate </param>
    /// <param name="second"> Second object to evaluate </param>
    /// <returns>Returns true when both data objects are same or not, othervise false</returns>
    public static bool Equals(Object first, Object second)
    {
        // Handle null cases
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

        // Cast to AttributeFlowPortsInfo and call the Compare method
        return ((AttributeFlowPortsInfo)first).Compare((AttributeFlowPortsInfo)second);
    }
    #endregion

    #region public override bool Equals(object second)
    /// <summary>
    /// Overloaded Equals method that compares the data of two V1 versions of the group properties returning if equal or not
    /// <summary>
    /// <param name="second"> The object to evaluated against</param>
    /// <returns>Returns true when both data objects are same or not, othervise false</returns>
    public override bool Equals(object second)
    {
        if (second == null)
        {
            return false;
        }

        return second is AttributeFlowPortsInfo && Compare((AttributeFlowPortsInfo)second);
    }
    #endregion

    #region public static bool operator ==(AttributeFlowPortsInfo first, AttributeFlowPortsInfo second)
    /// <summary>
    /// Overloaded operator == that compares the data of two instances returning if equal or not
    /// <summary>
    /// <param name="first"> First object to evaluate </param>
    /// <param name="second"> Second object to evaluate </param>
    /// <returns>Returns true when both data objects are same or not, othervise false</returns>
    public static bool operator ==(AttributeFlowPortsInfo first, AttributeFlowPortsInfo second)
    {
        return Equals(first, second);
    }
    #endregion

    #region public static bool operator !=(AttributeFlowPortsInfo first, AttributeFlowPortsInfo second)
    /// <summary>
    /// Overloaded operator != that compares the data of two instances returning if equal or not
    /// <summary>
    /// <param name="first"> First object to evaluate </param>
    /// <param name="second"> Second object to evaluate </param>
    /// <returns>Returns true when both data objects are same or not, othervise false</returns>
    public static bool operator !=(AttributeFlowPortsInfo first, AttributeFlowPortsInfo second)
    {
        return !Equals(first, second);
    }
    #endregion

    #region public override int GetHashCode()
    /// <summary>
    /// Generate Hash Code for use by Equals method
    /// </summary>
    /// <returns> Int valur for the hash code of the instance of members data</returns>
    public override int GetHashCode()
    {
            unchecked
            {
                // Null prefixes and suffixes add 0. The guid is part of the hash, matching
                // Compare.
                int hash = 7;
                hash = hash * 3 ^ Enabled.GetHashCode();
                hash = hash * 3 ^ StoreValuesOnlyForSegmentBreakers.GetHashCode();
                hash = hash * 3 ^ StoreValuesOnlyForPropertiesWithNoAttributeFlow.GetHashCode();
                hash = hash * 3 ^ (Port1Prefix != null ? Port1Prefix.GetHashCode() : 0);
                hash = hash * 3 ^ (Port1Suffix != null ? Port1Suffix.GetHashCode() : 0);
                hash = hash * 3 ^ (Port2Prefix != null ? Port2Prefix.GetHashCode() : 0);
                hash = hash * 3 ^ (Port2Suffix != null ? Port2Suffix.GetHashCode() : 0);
                hash = hash * 3 ^ (Port3Prefix != null ? Port3Prefix.GetHashCode() : 0);
                hash = hash * 3 ^ (Port3Suffix != null ? Port3Suffix.GetHashCode() : 0);
                hash = hash * 3 ^ (Port4Prefix != null ? Port4Prefix.GetHashCode() : 0);
                hash = hash * 3 ^ (Port4Suffix != null ? Port4Suffix.GetHashCode() : 0);
                hash = hash * 3 ^ AttributeFlowPortsInfoGuid.GetHashCode();

                return hash;
        }
    }
    #endregion
    #endregion

}
