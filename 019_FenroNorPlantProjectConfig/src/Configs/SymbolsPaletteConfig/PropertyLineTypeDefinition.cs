/*
 * Holds one linetype record of a symbol palette configuration: its name, description, pattern
 * length and element count, plus optional lists of pattern elements and text style records. It can
 * be filled from an XElement that contains a LinetypeTableRecord child. AsToolsXml writes it back
 * out as an indented LinetypeTableRecord string, and XmlSerializer handles it through its
 * attributes and ShouldSerialize methods. Clone, AssignFrom and MakeSaveCopy produce deep copies
 * whose lists are rebuilt item by item. Compare, Equals, the operators and GetHashCode treat two
 * definitions as equal when all fields and both lists match in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.DatabaseServices;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;

/// <summary>
/// This class represent a symbol palette linetype configuration in a project config.
/// Linetypes are only needed for the "basic" base palette. The palette stored in the .dwg file.
/// Derived palettes will not have linetypes. We keep the data in the xml though to track the state
/// of the the base palette when something is different, just in case we need to try to rebuild it.
/// </summary>
public class PropertyLineTypeDefinition
{
    #region Log

    private static ILog Log => LogHelper.Log();

    #endregion Log

    #region Constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="PropertyLineTypeDefinition" /> class.
    /// </summary>
    public PropertyLineTypeDefinition() {}


    /// <summary>
    /// Fills the instance from the XML layout read by AssignFrom(XElement); a null element leaves
    /// every property at its default.
    /// </summary>
    public PropertyLineTypeDefinition(XElement data)
    {
        AssignFrom(data);
    }

    /// <summary>
    /// Both lists stay null here, so the ShouldSerialize methods and AsToolsXml leave those
    /// sections out until they are assigned or loaded.
    /// </summary>
    public PropertyLineTypeDefinition(string name, string description, double totalPatternLength, int numberOfPatternElements)
    {
        Name                  = name;
        Description           = description;
        TotalPatternLength    = totalPatternLength;
        NumberOfPatternElements = numberOfPatternElements;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Excluded from XmlSerializer output, so the name travels only through AsToolsXml and
    /// AssignFrom(XElement); a serializer round trip leaves Name null.
    /// </summary>
    [XmlIgnore]
    public string Name { get; set; }

    [XmlAttribute("description")]
    public string Description { get; set; }

    [XmlAttribute("patternElements")]
    public int NumberOfPatternElements { get; set; }

    [XmlAttribute("patternLength")]
    public double TotalPatternLength { get; set; }

    [XmlArray("ElementCollection")]
    [XmlArrayItem("Element")]
    public List<PropertyLineTypeDefinitionElement> LineTypeElements { get; set; }

    /// <summary>
    /// XmlSerializer finds this method by its name; a null or empty list leaves out the
    /// ElementCollection element entirely.
    /// </summary>
    public bool ShouldSerializeLineTypeElements()
    {
        return LineTypeElements is {Count: > 0};
    }

    [XmlArray("StyleRecordCollection")]
    [XmlArrayItem("StyleRecord")]
    public  List<PropertyLineTypeDefinitionStyleRecord> StyleRecords { get; set; }

    /// <summary>
    /// Same rule as ShouldSerializeLineTypeElements, applied to StyleRecordCollection.
    /// </summary>
    public bool ShouldSerializeStyleRecords()
    {
        return StyleRecords is {Count: > 0};
    }

    /// <summary>
    /// Keyed by handle: a handle of zero or less is ignored, and when a record with the same handle
    /// already exists the first one is kept and the new text style is dropped. The list is created
    /// on first use.
    /// </summary>
    public void AddStyleRecordUnique(long handle, TextStyleTableRecord styleTableRecord)
    {
        if (handle <= 0)
            return;

        StyleRecords      ??= new List<PropertyLineTypeDefinitionStyleRecord>();

        if (!StyleRecords.Any(o => o.Handle == handle))
            StyleRecords.Add(new PropertyLineTypeDefinitionStyleRecord(handle, styleTableRecord));
    }

    /// <summary>
    /// Instance shortcut to the static writer below.
    /// </summary>
    public string AsToolsXml(int indentLevel = 0)
    {
        return AsToolsXml(this, indentLevel);
    }

    /// <summary>
    /// Builds the LinetypeTableRecord element as text, one tag per line, with child writers
    /// indented two levels deeper. A null definition returns null rather than an empty string.
    /// Unlike the XmlSerializer path, a list that is empty but not null still produces its opening
    /// and closing wrapper tags.
    /// </summary>
    public static string AsToolsXml(PropertyLineTypeDefinition lineTypeDefinition, int indentLevel = 0)
    {
        string result = null;

        if (lineTypeDefinition != null)
        {
            string indent = StringUtils.GenerateIndent(indentLevel, 2);
            result  =  string.Empty; // only top level needs the tag name
            // Name is XML-escaped; Description is inserted without escaping, so characters such as
            // "<" or "&" in it would produce malformed output.
            result  += indent + $"<LinetypeTableRecord numberOfPatternElements=\"{lineTypeDefinition.NumberOfPatternElements}\">" 
                              + Environment.NewLine; result += indent + $"  <SymbolTableNameRecord>{System.Security.SecurityElement.Escape(lineTypeDefinition.Name)}</SymbolTableNameRecord>" + Environment.NewLine ;
            result += indent + $"  <Description>{lineTypeDefinition.Description}</Description>"         + Environment.NewLine;
            // Invariant formatting keeps '.' as the decimal point, so a length of 0.5 is written
            // as 0.5 in any current culture.
            result += indent + FormattableString.Invariant($"  <TotalPatternLength>{lineTypeDefinition.TotalPatternLength}</TotalPatternLength>") + Environment.NewLine;

            if (lineTypeDefinition.LineTypeElements != null)
            {
                result += indent + $"  <LinetypeElements>"+ Environment.NewLine;
 
                foreach ( PropertyLineTypeDefinitionElement data in lineTypeDefinition.LineTypeElements )
                {
                    // Each element writes itself in the LinetypeElement layout that
                    // AssignFrom(XElement) reads back.
                    result += data.AsToolsXml( indentLevel + 2);
                }
                result += indent + $"  </LinetypeElements>"+ Environment.NewLine;
            }

            if (lineTypeDefinition.StyleRecords != null)
            {
                result += indent + $"  <TextstyleTableRecordCollection>"+ Environment.NewLine;
 
                foreach ( var data in lineTypeDefinition.StyleRecords )
                {
                    result += data.AsToolsXml( indentLevel + 2);
                }
                result += indent + $"  </TextstyleTableRecordCollection>"+ Environment.NewLine;
            }

            result     += indent + "</LinetypeTableRecord>" + Environment.NewLine;
        }

        return result;
     }
        
    /// <summary>
    /// Reports no errors for any state.
    /// </summary>
    [XmlIgnore]
    public bool HasErrors => false;

    #endregion Properties

    #region Cloning/Assign/Compare

        /// <summary>
        /// Snapshot taken by MakeSaveCopy; AssignFrom does not copy it, so a clone starts without
        /// one.
        /// </summary>
        [XmlIgnore]
        public PropertyLineTypeDefinition SaveCopy { get; set; }

        public void MakeSaveCopy()
        {
            // Deep copy, so later edits to this object or its lists do not reach the snapshot.
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// makeSaveCopy is only passed on to the element and style record clones.
        /// </summary>
        public PropertyLineTypeDefinition Clone(bool makeSaveCopy = false)
        {
            PropertyLineTypeDefinition result = new PropertyLineTypeDefinition();

            result.AssignFrom(this, makeSaveCopy);

            return result;
        }
        /// <summary>
        /// Replaces all state with a deep copy of src: strings go through StringCopy, each list is
        /// rebuilt from clones of its items, and a null list in src becomes null here. src must not
        /// be null.
        /// </summary>
        public void AssignFrom(PropertyLineTypeDefinition src, bool makeSaveCopy = false)
        {
            IsAssigning        =  src.IsAssigning = true;
            Name               = src.Name.StringCopy();
            Description        = src.Description.StringCopy();
            TotalPatternLength = src.TotalPatternLength;
            NumberOfPatternElements = src.NumberOfPatternElements;

            // Reset first so that a null source list does not leave the old list in place.
            LineTypeElements = null;
            if (src.LineTypeElements != null)
            {
                LineTypeElements = new List<PropertyLineTypeDefinitionElement>();
                foreach (PropertyLineTypeDefinitionElement o in src.LineTypeElements)
                {
                    LineTypeElements.Add(o.Clone(makeSaveCopy));
                }
            }
            StyleRecords = null;
            if (src.StyleRecords != null)
            {
                StyleRecords = new List<PropertyLineTypeDefinitionStyleRecord>();
                foreach (PropertyLineTypeDefinitionStyleRecord o in src.StyleRecords)
                {
                    StyleRecords.Add(o.Clone(makeSaveCopy));
                }
            }

            IsAssigning        =  src.IsAssigning = false;
        }

        /// <summary>
        /// Reads from a parent element with a LinetypeTableRecord child, not from the record
        /// itself. Each scalar falls back to its current value when missing. A list is replaced
        /// only when its wrapper element is present, so an absent section keeps whatever list was
        /// there before.
        /// </summary>
        public void AssignFrom(XElement data)
        {
            IsAssigning = true;

            if (data != null)
            {
                XElement linetypeTableRecord = data.Element("LinetypeTableRecord");
                if (linetypeTableRecord != null)
                {
                    NumberOfPatternElements = linetypeTableRecord.GetIntAttribute("numberOfPatternElements", NumberOfPatternElements);
                    Name               = linetypeTableRecord.GetStringValue("SymbolTableNameRecord", Name);
                    Description        = linetypeTableRecord.GetStringValue( "Description", Description);
                    TotalPatternLength = linetypeTableRecord.GetDoubleValue( "TotalPatternLength", TotalPatternLength);

                    XElement linetypeElements = linetypeTableRecord.Element("LinetypeElements");
                    if (linetypeElements != null)
                    {
                        LineTypeElements = new List<PropertyLineTypeDefinitionElement>();
                        // Only LinetypeElement children are read; other child names are skipped.
                        foreach (XElement result in linetypeElements.Elements("LinetypeElement"))
                        {
                            LineTypeElements.Add(new PropertyLineTypeDefinitionElement(result));
                        }
                    }

                    XElement textstyleTableRecordCollection = linetypeTableRecord.Element("TextstyleTableRecordCollection");
                    if (textstyleTableRecordCollection != null)
                    {
                        StyleRecords = new List<PropertyLineTypeDefinitionStyleRecord>();
                        // Style records come only from Reference children of the collection.
                        foreach (XElement reference in textstyleTableRecordCollection.Elements("Reference"))
                        {
                            StyleRecords.Add(new PropertyLineTypeDefinitionStyleRecord(reference));
                        }
                    }
                }
            }

            IsAssigning = false;
        }

        [XmlIgnore]
        private bool IsAssigning { get; set; }

        /// <summary>
        /// Yields the full type name followed by the name in angle brackets, e.g.
        /// "...PropertyLineTypeDefinition: &lt;DASHED&gt;".
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + ": <" + Name + ">";
        }

        /// <summary>
        /// Strings use ordinal equality, and the length uses Equals so that two NaN lengths match.
        /// Both lists are compared item by item in order. A list that is null on one side and not
        /// null on the other makes the two unequal, even when that list is empty.
        /// </summary>
        public  bool Compare(PropertyLineTypeDefinition second)
        {
            if( second           == null  ) return false;

            if( Name             !=  second.Name ) return false;
            if( Description      !=  second.Description ) return false;
            if( !TotalPatternLength.Equals(second.TotalPatternLength)      ) return false;
            if( NumberOfPatternElements != second.NumberOfPatternElements  ) return false;

            if (LineTypeElements != null && second.LineTypeElements == null ||
                LineTypeElements == null && second.LineTypeElements != null)
                return false;

            if (LineTypeElements != null && second.LineTypeElements != null)
            {
                if (LineTypeElements.Count != second.LineTypeElements.Count )
                    return false;

                for (int i = 0; i < LineTypeElements.Count; i++)
                {
                    PropertyLineTypeDefinitionElement o1 = LineTypeElements[i];
                    PropertyLineTypeDefinitionElement o2 = second.LineTypeElements[i];
                    // The element type overloads != to compare by value, so two separate but
                    // identical elements count as equal.
                    if (o2 == null || o1 != o2)
                        return false;
                }
            }

            if (StyleRecords != null && second.StyleRecords == null ||
                StyleRecords == null && second.StyleRecords != null)
                return false;

            if (StyleRecords != null && second.StyleRecords != null)
            {
                if (StyleRecords.Count != second.StyleRecords.Count )
                    return false;

                for (int i = 0; i < StyleRecords.Count; i++)
                {
                    PropertyLineTypeDefinitionStyleRecord o1 = StyleRecords[i];
                    PropertyLineTypeDefinitionStyleRecord o2 = second.StyleRecords[i];
                    if (o2 == null || o1 != o2)
                        return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Hides object.Equals(object, object) inside this class, so the operators use this one.
        /// Two nulls are equal and a single null is not; arguments of another type throw
        /// InvalidCastException at the casts.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first  == null)
                return false;
            if (second == null)
                return false;

            return ((PropertyLineTypeDefinition)first).Compare((PropertyLineTypeDefinition) second);
        }

        /// <summary>
        /// Returns false for null or for any other type instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            if (!(second is PropertyLineTypeDefinition))
                return false;

            return Compare((PropertyLineTypeDefinition) second);
        }

        /// <summary>
        /// Goes through the static Equals, whose object-typed null checks do not call this operator
        /// again.
        /// </summary>
        public static bool operator ==(PropertyLineTypeDefinition first, PropertyLineTypeDefinition second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PropertyLineTypeDefinition first, PropertyLineTypeDefinition second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Each step multiplies by 3 and XORs in the next field hash, starting from 7, so the first
        /// step gives 21 ^ nameHash. A null or empty Name or Description adds 0. Each list adds its
        /// count and then each item in order.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;

             hash = hash * 3 ^ (!string.IsNullOrEmpty(Name) ? Name.GetHashCode() : 0);
             hash = hash * 3 ^ (!string.IsNullOrEmpty(Description) ? Description.GetHashCode() : 0);
             hash = hash * 3 ^ TotalPatternLength.GetHashCode();
             hash = hash * 3 ^ NumberOfPatternElements.GetHashCode();

            if (LineTypeElements != null)
            {
                hash = hash * 3 ^ LineTypeElements.Count.GetHashCode();
                foreach (PropertyLineTypeDefinitionElement o in LineTypeElements)
                {
                    hash = hash * 3 ^ o.GetHashCode();
                }
            }

            if (StyleRecords != null)
            {
                hash = hash * 3 ^ StyleRecords.Count.GetHashCode();
                foreach (PropertyLineTypeDefinitionStyleRecord o in StyleRecords)
                {
                    hash = hash * 3 ^ o.GetHashCode();
                }
            }

            return hash;
        }

        #endregion Cloning/Assign/Compare
    }
