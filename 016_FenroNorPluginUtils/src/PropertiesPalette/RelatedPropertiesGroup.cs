/*
 * Keeps property descriptors that show values for one chosen object among several related objects.
 * Setting SelectedId points every descriptor at that object. UpdateTagOrIdList fills one
 * descriptor's selection list with the related Ids, read through the injected accessor and sorted
 * by Tag text, or, when no Tag descriptor exists, by numeric PnPID. A null Ids list leaves that
 * selection list null.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

namespace FenroNor.PluginUtils.PropertiesPalette;

/// <summary>
/// A group of related properties which computes a key value pairs for object ids based on the property key and the id.
/// </summary>
public class RelatedPropertiesGroup
{
    #region Fields
    /// <summary>
    /// Source of the Tag and PnPID values read while sorting, supplied by the caller.
    /// </summary>
    private readonly IObjectPropertyAccessor _objectPropertyAccessor;
    private IObjectId? _selectedObjId;
    #endregion // Fields

    #region Constructors and destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RelatedPropertiesGroup"/> class.
    /// </summary>
    public RelatedPropertiesGroup(IObjectPropertyAccessor objectPropertyAccessor)
    {
        _objectPropertyAccessor = objectPropertyAccessor;
        this.Properties = new List<PropertiesPaletteObjectPropertyDescriptor>();
    }
    #endregion // Constructors and destructors

    #region Properties / Indexers

    private static log4net.ILog? Log => LogHelper.Log();

    /// <summary>
    /// Gets or sets the class name of the related objects.
    /// </summary>
    public string? RelatedClassName { get; set; }

    /// <summary>
    /// Gets or sets the ids of the selected object.
    /// </summary>
    public List<IObjectId>? Ids { get; set; }

    /// <summary>
    /// Gets or sets the selected id of the selected object.
    /// </summary>
    public IObjectId? SelectedId
    {
        get
        {
            return _selectedObjId;
        }
        set
        {
            _selectedObjId = value;
            // Every descriptor receives the same one-element list instance; descriptors added
            // later are not updated until SelectedId is set again.
            List<IObjectId> ids = [];
            ids.Add(_selectedObjId!);
            foreach (var prop in this.Properties)
            {
                    prop.Ids = ids;
            }
        }
    }
    /// <summary>
    /// Gets the list of properties.
    /// </summary>
    public List<PropertiesPaletteObjectPropertyDescriptor> Properties { get; private set; }

    /// <summary>
    /// Gets or sets the dictionary with related Ids per base id.
    /// </summary>
    public Dictionary<IObjectId, List<IObjectId>> RelatedIdsPerBaseId { get; set; }
    #endregion Properties

    #region Methods
    /// <summary>
    /// Update the <see cref="PropertiesPaletteObjectPropertyDescriptor.RelatedTagOrIdSelectionList"/> for
    /// all items in this <see cref="RelatedPropertiesGroup"/>.
    /// </summary>
    public void UpdateTagOrIdList()
    {
        // Clearing every list first means only the one descriptor chosen below ends up with a
        // list.
        foreach (var prop in this.Properties)
        {
            prop.RelatedTagOrIdSelectionList = null;
        }

        foreach (var prop in this.Properties)
        {
            // Only the first Tag descriptor gets the list and the method returns, so a PnPID
            // descriptor is filled only when no Tag descriptor exists.
            if (prop.ClassPropertyName == "Tag")
            {
                prop.RelatedTagOrIdSelectionList = SortByTags(this.Ids);
                return;
            }
        }

        foreach (var prop in this.Properties)
        {
            if (prop.ClassPropertyName == "PnPID")
            {
                prop.RelatedTagOrIdSelectionList = SortByPids(this.Ids);
                return;
            }
        }
    }

    private List<ObjectIdValuePair>? SortByTags(List<IObjectId>? idList)
    {
        List<ObjectIdValuePair>? tagIdPairs = null;
        if (idList != null)
        {
            tagIdPairs = new List<ObjectIdValuePair>();
            foreach (IObjectId id in idList)
            {
                var tagProperty = this._objectPropertyAccessor.GetProperty(id, "Tag");
                string sTag = tagProperty != null ? tagProperty.ToString()! : string.Empty;

                // Insertion sort: each pair goes before the first entry that compares strictly
                // greater, so equal tags keep input order. Tags B, A, B give [B], then [A, B],
                // then [A, B, B] with the second B last. string.Compare uses the current culture,
                // and a missing Tag becomes the empty string and sorts first.
                int insertionIndex = 0;
                foreach (ObjectIdValuePair pair in tagIdPairs)
                {
                    if (string.Compare(sTag, pair.Value) < 0)
                    {
                        break;
                    }
                    insertionIndex++;
                }

                tagIdPairs.Insert(insertionIndex, new ObjectIdValuePair(id, sTag));
            }
        }

        return tagIdPairs;
    }

    private List<ObjectIdValuePair>? SortByPids(List<IObjectId>? idList)
    {
        List<ObjectIdValuePair>? pidIdPairs = null;
        if (idList != null)
        {
            // Sorted on parsed integers so PnPID 9 comes before 10, which text order would
            // reverse; ids with no PnPID or a non-integer one are left out.
            List<KeyValuePair<int, IObjectId>> intIdPairs = new List<KeyValuePair<int, IObjectId>>();
            foreach (IObjectId id in idList)
            {
                var pidProperty = this._objectPropertyAccessor.GetProperty(id, "PnPID");

                if (pidProperty != null)
                {
                    int pID = 0;
                    if (int.TryParse(pidProperty.ToString(), out pID))
                    {
                        int insertionIndex = 0;
                        foreach (KeyValuePair<int, IObjectId> pair in intIdPairs)
                        {
                            if (pID < pair.Key)
                            {
                                break;
                            }
                            insertionIndex++;
                        }

                        intIdPairs.Insert(insertionIndex, new KeyValuePair<int, IObjectId>(pID, id));
                    }
                }
            }

            pidIdPairs = new List<ObjectIdValuePair>();
            foreach (KeyValuePair<int, IObjectId> pair in intIdPairs)
            {
                // The value is the integer printed back, so text such as 007 appears as 7.
                pidIdPairs.Add(new ObjectIdValuePair(pair.Value, pair.Key.ToString()));
            }
        }

        return pidIdPairs;
    }
    #endregion Methods

    #region Object overrides

    /// <inheritdoc/>
    public override string ToString()
    {
        // The lists and the dictionary print as their type names, so the counts after them carry
        // the useful detail.
        return $"{base.ToString()}, {this.RelatedClassName}, {this.Ids} ({this.Ids?.Count ?? 0}), {this.SelectedId}, {this.Properties} ({this.Properties?.Count ?? 0}), {this.RelatedIdsPerBaseId} ({this.RelatedIdsPerBaseId?.Count ?? 0})";
    }

    #endregion // Object overrides
}
