/*
 * Holds the serializable definition of a saved project query. It records the classes the query
 * reads, with a filter and link for each, and which object kinds it includes. It also holds a
 * column model that maps class properties onto result-grid columns. ProjectQuery owns
 * ProjectQueryClass entries and a ViewColumnModel, which owns ViewColumn entries, each owning
 * ClassPropertyMap entries. Class and field names are matched ordinally, so case-sensitively, and
 * most lookups tolerate null lists and null entries. Each Clone copies deeply, skips null entries
 * and keeps identifiers such as Id and FieldName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenroNor.ElriTor.Enums;

namespace FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig
{
    /// <summary>
    /// Queried class name + property name mapping, e.g. "ValveTypes" + "Description".
    /// </summary>
    [Serializable]
    public sealed class ClassPropertyMap
    {
        [System.Xml.Serialization.XmlAttribute]
        public string ClassName { get; set; } = string.Empty;
        [System.Xml.Serialization.XmlAttribute]
        public string PropertyName { get; set; } = string.Empty;

        /// <summary>
        /// Parameterless constructor used by XmlSerializer, which creates the object first and then
        /// sets ClassName and PropertyName from the attributes.
        /// </summary>
        public ClassPropertyMap() { }

        public ClassPropertyMap(string className, string propertyName)
        {
            ClassName = className;
            PropertyName = propertyName;
        }

        public ClassPropertyMap Clone()
        {
            return new ClassPropertyMap(ClassName, PropertyName);
        }

        /// <summary>
        /// Gives ClassName.PropertyName, for example ValveTypes.Description; DescribeMaps joins
        /// these strings.
        /// </summary>
        public override string ToString() => ClassName + "." + PropertyName;
    }
    /// <summary>
    /// One column of a view, mapping class properties onto a single column.
    /// The <see cref="FieldName"/> is generated per column.
    /// </summary>
    [Serializable]
    public sealed class ViewColumn
    {
        [System.Xml.Serialization.XmlAttribute]
        public string FieldName { get; set; } = string.Empty;
        [System.Xml.Serialization.XmlAttribute]
        public string Header { get; set; } = string.Empty;

        /// <summary>Zero-based position in the result grid.</summary>
        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(-1)]
        public int SortIndex { get; set; } = -1;

        /// <summary>Class/property mappings onto this column.</summary>
        public List<ClassPropertyMap> Maps { get; set; } = new List<ClassPropertyMap>();

        /// <summary>Per-column sort order of the query result.</summary>
        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(ViewColumnSortOrder.None)]
        public ViewColumnSortOrder SortOrder { get; set; }

        /// <summary>Column width.</summary>
        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(0)]
        public int Width { get; set; }

        public ViewColumn() { }

        /// <summary>
        /// Each created column gets a FieldName of col_ followed by the 32 hex digits of a new
        /// Guid, so two columns with the same header still differ; a null header becomes empty.
        /// </summary>
        public static ViewColumn Create(string header) => new ViewColumn { FieldName = NewFieldName(), Header = header ?? string.Empty };

        private static string NewFieldName() => "col_" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// True when any non-null map names the class; false when Maps is null or empty.
        /// </summary>
        public bool Covers(string className)
        {
            return Maps != null && Maps.Any(m => m != null && ClassEquals(m.ClassName, className));
        }

        /// <summary>
        /// Uses only the first map for the class; on no match it returns false with propertyName
        /// null, while a match whose PropertyName is null still returns true.
        /// </summary>
        public bool TryResolveProperty(string className, out string propertyName)
        {
            var hit = Maps == null ? null : Maps.FirstOrDefault(m => m != null && ClassEquals(m.ClassName, className));
            propertyName = hit?.PropertyName;
            return hit != null;
        }

        /// <summary>
        /// Updates the first map for the class in place, or appends one when none exists, so
        /// repeated calls for one class add no second entry; a null or empty class name is ignored.
        /// </summary>
        public void SetMap(string className, string propertyName)
        {
            if (string.IsNullOrEmpty(className))
            {
                return;
            }
            if (Maps == null) Maps = new List<ClassPropertyMap>();

            var hit = Maps.FirstOrDefault(m => m != null && ClassEquals(m.ClassName, className));
            if (hit != null) hit.PropertyName = propertyName; else Maps.Add(new ClassPropertyMap(className, propertyName));
        }

        public void RemoveMap(string className)
        {
            if (string.IsNullOrEmpty(className) || Maps == null) return;
            // Removes every map for the class, not only the first one that SetMap and
            // TryResolveProperty work on.
            Maps.RemoveAll(m => m != null && ClassEquals(m.ClassName, className));
        }

        public string DescribeMaps()
        {
            // Two maps give for example ValveTypes.Description + PipeTypes.Tag; null maps are
            // skipped and a null list gives an empty string.
            return Maps == null ? string.Empty : string.Join(" + ", Maps.Where(m => m != null).Select(m => m.ToString()));
        }

        public ViewColumn Clone()
        {
            // FieldName is copied rather than regenerated, so FindByFieldName still finds the
            // clone under the same field name.
            var clone = new ViewColumn { FieldName = FieldName, Header = Header, SortOrder = SortOrder, SortIndex = SortIndex, Width = Width };
            if (Maps != null)
            {
                foreach (var map in Maps)
                {
                    // Maps are cloned one by one, so editing the clone's mappings leaves this
                    // column unchanged.
                    if (map != null) clone.Maps.Add(map.Clone());
                }
            }
            return clone;
        }

        private static bool ClassEquals(string a, string b) => string.Equals(a, b, StringComparison.Ordinal);

        public override string ToString() => $"{Header} [{FieldName}] = {DescribeMaps()}";
    }
    [Serializable]
    public sealed class ViewColumnModel
    {
        public List<ViewColumn> Columns { get; set; } = new List<ViewColumn>();

        public ViewColumnModel() { }

        [System.Xml.Serialization.XmlIgnore]
        public bool HasColumns => Columns != null && Columns.Count > 0;

        /// <summary>
        /// Returns the first column whose FieldName matches, or null for a null or empty name or a
        /// null list.
        /// </summary>
        public ViewColumn FindByFieldName(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName) || Columns == null) return null;
            return Columns.FirstOrDefault(c => c != null && string.Equals(c.FieldName, fieldName, StringComparison.Ordinal));
        }

        /// <summary>
        /// Creates a column with a new FieldName and maps one class property onto it; with a null
        /// or empty className the column is still added, without a map.
        /// </summary>
        public ViewColumn AddColumn(string header, string className, string propertyName)
        {
            var column = ViewColumn.Create(header);
            column.SetMap(className, propertyName);
            Columns.Add(column);
            return column;
        }

        public void Add(ViewColumn column)
        {
            if (column == null) return;
            if (Columns == null) Columns = new List<ViewColumn>();
            Columns.Add(column);
        }

        public void Remove(ViewColumn column)
        {
            // ViewColumn does not override Equals, so this removes that exact instance, not
            // another column with the same FieldName.
            Columns?.Remove(column);
        }

        public void Clear()
        {
            Columns?.Clear();
        }

        /// <summary>
        /// Each non-null column is cloned with its field name kept; null entries are dropped.
        /// </summary>
        public ViewColumnModel Clone()
        {
            var clone = new ViewColumnModel();
            if (Columns != null)
            {
                foreach (var column in Columns)
                {
                    if (column != null) clone.Columns.Add(column.Clone());
                }
            }
            return clone;
        }

        public override string ToString() => $"ViewColumnModel <{Columns?.Count ?? 0}>";
    }
    [Serializable]
    public sealed class ProjectQueryClass
    {
        [System.Xml.Serialization.XmlAttribute]
        public string ClassName { get; set; } = string.Empty;
        /// <summary>
        /// XmlSerializer writes Filter only when ShouldSerializeFilter finds it non-empty.
        /// </summary>
        public string Filter { get; set; } = string.Empty;
        public ProjectQueryClass() { }

        public ProjectQueryClass(string className) { ClassName = className; }

        public ProjectQueryLink Link { get; set; }
        public bool ShouldSerializeFilter() => !string.IsNullOrEmpty(Filter);
        /// <summary>
        /// Link is written only when it exists and its IsEmpty is false.
        /// </summary>
        public bool ShouldSerializeLink() => Link != null && !Link.IsEmpty;
        public ProjectQueryClass Clone()
        {
            // Clones any link, so the copy's link can be changed without touching this one.
            return new ProjectQueryClass(ClassName) { Filter = Filter, Link = Link?.Clone() };
        }

        /// <summary>
        /// A class with a filter shows a suffix, for example ValveTypes [filtered].
        /// </summary>
        public override string ToString() => ClassName + (string.IsNullOrEmpty(Filter) ? string.Empty : " [filtered]");
    }
    [Serializable]
    public sealed class ProjectQuery
    {
        /// <summary>
        /// Every instance starts with a new Guid; deserialization replaces it with the stored
        /// attribute value.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public Guid Id { get; set; } = Guid.NewGuid();
        [System.Xml.Serialization.XmlAttribute]
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to true, so placed objects stay included unless the XML stores false.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool IncludePlacedObjects { get; set; } = true;

        public List<ProjectQueryClass> Classes { get; set; } = new List<ProjectQueryClass>();

        /// <summary>Column/mapping model. Empty by default.</summary>
        public ViewColumnModel Columns { get; set; } = new ViewColumnModel();

        public ProjectQuery() { }
        public ProjectQuery(string name) { Name = name; }

        [System.Xml.Serialization.XmlAttribute]
        public ProjectQueryClassMode Mode { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool IncludeRelated { get; set; } = false;
        [System.Xml.Serialization.XmlAttribute]
        public bool IncludeNGNPOs { get; set; } = false;
        [System.Xml.Serialization.XmlAttribute]
        public bool IncludeGNPOs { get; set; } = false;

        /// <summary>Combined placed/non-graphic object types.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public DataViewObjectType ObjectTypes
        {
            get
            {
                // Starts empty and ORs in one flag per switch; with placed objects off and NGNPOs
                // on the result is NonGraphicalNotPlaced alone, and with all three off it falls
                // back to Placed.
                var types = DataViewObjectType.None;
                if (IncludePlacedObjects) types |= DataViewObjectType.Placed;
                if (IncludeNGNPOs) types |= DataViewObjectType.NonGraphicalNotPlaced;
                if (IncludeGNPOs) types |= DataViewObjectType.GraphicalNotPlaced;

                // Always at least placed objects.
                return types == DataViewObjectType.None ? DataViewObjectType.Placed : types;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool HasClasses => Classes != null && Classes.Count > 0;

        /// <summary>
        /// The Classes element is omitted when the list is null or empty.
        /// </summary>
        public bool ShouldSerializeClasses() => HasClasses;

        public bool ShouldSerializeIncludePlacedObjects() => !IncludePlacedObjects;   // only override the default (true)

        /// <summary>
        /// The two not-placed switches default to false and are written only when true.
        /// </summary>
        public bool ShouldSerializeIncludeNGNPOs() => IncludeNGNPOs;

        public bool ShouldSerializeIncludeGNPOs() => IncludeGNPOs;

        /// <summary>
        /// Returns the first class entry with that name, or null for a null or empty name or a null
        /// list.
        /// </summary>
        public ProjectQueryClass GetClass(string className)
        {
            if (string.IsNullOrEmpty(className) || Classes == null) return null;
            return Classes.FirstOrDefault(o => o != null && string.Equals(o.ClassName, className, StringComparison.Ordinal));
        }

        public bool ContainsClass(string className) => GetClass(className) != null;

        /// <summary>
        /// Returns the existing entry, or appends a new one with no filter or link, so callers can
        /// set Filter or Link on the result at once.
        /// </summary>
        public ProjectQueryClass GetOrCreateClass(string className)
        {
            if (Classes == null) Classes = new List<ProjectQueryClass>();

            var existing = GetClass(className);
            if (existing == null)
            {
                existing = new ProjectQueryClass(className);
                Classes.Add(existing);
            }
            return existing;
        }

        public ProjectQuery Clone()
        {
            // Id is copied, so the clone carries the same identity; Classes starts empty and is
            // filled below.
            var clone = new ProjectQuery
            {
                Id = Id,
                Name = Name,
                Mode = Mode,
                IncludeRelated = IncludeRelated,
                IncludePlacedObjects = IncludePlacedObjects,
                IncludeNGNPOs = IncludeNGNPOs,
                IncludeGNPOs = IncludeGNPOs,
                Classes = new List<ProjectQueryClass>(),
                Columns = Columns?.Clone() ?? new ViewColumnModel()
            };
            // Each non-null class is cloned, so the clone's filters and links can be edited
            // without touching this query.
            if (Classes != null)
            {
                foreach (var c in Classes)
                {
                    if (c != null) clone.Classes.Add(c.Clone());
                }
            }
            return clone;
        }

        /// <summary>
        /// Counts show 0 when a list is null, for example Pumps [Id] &lt;Mode&gt; classes:&lt;2&gt;
        /// cols:&lt;0&gt;.
        /// </summary>
        public override string ToString() => $"{Name} [{Id}] <{Mode}> classes:<{Classes?.Count ?? 0}> cols:<{Columns?.Columns?.Count ?? 0}>";
    }
}
