/*
 * Groups the objects of one related class with the property descriptors shown for them. Setting
 * SelectedId points every descriptor at that one object. UpdateTagOrIdList gives a single
 * descriptor a sorted list of all objects in Ids to pick from, keyed by Tag when a Tag descriptor
 * exists and otherwise by PnPID. Property values are read through the injected accessor.
 */
using System.Collections.Generic;
using log4net;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class RelatedPropertiesGroup
    {
        private static ILog Log => LogHelper.Log();

        private readonly IObjectPropertyAccessor _objectPropertyAccessor;

        private IObjectId _selectedObjId;

        public RelatedPropertiesGroup(IObjectPropertyAccessor objectPropertyAccessor)
        {
            _objectPropertyAccessor = objectPropertyAccessor;
            Properties = new List<PropertiesPaletteObjectPropertyDescriptor>();
        }

        public string RelatedClassName { get; set; }

        public List<IObjectId> Ids { get; set; }

        /// <summary>
        /// The setter builds one single-item list and shares it across all current descriptors.
        /// Descriptors added afterwards are not updated, and a null value yields a list holding
        /// null.
        /// </summary>
        public IObjectId SelectedId
        {
            get => _selectedObjId;
            set
            {
                _selectedObjId = value;
                List<IObjectId> selList = new List<IObjectId>();
                selList.Add(_selectedObjId);
                foreach (var prop in Properties)
                {
                    prop.Ids = selList;
                }
            }
        }

        public List<PropertiesPaletteObjectPropertyDescriptor> Properties { get; private set; }

        public Dictionary<IObjectId, List<IObjectId>> RelatedIdsPerBaseId { get; set; }

        /// <summary>
        /// All lists are cleared first, so at most one descriptor ends up with a list. That is the
        /// first Tag descriptor, or, only when no Tag descriptor exists, the first PnPID
        /// descriptor. A null Ids gives that descriptor a null list.
        /// </summary>
        public void UpdateTagOrIdList()
        {
            foreach (var prop in Properties)
            {
                prop.RelatedTagOrIdSelectionList = null;
            }

            foreach (var prop in Properties)
            {
                if (prop.ClassPropertyName == "Tag")
                {
                    prop.RelatedTagOrIdSelectionList = SortByTags(Ids);
                    return;
                }
            }

            foreach (var prop in Properties)
            {
                if (prop.ClassPropertyName == "PnPID")
                {
                    prop.RelatedTagOrIdSelectionList = SortByPids(Ids);
                    return;
                }
            }
        }

        /// <summary>
        /// Each object is inserted after every entry whose tag is less than or equal to its own, so
        /// equal tags keep their input order. For example, tags B1, A, B2 become A, B1, B2. A null
        /// tag counts as empty and sorts first. string.Compare here is culture-sensitive.
        /// </summary>
        private List<ObjectIdValuePair> SortByTags(List<IObjectId> idList)
        {
            List<ObjectIdValuePair> sortedList = null;
            if (idList != null)
            {
                sortedList = new List<ObjectIdValuePair>();

                foreach (var objId in idList)
                {
                    object tagProp = _objectPropertyAccessor.GetProperty(objId, "Tag");
                    string tag = tagProp == null ? string.Empty : tagProp.ToString();

                    int ix = 0;
                    // The scan stops at the first larger tag. The whole list is rescanned for each
                    // item, so the work grows with the square of the count.
                    foreach (var pair in sortedList)
                    {
                        if (string.Compare(tag, pair.Value) < 0)
                        {
                            break;
                        }
                        ++ix;
                    }
                    sortedList.Insert(ix, new ObjectIdValuePair(objId, tag));
                }
            }

            return sortedList;
        }

        /// <summary>
        /// Objects are sorted by the numeric value of PnPID, so 9 comes before 10. Objects whose
        /// PnPID is null or does not parse as an int are left out, so the result can be shorter
        /// than Ids.
        /// </summary>
        private List<ObjectIdValuePair> SortByPids(List<IObjectId> idList)
        {
            List<ObjectIdValuePair> sortedList = null;
            if (idList != null)
            {
                List<KeyValuePair<int, IObjectId>> intWithItsObjIdPair = new List<KeyValuePair<int, IObjectId>>();

                foreach (var objId in idList)
                {
                    object pidProp = _objectPropertyAccessor.GetProperty(objId, "PnPID");
                    if (pidProp != null && int.TryParse(pidProp.ToString(), out int pid))
                    {
                        int ix = 0;
                        foreach (var pair in intWithItsObjIdPair)
                        {
                            // The strict less-than keeps equal PnPIDs in input order.
                            if (pid < pair.Key)
                            {
                                break;
                            }
                            ++ix;
                        }

                        intWithItsObjIdPair.Insert(ix, new KeyValuePair<int, IObjectId>(pid, objId));
                    }
                }

                sortedList = new List<ObjectIdValuePair>();

                foreach (var pair in intWithItsObjIdPair)
                {
                    // The shown value is the parsed number written back as text, so "007" appears
                    // as "7".
                    sortedList.Add(new ObjectIdValuePair(pair.Value, pair.Key.ToString()));
                }
            }

            return sortedList;
        }

        public override string ToString()
        {
            // Collections appear as their type names followed by their counts in parentheses.
            return string.Format("{0}, {1}, {2} ({3}), {4}, {5} ({6}), {7} ({8})",
                base.ToString(),
                RelatedClassName,
                Ids, Ids?.Count ?? 0,
                SelectedId,
                Properties, Properties?.Count ?? 0,
                RelatedIdsPerBaseId, RelatedIdsPerBaseId?.Count ?? 0);
        }
    }
}
