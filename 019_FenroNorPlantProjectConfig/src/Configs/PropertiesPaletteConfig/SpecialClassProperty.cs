/*
 * Represents the pseudo-properties for class name, symbol name and graphical style. Each is
 * identified by a fixed name beginning with '#' and shown under a localized display name. The
 * factory methods build each one with only the inherited flag chosen by the caller, and
 * GetDisplayName turns a stored name back into its label. Snapshots and copies go through
 * MakeSaveCopy, Clone and AssignFrom.
 */
using System;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

[XmlRoot("SpecialClassProperty")]
public class SpecialClassProperty : Property
{
    private static ILog Log => LogHelper.Log();
    public const string ClassNameProperty = "#ClassName";
    public const string SymbolNameProperty = "#SymbolName";
    public const string GraphicalStyleProperty = "#GraphicalStyle";

    private SpecialClassProperty _saveCopy;


    public static SpecialClassProperty CreateClassNameProperty(bool isInherited)
    {
        return new SpecialClassProperty() { Name = ClassNameProperty, DisplayName = PlantToolsResources.ClassName, IsInherited = isInherited };
    }


    public static SpecialClassProperty CreateSymbolNameProperty(bool isInherited)
    {
        return new SpecialClassProperty() { Name = SymbolNameProperty, DisplayName = PlantToolsResources.SymbolName, IsInherited = isInherited };
    }


    public static SpecialClassProperty CreateGraphicalStyleProperty(bool isInherited)
    {
        return new SpecialClassProperty() { Name = GraphicalStyleProperty, DisplayName = PlantToolsResources.GraphicalStyle, IsInherited = isInherited };
    }


    public static string GetDisplayName(string name)
    {
        // Maps the three special names to their resources; any other name, including an ordinary
        // property name, is returned unchanged.
        return name switch
        {
            ClassNameProperty => PlantToolsResources.ClassName,
            SymbolNameProperty => PlantToolsResources.SymbolName,
            GraphicalStyleProperty => PlantToolsResources.GraphicalStyle,
            _ => name,
        };
    }


    #region Backup, Flags and Validation
    [XmlIgnore]
    public SpecialClassProperty SaveCopy
    {
        get { return _saveCopy; }
        set { _saveCopy = value; }
    }


    public override bool HasChanges()
    {
        // AreTablesMissing returns false here, so a difference from SaveCopy is the only thing
        // that makes this true.
        bool changed = this != SaveCopy;
        if (!changed)
        {
            return AreTablesMissing();
        }
        return changed;
    }


    public override bool AreTablesMissing()
    {
        return false;
    }


    public override bool HasErrors()
    {
        return false;
    }

    public override void MakeSaveCopy()
    {
        // Clone builds a SpecialClassProperty, so the as cast yields a non-null snapshot.
        SaveCopy = Clone(true) as SpecialClassProperty;
    }


    public override bool IsValid()
    {
        return true;
    }
    #endregion

    public override Property Clone(bool makeSaveCopy = false)
    {
        SpecialClassProperty clone = new SpecialClassProperty();
        clone.AssignFrom(this, makeSaveCopy);
        return clone;
    }

    public override void AssignFrom(Property source, bool makeSaveCopy = false)
    {
        // source must be a SpecialClassProperty: for any other Property type the cast yields null
        // and the next line throws NullReferenceException.
        SpecialClassProperty src = source as SpecialClassProperty;
        Name = src.Name.StringCopy();
        DisplayName = src.DisplayName.StringCopy();
        IsInherited = src.IsInherited;
        Visible = src.Visible;
        // PropertyGuid is copied too, so a clone keeps the identity of its source.
        PropertyGuid = src.PropertyGuid;
    }

}
