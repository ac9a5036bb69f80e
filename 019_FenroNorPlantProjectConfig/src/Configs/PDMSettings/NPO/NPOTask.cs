/*
 * Describes one queued change to a plant object as an XML element: an action, the object's PnP id
 * and guid, an optional owner or relationship, an optional change log and a named list of
 * NPOProperty values. The ShouldSerialize methods keep default or blank attributes out of the XML,
 * and DrawingId is never written. Change tracking works by calling MakeSaveCopy to snapshot a
 * clone, after which HasChanges compares the live task with that snapshot through the == operator,
 * the static Equals and Compare. Clone and AssignFrom copy the identifying fields and the change
 * log, then rebuild the property list through AddProperty. CompareTo orders tasks by action and
 * then by ownership.
 */
namespace FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;

using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

[XmlRoot( "NPOTask" )]
public class NPOTask : IComparable
{
    /// <summary>
    /// Fetched from LogHelper on each access rather than kept in a field.
    /// </summary>
    private static ILog Log => LogHelper.Log();

    /// <summary>
    /// The default of -1 means no database row yet; ShouldSerializePnPID leaves it out of the XML
    /// until a value of 0 or more is set.
    /// </summary>
    [XmlAttribute( "pnpID" )]
    public int PnPID { get; set; } = -1;

    /// <summary>
    /// Row id taken from the hash of Id whenever Id is assigned; PlantObjectId and PropertiesAsDict
    /// use it in place of PnPID while PnPID is negative.
    /// </summary>
    [XmlIgnore]
    public int DummyRowId { get; set; } = -1;

    [XmlAttribute( "action" )]
    public NPOTaskAction Action { get; set; } = NPOTaskAction.Add;

    [XmlAttribute( "ownerPnPId" )]
    public int OwnerPnPId { get; set; } = -1;

    public NPOTask()
    { }

    /// <summary>
    /// Plain object task with no PnP row yet; ownerId may be left null, which makes HasOwner false.
    /// </summary>
    public NPOTask( string className, string drawingId, NPOTaskAction action, string ownerId = null )
        : this( )
    {
        ClassName = className;
        DrawingId = drawingId;
        Action = action;
        OwnerId = ownerId;
    }

    /// <summary>
    /// Task for an object that already has a database row, so its PnP id and guid are known; no
    /// owner is set.
    /// </summary>
    public NPOTask( string className, string drawingId, NPOTaskAction action, int pnpID, string pnpGuid )
        : this( className, drawingId, action, ownerId: null )
    {
        PnPID = pnpID;
        PnPGuid = pnpGuid;
    }

    /// <summary>
    /// The long id is narrowed with a plain cast to int before reaching the int overload; the long
    /// relationship overloads below do the same.
    /// </summary>
    public NPOTask( string className, string drawingId, NPOTaskAction action, long pnpID, string pnpGuid )
        : this( className, drawingId, action, (int)pnpID, pnpGuid )
    { }

    /// <summary>
    /// Relationship task: Action is forced to Relationship and the relation mode and type are
    /// recorded; ClassName stays null, so it is left out of the XML.
    /// </summary>
    public NPOTask(NPOTaskActionRelationMode relationMode, string relationshipType, int pnpID, string pnpGuid, string ownerId)
        : this()
    {
        PnPID = pnpID;
        PnPGuid = pnpGuid;
        Action = NPOTaskAction.Relationship;
        OwnerId = ownerId;
        RelationMode = relationMode;
        RelationshipType = relationshipType;
    }

    public NPOTask( NPOTaskActionRelationMode relationMode, string relationshipType, int pnpID, string pnpGuid, string ownerId, string drawingId )
        : this( relationMode, relationshipType, pnpID, pnpGuid, ownerId )
    {
        DrawingId = drawingId;
    }

    public NPOTask(NPOTaskActionRelationMode relationMode, string relationshipType, long pnpID, string pnpGuid, string ownerId)
        : this( relationMode, relationshipType, (int)pnpID, pnpGuid, ownerId )
    { }

    public NPOTask( NPOTaskActionRelationMode relationMode, string relationshipType, long pnpID, string pnpGuid, string ownerId, string drawingId )
        : this( relationMode, relationshipType, (int)pnpID, pnpGuid, ownerId, drawingId )
    { }

    /// <summary>
    /// Guid.Empty marks an id that has not been assigned yet.
    /// </summary>
    private Guid _id = Guid.Empty;
    [XmlAttribute( "id" )]
    public Guid Id
    {
        get
        {
            // Assigns a fresh guid on first read, going through the setter so DummyRowId is filled
            // as well; reading Id, even via ToString or PlantObjectId, can therefore change the
            // object.
            if ( _id == Guid.Empty )
            {
                Id = Guid.NewGuid(); //set guid if not set
            }

            return _id;
        }
        set
        {
            _id = value;
            // Keeps DummyRowId tied to the guid, including when XmlSerializer sets the id
            // attribute while loading; the hash can be any int, negative values included.
            DummyRowId = _id.GetHashCode();
        }
    }

    [XmlAttribute( "pnpGuid" )]
    public string PnPGuid { get; set; }

    public bool ShouldSerializePnPGuid()
        => !string.IsNullOrWhiteSpace( PnPGuid );

    public bool ShouldSerializePnPID()
        => PnPID > -1;

    [XmlAttribute( "class" )]
    public string ClassName { get; set; }

    public bool ShouldSerializeClassName()
        => !string.IsNullOrWhiteSpace( ClassName );

    [XmlAttribute( "relationMode" )]
    public NPOTaskActionRelationMode RelationMode { get; set; } = NPOTaskActionRelationMode.None;

    public bool ShouldSerializeRelationMode()
        => !RelationMode.Equals( NPOTaskActionRelationMode.None );

    [XmlAttribute( "relationshipType" )]
    public string RelationshipType { get; set; }

    public bool ShouldSerializeRelationshipType()
        => !string.IsNullOrWhiteSpace( RelationshipType );

    /// <summary>
    /// Not part of the XML, but still copied by AssignFrom and checked by Compare.
    /// </summary>
    [XmlIgnore]
    public string DrawingId { get; set; }

    [XmlAttribute( "ownerId" )]
    public string OwnerId { get; set; }

    public bool ShouldSerializeOwnerId()
        => !string.IsNullOrWhiteSpace( OwnerId );

    public bool ShouldSerializeOwnerPnPId()
        => OwnerPnPId > -1;

    [XmlElement( ElementName = "ChangeLog" )]
    public NPOTaskChangeLog ChangeLog { get; set; }

    /// <summary>
    /// The change log is only written for Change tasks, even when ChangeLog is set on tasks with
    /// other actions.
    /// </summary>
    public bool ShouldSerializeChangeLog()
        => Action.Equals( NPOTaskAction.Change );

    [XmlArray( "Properties" )]
    [XmlArrayItem( "Property" )]
    public List<NPOProperty> Properties { get; set; }

    public bool ShouldSerializeProperties()
        => Properties != null && Properties.Count > 0;

    /// <summary>
    /// Lookup by exact, case-sensitive name. Reading creates the list and appends a new empty
    /// property when the name is missing, so a read alone alters Properties and thus Compare and
    /// HasChanges; a null or empty name returns null and adds nothing.
    /// </summary>
    [XmlIgnore]
    public NPOProperty this[string propertyName]
    {
        get
        {
            NPOProperty? ret = null;
            if ( !string.IsNullOrEmpty( propertyName ) )
            {
                if ( Properties == null )
                {
                    Properties = new List<NPOProperty>();
                }

                ret = Properties.FirstOrDefault( o => propertyName.Equals( o.Name ) );
                if ( ret == null )
                {
                    ret = new NPOProperty( propertyName );
                    Properties.Add( ret );
                }
            }
            return ret;
        }
        // Replaces the first property with the same name in place, keeping its position, or
        // appends; a null or empty name is ignored.
        set
        {
            if ( !string.IsNullOrEmpty( propertyName ) )
            {
                if ( Properties == null )
                {
                    Properties = new List<NPOProperty>();
                }

                int index = Properties.FindIndex( o => propertyName.Equals( o.Name ) );
                if ( index >= 0 )
                {
                    Properties[index] = value;
                }
                else
                {
                    Properties.Add( value );
                }
            }
        }
    }

    /// <summary>
    /// Counterpart to the indexer that answers whether the name exists without adding anything;
    /// false when Properties is null.
    /// </summary>
    public bool ContainsProperty( string propertyName )
    {
        bool ret = false;
        if ( !string.IsNullOrEmpty( propertyName ) && Properties != null )
        {
            ret = Properties.Any( o => propertyName.Equals( o.Name ) );
        }
        return ret;
    }

    /// <summary>
    /// Returns null for a null or empty name. When the name already exists,
    /// AddProperty(NPOProperty) only copies the value across, so the returned object is not the one
    /// held in the list.
    /// </summary>
    public NPOProperty AddProperty( string name, object value )
    {
        NPOProperty ret = null!;
        if ( !string.IsNullOrEmpty( name ) )
        {
            ret = new NPOProperty( name, value );
            AddProperty( ret );
        }

        return ret;
    }

    /// <summary>
    /// As the two-argument overload; when the name is already present, the previous value given
    /// here does not reach the stored entry, since only Value is merged.
    /// </summary>
    public NPOProperty AddProperty( string name, object value, object previousValue)
    {
        NPOProperty ret = null!;
        if ( !string.IsNullOrEmpty( name ) )
        {
            ret = new NPOProperty( name, value, previousValue );
            AddProperty( ret );
        }

        return ret;
    }

    /// <summary>
    /// Merge by name: an existing entry keeps its own PreviousValue, ValueType and acquisition
    /// modes and only takes over Value; an unknown name appends the given object itself. Null input
    /// is ignored.
    /// </summary>
    public void AddProperty( NPOProperty property )
    {
        if ( property == null )
        {
            return;
        }

        if ( Properties == null )
        {
            Properties = new List<NPOProperty>();
        }

        NPOProperty existingProperty = Properties.FirstOrDefault( o => property.Name!.Equals( o.Name ) );
        if ( existingProperty != null )
        {
            existingProperty.Value = property.Value;
        }
        else
        {
            Properties.Add( property );
        }
    }

    /// <summary>
    /// Each call overwrites all four log fields, so the readyForImport given here replaces the true
    /// passed to the constructor on first creation.
    /// </summary>
    public void SetChangeLog( bool readyForImport, string timeStamp, string user, string saveTimeStamp )
    {
        if ( ChangeLog == null )
        {
            ChangeLog = new NPOTaskChangeLog( true, timeStamp, user, saveTimeStamp );
        }

        ChangeLog.ReadyForImport = readyForImport;
        ChangeLog.User = user;
        ChangeLog.TimeStamp = timeStamp;
        ChangeLog.SaveTimeStamp = saveTimeStamp;
    }

    /// <summary>
    /// Derived from the PT_ObjectType property; ContainsProperty is checked first so that reading
    /// this does not add an empty PT_ObjectType entry through the indexer. Without that property
    /// the result is Other.
    /// </summary>
    [XmlIgnore]
    public PlantObjectType PlantObjectType
    {
        get
        {
            var ret = PlantObjectType.Other;
            if ( ContainsProperty( "PT_ObjectType" ) )
            {
                NPOProperty prop = this["PT_ObjectType"];
                if ( prop != null )
                {
                    ret = PlantObjectTypeExtension.ToTypeFromString( prop.Value );
                }
            }
            return ret;
        }
    }

    [XmlIgnore]
    public PlantObjectId PlantObjectId
    {
        // Falls back to DummyRowId when PnPID is negative and to the text of Id when PnPGuid is
        // blank.
        get => new PlantObjectId( (PnPID < 0 ) ? DummyRowId: PnPID, 
            ( string.IsNullOrWhiteSpace( PnPGuid ) ) ? Id.ToString(): PnPGuid, 
            PlantObjectType, ClassName, Id );
    }

    [XmlIgnore]
    public Dictionary<string, object> PropertiesAsDict
    {
        // Builds a new dictionary of typed values, or returns null when Properties is null. PnPID
        // and ClassName are written first, so a property with either name overwrites them.
        get
        {
            Dictionary<string, object>? ret = null;
            if ( Properties != null )
            {
                ret = new Dictionary<string, object>();
                ret["PnPID"] = (long)( PnPID < 0 ? DummyRowId : PnPID );
                ret["ClassName"] = ClassName;

                foreach ( NPOProperty prop in Properties )
                {
                    string name = prop.Name;
                    Type type = null;
                    if ( !string.IsNullOrWhiteSpace( prop.ValueType ) )
                    {
                        // ValueType holds Type.ToString() text as written by NPOProperty.SetValue,
                        // such as System.Int32; Type.GetType returns null for names it cannot
                        // resolve, and the value then stays a string.
                        type = Type.GetType( prop.ValueType );
                    }
                    var val = (object)prop.Value;

                    // DBNull types and empty values skip conversion and pass through as the stored
                    // text or null.
                    if ( ( type != null ) 
                        && ( type != typeof(DBNull) )
                        && !string.IsNullOrEmpty(prop.Value) )
                    {
                        // E.g. Value 42 with ValueType System.Int32 becomes the int 42; parsing
                        // follows the current culture, and text that does not parse makes
                        // Convert.ChangeType throw out of this getter.
                        val = Convert.ChangeType( prop.Value, type );
                    }

                    ret[name] = val;
                }
            }

            return ret;
        }
    }

    [XmlIgnore]
    public List<NPOProperty> PropertiesWithAcquisitionModeChange
    {
        get
        {
            List<NPOProperty> ret = null;
            if ( Properties != null && Properties.Count > 0 )
            {
                ret = Properties
                    .Where( o => !o.AcquisitionModeValue.Equals( AcquisitionMode.None ) )
                    .ToList();
                // Null, never an empty list, when no property has an acquisition mode other than
                // None.
                if ( ret.Count == 0 )
                {
                    ret = null;
                }
            }
            return ret;
        }
    }

    /// <summary>
    /// A whitespace-only OwnerId counts as no owner; CompareTo relies on this.
    /// </summary>
    [XmlIgnore]
    public bool HasOwner
        => !string.IsNullOrWhiteSpace( OwnerId );

    /// <summary>
    /// Both formats read PlantObjectId, which can assign Id as a side effect.
    /// </summary>
    public override string ToString()
        => ( RelationMode != NPOTaskActionRelationMode.None )
            ? $"{base.ToString()}, {Id}, {Action}, {RelationshipType}, {RelationMode}, owned: <{PlantObjectId.RowGuid}>, owner: <{OwnerId}>"
            : $"{base.ToString()}, {Id}, {Action}, {ClassName}, <{PlantObjectId.RowGuid}>, owner: <{OwnerId}>, <{Properties?.Count ?? 0}>";

    [XmlIgnore]
    public bool IsLoading { get; set; } = false;

    [XmlIgnore]
    public bool IsCloning { get; set; } = false;

    [XmlIgnore]
    public bool IsLoadingOrCloning => IsLoading || IsCloning;

    /// <summary>
    /// Compares against the snapshot from MakeSaveCopy; with no snapshot the comparison is against
    /// null, which yields true, so a task never snapshotted always reports changes.
    /// </summary>
    public bool HasChanges() => ( this != SaveCopy )
        ? true
        : AreTablesMissing();

    /// <summary>
    /// This function checks if the property has tables but no tables have been created for it.
    /// </summary>
    /// <returns>true if tables are missing, false if not</returns>
    public bool AreTablesMissing()
    {
        return false;
    }

    /// <summary>
    /// This function checks if the property has any errors
    /// </summary>
    /// <returns>true if errors where found, false if not</returns>
    public bool HasErrors()
    {
        return false;
    }

    /// <summary>
    /// This function creates a copy of the property with all of its children
    /// </summary>
    public void MakeSaveCopy()
    {
        // Passes true so every cloned property also gets its own snapshot.
        SaveCopy = Clone( true );
    }

    /// <summary>
    /// Null until MakeSaveCopy runs.
    /// </summary>
    [XmlIgnore]
    public NPOTask SaveCopy { get; set; } = null;

    /// <summary>
    /// This function checks if the property is valid
    /// </summary>
    /// <returns></returns>
    public bool IsValid()
    {
        return true;
    }

    /// <summary>
    /// This function creates a copy of the property with all of its children
    /// </summary>
    /// <returns>The cloned property</returns>
    public NPOTask Clone( bool makeSaveCopy = false )
    {
        NPOTask retval = new();
        retval.AssignFrom( this, makeSaveCopy );
        return retval;
    }

    /// <summary>
    /// This function assigns the values of a property to this property
    /// </summary>
    /// <param name="src">The source property</param>
    public void AssignFrom( NPOTask src, bool makeSaveCopy = false )
    {
        // Source and target are both flagged as cloning for the duration and cleared in finally,
        // also when the copy fails.
        src.IsCloning = IsCloning = true;
        try
        {
            // Reading src.Id gives the source a guid if it had none, and setting Id recomputes
            // DummyRowId; the next line then copies the source's DummyRowId over it.
            Id = src.Id;
            DummyRowId = src.DummyRowId;
            Action = src.Action;
            RelationMode = src.RelationMode;
            RelationshipType = src.RelationshipType.StringCopy();
            ClassName = src.ClassName.StringCopy();
            DrawingId = src.DrawingId.StringCopy();
            OwnerId = src.OwnerId.StringCopy();
            OwnerPnPId = src.OwnerPnPId;
            PnPGuid = src.PnPGuid.StringCopy();
            PnPID = src.PnPID;
            // The change log is copied through its own Clone(false) rather than assigned by
            // reference.
            ChangeLog = src.ChangeLog?.Clone( false );
            // The old list is dropped and rebuilt through AddProperty, so source entries with the
            // same name merge into one, keeping the first object and the later Value.
            Properties = null;
            if ( src.Properties != null )
            {
                foreach ( NPOProperty srcProp in src.Properties )
                {
                    NPOProperty prop = srcProp.Clone();
                    if(makeSaveCopy )
                    {
                        prop?.MakeSaveCopy();
                    }
                    AddProperty( prop );
                }
            }
        }
        catch ( Exception ex )
        {
            // Errors are logged and not rethrown, so the target can be left partly assigned with
            // no exception reaching the caller.
            Log.Error( ex.Message, ex );
        }
        finally
        {
            src.IsCloning = false;
            IsCloning = false;
        }
    }

    /// <summary>
    /// This function applies any changes of in the property in the gui to the property
    /// </summary>
    /// <param name="prj">The actual project</param>
    /// <param name="isLastPrj">True if it is the last project</param>
    /// <param name="prjDbChanges">True if the project database has been changed, output</param>
    /// <param name="valueSave"></param>
    /// <returns>True if the property has been changed, false if not</returns>
    public bool ApplyChanges( Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave )
    {
        // The result is just HasChanges(); prjDbChanges keeps the value passed in because only
        // false is OR-ed into it.
        bool ret = HasChanges();
        bool changedProject = false;
        prjDbChanges = prjDbChanges || changedProject;
        return ret;
    }

    /// <summary>
    /// Orders by the enum value of Action first; within one action, tasks without an owner sort
    /// before owned ones. E.g. comparing an unowned Add task with an owned Add task returns -1. A
    /// null argument compares as 0, and a non-NPOTask argument throws InvalidCastException at the
    /// cast.
    /// </summary>
    public int CompareTo( object obj )
    {
        NPOTask task = (NPOTask)obj;
        if ( task != null )
        {
            if ( Action == task.Action )
            {
                if ( HasOwner == task.HasOwner )
                {
                    return 0;
                }
                else if ( HasOwner )
                {
                    return 1;
                }
                else if ( task.HasOwner )
                {
                    return -1;
                }
            }

            if ( Action > task.Action )
            {
                return 1;
            }
            else if ( Action < task.Action )
            {
                return -1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Field-by-field equality with ordinal, case-sensitive string comparison; a null Properties
    /// list and an empty one count as equal. Properties are matched by name, so list order does not
    /// matter, and each pair is compared with the NPOProperty != operator.
    /// </summary>
    public bool Compare( NPOTask second )
    {
        if ( second == null )
        {
            return false;
        }

        if ( Id != second.Id
            || Action != second.Action
            || RelationMode != second.RelationMode
            || RelationshipType != second.RelationshipType
            || ClassName != second.ClassName
            || DrawingId != second.DrawingId
            || OwnerId != second.OwnerId
            || OwnerPnPId != second.OwnerPnPId
            || PnPGuid != second.PnPGuid
            || PnPID != second.PnPID
            || ChangeLog != second.ChangeLog )
        {
            return false;
        }

        int propCount = Properties?.Count ?? 0;
        int secondPropCount = second.Properties?.Count ?? 0;
        if ( propCount != secondPropCount )
        {
            return false;
        }

        if ( propCount > 0 && secondPropCount > 0 )
        {
            NPOProperty second_prop;
            foreach ( NPOProperty baseProperty in Properties )
            {
                // A name present here but absent in second ends the comparison as unequal.
                second_prop = second.Properties.FirstOrDefault( o => baseProperty.Name.Equals( o.Name ) );
                if ( second_prop == null 
                    || baseProperty != second_prop )
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Static helper behind == and !=: two nulls are equal, one null is not, otherwise both are
    /// cast to NPOTask and Compare decides, so a non-NPOTask argument throws InvalidCastException.
    /// </summary>
    public static bool Equals( object first, object second )
    {
        if ( first == null && second == null )
        {
            return true;
        }
        if ( first == null )
        {
            return false;
        }
        if ( second == null )
        {
            return false;
        }

        return ( (NPOTask)first ).Compare( (NPOTask)second );
    }

    public override bool Equals( object? second )
    {
        if ( second == null )
        {
            return false;
        }
        else
        {
            return ( second is NPOTask ) 
                ? Compare( (NPOTask)second ) 
                : false;
        }
    }

    /// <summary>
    /// Routed through the static Equals, whose parameters are typed object, so its null checks are
    /// reference checks and do not call back into this operator.
    /// </summary>
    public static bool operator ==( NPOTask first, NPOTask second )
        => Equals( first, second );

    public static bool operator !=( NPOTask first, NPOTask second )
        => !Equals( first, second );

    /// <summary>
    /// Folds the same fields Compare checks into a running value, xor then multiply by 3, and
    /// finally mixes in each property's hash in list order.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = 7 * 3;
        hashCode = ( hashCode ^ Id.GetHashCode() ) * 3;
        hashCode = ( hashCode ^ Action.GetHashCode() ) * 3;
        hashCode = ( hashCode ^ RelationMode.GetHashCode() ) * 3;
        hashCode = ( hashCode ^ RelationshipType?.GetHashCode() ?? 0 ) * 3;
        hashCode = ( hashCode ^ ClassName?.GetHashCode() ?? 0 ) * 3;
        hashCode = ( hashCode ^ DrawingId?.GetHashCode() ?? 0 ) * 3;
        hashCode = ( hashCode ^ OwnerId?.GetHashCode() ?? 0 ) * 3;
        hashCode = ( hashCode ^ OwnerPnPId.GetHashCode() ) * 3;
        hashCode = ( hashCode ^ PnPGuid?.GetHashCode() ?? 0 ) * 3;
        hashCode = ( hashCode ^ PnPID.GetHashCode() ) * 3;
        hashCode = ( hashCode ^ ChangeLog?.GetHashCode() ?? 0 );

        if ( Properties != null )
        {
            foreach ( NPOProperty prop in Properties )
            {
                hashCode = ( hashCode * 3 ) ^ prop.GetHashCode();
            }
        }
        return hashCode;
    }

}
