namespace FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;

using System;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Collections.Generic;
using FenroNor.PlantToolLogger;

/// <summary>
/// One planned value of a plant object as saved in a task's XML: name, new and previous value as
/// strings, the value's type name and the acquisition modes.
/// </summary>
[XmlRoot("Property")]
public class NPOProperty
{
    public NPOProperty()
    { }

    /// <summary>
    /// Both values are stored through SetValue, so the type is taken from the runtime type of
    /// value; a null value leaves ValueType null.
    /// </summary>
    public NPOProperty( string name, object value = null, object previousValue = null )
    {
        Name = name;
        SetValue( value, previousValue );
    }

    [XmlAttribute( "name" )]
    public string Name { get; set; }

    [XmlAttribute( "value" )]
    public string Value { get; set; }
    /// <summary>
    /// Empty or whitespace values are left out of the XML, so they come back as null after loading
    /// rather than as an empty string.
    /// </summary>
    public bool ShouldSerializeValue()
        => !string.IsNullOrWhiteSpace( Value );

    [XmlAttribute( "previous" )]
    public string PreviousValue { get; set; }
    public bool ShouldSerializePreviousValue()
        => !string.IsNullOrWhiteSpace( PreviousValue );

    [XmlAttribute( "type" )]
    public string ValueType { get; set; }
    public bool ShouldSerializeValueType()
        => !string.IsNullOrWhiteSpace( ValueType );

    public void SetValue( object value
        , object? previousValue = null
        , Type? propertyType = null )
    {
        // Values are kept only as ToString() text; PropertiesAsDict later turns them back into
        // typed values using ValueType.
        Value = value != null ? value.ToString() : null;
        PreviousValue = previousValue != null ? previousValue.ToString() : null;
        // An explicit propertyType wins over the runtime type, which lets a null value still carry
        // a type name.
        ValueType = propertyType != null ? propertyType.ToString() : value?.GetType().ToString();
    }

    /// <summary>
    /// This attribute will be null for serialisation but will be set when loading from xml, 
    /// it will then convert to aquisitiionModeValue.
    /// </summary>
    [XmlAttribute( "acquisitionModeValue" )]
    public string AcquisitionModeValueString
    {
        // Always read as null so the serializer never writes it; the enum-typed
        // AcquisitionModeValue carries the value when saving.
        get => null;
        set
        {
            // Only the exact enum names CHANGE_EXTERNAL_MATERIAL and CHANGE_INTERNAL_MATERIAL are
            // recognised, case-sensitively; any other text, including null, maps to UNCHANGED.
            if ( Enum.GetName( typeof( AcquisitionMode ), AcquisitionMode.Acquire ).Equals( value ) )
            {
                AcquisitionModeValue = AcquisitionMode.Acquire;
            }
            else if ( Enum.GetName( typeof( AcquisitionMode ), AcquisitionMode.Override ).Equals( value ) )
            {
                AcquisitionModeValue = AcquisitionMode.Override;
            }
            else
            {
                AcquisitionModeValue = AcquisitionMode.None;
            }
            // Once this flag is set by loading either string attribute, Compare returns false
            // against every other property, so HasChanges reports a change.
            _hasAcquisitionModeTypeChange = true;
        }
    }

    public bool ShouldSerializeAcquisitionModeValueString()
        => false;

    /// <summary>
    /// This attribute will be null for serialisation but will be set when loading from xml, 
    /// it will then convert to aquisitiionModeValue.
    /// </summary>
    [XmlAttribute( "acquisitionModePrevious" )]
    public string AcquisitionModePreviousValueString
    {
        get => null;
        set
        {
            // The rules for the previous mode are the same as for the current mode: an exact enum
            // name, or else UNCHANGED.
            if ( Enum.GetName( typeof( AcquisitionMode ), AcquisitionMode.Acquire ).Equals( value ) )
            {
                AcquisitionModePreviousValue = AcquisitionMode.Acquire;
            }
            else if ( Enum.GetName( typeof( AcquisitionMode ), AcquisitionMode.Override ).Equals( value ) )
            {
                AcquisitionModePreviousValue = AcquisitionMode.Override;
            }
            else
            {
                AcquisitionModePreviousValue = AcquisitionMode.None;
            }
            _hasAcquisitionModeTypeChange = true;
        }
    }

    public bool ShouldSerializeAcquisitionModePreviousValueString()
        => false;

    /// <summary>
    /// Only used for attribute aquisitionModeType in PDMExecution_UESettings.xml, will not be serialized as attribute
    /// aquisitionModeType will be always 'string'.
    /// </summary>
    [XmlAttribute( "acquisitionModeType" )]
    public string AcquisitionModeValueTypeString { get; set; }

    /// <summary>
    /// This attribute is only read, never written back.
    /// </summary>
    public bool ShouldSerializeAcquisitionModeValueTypeString()
        => false;


    [XmlAttribute( "acquisitionMode" )]
    public AcquisitionMode AcquisitionModeValue { get; set; }

    /// <summary>
    /// UNCHANGED is treated as the default and is left out of the XML, so a missing attribute loads
    /// as UNCHANGED.
    /// </summary>
    public bool ShouldSerializeAcquisitionModeValue()
        => !AcquisitionModeValue.Equals( AcquisitionMode.None );


    [XmlAttribute( "acquisitionModeOld" )]
    public AcquisitionMode AcquisitionModePreviousValue { get; set; }

    public bool ShouldSerializeAcquisitionModePreviousValue()
        => !AcquisitionModePreviousValue.Equals( AcquisitionMode.None );

    /// <summary>
    /// The previous mode defaults to UNCHANGED, so a caller that sets only the new mode clears any
    /// earlier previous mode.
    /// </summary>
    public void SetAcquisitionModeValue( AcquisitionMode value, AcquisitionMode previousValue = AcquisitionMode.None )
    {
        AcquisitionModeValue = value;
        AcquisitionModePreviousValue = previousValue;
    }


    public override string ToString()
    {
        return $"{base.ToString()}, {Name}, <{Value}>, <{ValueType}>";
    }

    private static ILog Log => LogHelper.Log();

    [XmlIgnore]
    private NPOProperty? _saveCopy = null;

    [XmlIgnore]
    public bool IsLoading { get; set; } = false;

    [XmlIgnore]
    public bool IsCloning { get; set; } = false;

    [XmlIgnore]
    public bool IsLoadingOrCloning => IsLoading || IsCloning;

    private bool _hasAcquisitionModeTypeChange = false;

    /// <summary>
    /// Compares with the snapshot through the overloaded != operator, which uses Compare and not
    /// reference identity. With no snapshot taken, SaveCopy is null, so this always reports a
    /// change.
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
        // The snapshot is a deep copy, so later edits to this property do not reach it.
        SaveCopy = Clone( true );
    }

    [XmlIgnore]
    public NPOProperty SaveCopy
    {
        get => _saveCopy;
        set => _saveCopy = value;
    }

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
    public NPOProperty Clone( bool makeSaveCopy = false )
    {
        // Goes through AssignFrom, so a clone has the same set of copied fields; the loading
        // flags, the snapshot and the acquisition-mode change flag are not copied.
        NPOProperty prop = new NPOProperty();
        prop.AssignFrom( this, makeSaveCopy );
        return prop;
    }

    /// <summary>
    /// This function assigns the values of a property to this property
    /// </summary>
    /// <param name="src">The source property</param>
    public void AssignFrom( NPOProperty src, bool makeSaveCopy = false )
    {
        // Both source and target are marked as cloning for the time of the copy and always reset
        // in finally, even when the copy throws.
        src.IsCloning = IsCloning = true;
        try
        {
            Name = src.Name.StringCopy();
            Value = src.Value.StringCopy();
            PreviousValue = src.PreviousValue.StringCopy();
            ValueType = src.ValueType.StringCopy();

            // Sets the enum properties directly instead of the string attributes, so the clone
            // does not get the acquisition-mode change flag.
            AcquisitionModeValue = src.AcquisitionModeValue;
            AcquisitionModePreviousValue = src.AcquisitionModePreviousValue;
        }
        catch ( Exception ex )
        {
            // A failure is logged and swallowed, which can leave this object partly assigned.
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
        // Only reports whether the property differs from its snapshot; prjDbChanges is left as the
        // caller passed it.
        bool ret = HasChanges();
        bool changedProject = false;
        prjDbChanges = prjDbChanges || changedProject;
        return ret;
    }

    public bool Compare( NPOProperty second )
    {
        if ( second == null )
        {
            return false;
        }

        // Name is compared exactly, while the values and type go through StringCompare with its
        // flag set to true.
        if ( Name != second.Name
            || !Value.StringCompare( second.Value, true )
            || !PreviousValue.StringCompare( second.PreviousValue, true )
            || !ValueType.StringCompare( second.ValueType, true )
            || AcquisitionModeValue != second.AcquisitionModeValue
            || AcquisitionModePreviousValue != second.AcquisitionModePreviousValue
            || _hasAcquisitionModeTypeChange )
        {
            return false;
        }

        return true;
    }

    public static bool Equals(object first, object second )
    {
        // Two nulls are equal, one null is not. Non-null arguments are cast, so any other type
        // throws InvalidCastException.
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

        return ((NPOProperty)first ).Compare(((NPOProperty)second ));
    }

    public override bool Equals( object? second )
    {
        if ( second == null )
        {
            return false;
        } 
        else
        {
            return ( second is NPOProperty ) 
                ? Compare( (NPOProperty)second ) 
                : false;
        }
    }

    /// <summary>
    /// The operators go through the static Equals, so comparing with null is handled without
    /// dereferencing.
    /// </summary>
    public static bool operator ==(NPOProperty? first, NPOProperty? second)
        => Equals(first, second);

    public static bool operator !=(NPOProperty? first, NPOProperty? second)
        => !Equals(first, second);

    public override int GetHashCode()
    {
        // The hash starts at 21, and for each field it is XORed with the field's hash and
        // multiplied by 3.
        int hashCode = 7 * 3;
        hashCode = ( hashCode ^ Name?.GetHashCode() ?? 0 ) * 3;
        hashCode = ( hashCode ^ Value?.GetHashCode() ?? 0 ) * 3;
        hashCode = ( hashCode ^ PreviousValue?.GetHashCode() ?? 0 ) * 3;
        hashCode = ( hashCode ^ ValueType?.GetHashCode() ?? 0 ) * 3;
        hashCode = ( hashCode ^ AcquisitionModeValue.GetHashCode() ) * 3;
        hashCode = ( hashCode ^ AcquisitionModePreviousValue.GetHashCode() );
        return hashCode;
    }
}
