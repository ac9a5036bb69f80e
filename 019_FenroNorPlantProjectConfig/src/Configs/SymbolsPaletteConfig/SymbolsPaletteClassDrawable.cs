using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;

/// <summary>
/// Temporary container for building SymbolsPaletteClassDefinition object from XaML layout.
/// </summary>
[Serializable]
[XmlRoot("ClassDrawable")]
public class SymbolsPaletteClassDrawable
{
    private SymbolsPaletteClassDrawable _saveCopy;

    private ICustomObject _objectDefinition;

    private static ILog Log => LogHelper.Log();

    private Guid _symbolsPaletteClassDrawableGuid = Guid.NewGuid();

    /// <summary>
    /// Constructor
    /// </summary>
    public SymbolsPaletteClassDrawable()
    {
        Symbols = [];
    }

    /// <summary>
    /// Constructor from name.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="displayName"></param>
    public SymbolsPaletteClassDrawable(string name, string displayName)
    {
        Name = name;
        DisplayName = displayName;
        Symbols = [];
    }

    public SymbolsPaletteClassDrawable(string name, string displayName, ICustomObject objectDefinition)
    {
        Name = name;
        DisplayName = displayName;
        Symbols = [];

        ObjectDefinition =objectDefinition;
    }

    [XmlAttribute("id")]
    public Guid SymbolsPaletteClassDrawableGuid
    {
        get => _symbolsPaletteClassDrawableGuid;
        set => _symbolsPaletteClassDrawableGuid = value;
    }

    [XmlIgnore]
    public string Name { get; private set; }

    [XmlIgnore]
    public string DisplayName { get; private set; }

    /// <summary>
    /// List of symbol drawables.
    /// </summary>
    [XmlIgnore]
    public List<SymbolsPaletteSymbolDrawable> Symbols { get; set; }

    [XmlArray("Symbols")]
        [XmlArrayItem("SymbolDrawable")]
    public List<SymbolsPaletteSymbolDrawable> SerializableSymbols
    {
        // Only symbols whose own ShouldSerialize returns true are written, so a list of ten with
        // three unsaveable symbols saves seven. When every symbol is saveable (or the list is empty,
        // as during deserialization) the getter returns Symbols itself, so items added to it land in Symbols.
        get => Symbols != null && Symbols.All(o => o.ShouldSerialize()) ? Symbols : Symbols?.Where(o => o.ShouldSerialize()).ToList();
        set
        {
            if (value == null || ReferenceEquals(value, Symbols))
                return;

            // The deserializer sets this property after the constructor has created Symbols, so
            // items are appended to that list rather than replacing it.
            Symbols ??= [];
            Symbols.AddRange(value);
        }
    }

    public bool ShouldSerializeSerializableSerializableSymbols() => (SerializableSymbols?.Count ?? 0) > 0;

    /// <summary>
    /// ICustomObject definition with information about symbols.
    /// </summary>
    [XmlIgnore]
    public ICustomObject ObjectDefinition
    {
        get => _objectDefinition;
        set => _objectDefinition = value;
    }

    [XmlAttribute("items")]
    public int Count
    {
        get => Symbols?.Count ?? 0;
        set
        {
        }
    }

    /// <summary>
    /// Add symbol drawable to symbol drawable list.
    /// </summary>
    /// <param name="symbolDrawable"></param>
    public void AddSymbol(SymbolsPaletteSymbolDrawable symbolDrawable)
    {
        if (symbolDrawable != null)
            symbolDrawable.Parent = this;
        else
            return;

        if (Symbols == null)
        {
            Symbols = new List<SymbolsPaletteSymbolDrawable>();
        }

        // make sure Symbol DataLinks and Dimensions Saveable
        if (symbolDrawable?.SaveCopy == null)
        {
            symbolDrawable?.MakeSaveCopy();
        }

        Symbols.Add(symbolDrawable);
    }

    public bool ShouldSerialize() => ShouldSerializeSerializableSerializableSymbols();

    public override string ToString()
    {
        return base.ToString() + $", <{Name}>, <{SymbolsPaletteClassDrawableGuid}>";
    }

    [XmlIgnore]
    public bool HasErrors => false;

    [XmlIgnore]
    public SymbolsPaletteClassDrawable SaveCopy
    {
        get => _saveCopy;
        set => _saveCopy = value;
    }

    public void MakeSaveCopy()
    {
        SaveCopy = Clone(true);
    }

    /// <summary>
    /// Create a clone copy of a symbols palette class drawable. Can be made SaveCopy.
    /// </summary>
    /// <param name="makeSaveCopy"></param>
    /// <returns></returns>
    public SymbolsPaletteClassDrawable Clone(bool makeSaveCopy = false)
    {
        var retVal = new SymbolsPaletteClassDrawable();
        retVal.AssignFrom(this, makeSaveCopy);
        retVal.CloneSource = this;
        return retVal;
    }

    /// <summary>
    /// Assign values from another symbols palette class drawable.
    /// </summary>
    /// <param name="src"></param>
    /// <param name="makeSaveCopy"></param>
    public void AssignFrom(SymbolsPaletteClassDrawable src, bool makeSaveCopy = false)
    {
        // DisplayName and ObjectDefinition are not copied, so a clone or save copy compares equal
        // while still differing in these two values.
        Name = src.Name.StringCopy();

        Symbols = [];
        if (src.Symbols != null)
        {
            foreach (var symbolCustomObject in src.Symbols)
            {
                // Each symbol is cloned, so a save copy never shares symbol instances with its
                // source. A null entry stays null in the copy.
                Symbols.Add(symbolCustomObject?.Clone());
            }
        }

        SymbolsPaletteClassDrawableGuid = src.SymbolsPaletteClassDrawableGuid;
    }


    [XmlIgnore]
    public SymbolsPaletteClassDrawable CloneSource { get; set; }

    /// <summary>
    /// Symbols are matched by Contains, so order is ignored and a count match with duplicates can
    /// pass. Both lists must be non-null, or this throws.
    /// </summary>
    public bool Compare(SymbolsPaletteClassDrawable second)
    {
        if (second == null)
            return false;

        if (Name != second.Name ||
            SymbolsPaletteClassDrawableGuid != second.SymbolsPaletteClassDrawableGuid)
            return false;

        if (Symbols.Count != second.Symbols.Count)
            return false;

        foreach (var symbolDrawable in second.Symbols)
        {
            if (!Symbols.Contains(symbolDrawable))
                return false;
        }

        return true;
    }

    /// <summary>
    /// This throws InvalidCastException when either argument is not a SymbolsPaletteClassDrawable.
    /// It hides object.Equals, which both operators call.
    /// </summary>
    public static bool Equals(object first, object second)
    {
        if (first == null && second == null)
            return true;
        if (first == null)
            return false;
        if (second == null)
            return false;
        return ((SymbolsPaletteClassDrawable)first).Compare((SymbolsPaletteClassDrawable)second);
    }

    public override bool Equals(object second)
    {
        if (second == null)
            return false;

        if (second is SymbolsPaletteClassDrawable acfSymbolLibraryContentDrawable)
            return Compare(acfSymbolLibraryContentDrawable);

        return false;
    }

    public static bool operator ==(SymbolsPaletteClassDrawable first, SymbolsPaletteClassDrawable second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(SymbolsPaletteClassDrawable first, SymbolsPaletteClassDrawable second)
    {
        return !Equals(first, second);
    }

    public override int GetHashCode()
    {
        // This mixes the same Name, Symbols and id that Compare checks, but in list order, so two
        // lists that Compare calls equal in a different order can hash differently. The value
        // changes whenever Symbols changes.
        var hash = 7;
        hash = hash * 3 ^ (Name != null ? Name.GetHashCode() : 0);

        if (Symbols != null)
        {
            foreach (var symbolDrawable in Symbols)
            {
                hash = hash * 3 ^ (symbolDrawable != null ? symbolDrawable.GetHashCode() : 0);
            }
        }

        hash = hash * 3 ^ (SymbolsPaletteClassDrawableGuid.GetHashCode());

        return hash;
    }
}
