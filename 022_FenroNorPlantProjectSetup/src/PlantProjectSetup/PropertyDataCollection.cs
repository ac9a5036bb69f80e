/*
 * Holds an ordered, editable list of PropertyData items that belong to one CategoryData, and
 * reports and applies their pending edits. Add links each item back to this collection, and the
 * change, error, new, deleted, moved and removable flags are computed from the items on every
 * read. ApplyChanges pushes each changed item's edits into a Project and records what it wrote in
 * a caller-supplied dictionary keyed by column name. Equality is based on the collection GUID and
 * on matching items by their own GUIDs, and Clone keeps that GUID so a copy can be compared with
 * its source.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Linq;

using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public class PropertyDataCollection : ICollection<PropertyData>
    {
        private List<PropertyData> _collection;
        private CategoryData _parentCategoryData;

        /// <summary>
        /// Identity used by Compare; each new instance gets a fresh GUID, while Clone copies the
        /// source's GUID so the two can still be matched.
        /// </summary>
        private Guid _propertyDataCollectionGuid = Guid.NewGuid();

        public PropertyDataCollection()
        {
            _collection = new List<PropertyData>();
        }

        public virtual PropertyData this[string name]
        {
            get
            {
                // Matches on Name.ToString(), returns null when no item matches, and
                // SingleOrDefault throws InvalidOperationException when two items share the name.
                return (from o in _collection
                        where o.Name.ToString() == name
                        select o).SingleOrDefault<PropertyData>();
            }
        }

        public virtual PropertyData this[int index]
        {
            get
            {
                return _collection[index];
            }
            set
            {
                _collection[index] = value;
            }
        }

        public virtual void Add(PropertyData item)
        {
            // A null item is rejected with the same "Duplicate item" ArgumentException as an item
            // already present according to PropertyData.Equals.
            if (item != null && !Contains(item))
            {
                // The back-link is set before the item joins the list, so the item can reach its
                // owning collection from then on.
                item.ParentPropertyDataCollection = this;
                _collection.Add(item);
                return;
            }
            throw new ArgumentException("Duplicate item");
        }

        public void Insert(int index, PropertyData item)
        {
            // Unlike Add, this leaves the item's ParentPropertyDataCollection as it was.
            if (!Contains(item))
            {
                _collection.Insert(index, item);
                return;
            }
            throw new ArgumentException("Duplicate item");
        }

        public virtual void Clear()
        {
            // Replaces the list instead of emptying it; enumerators stay valid because they read
            // through this collection, not the old list.
            _collection = new List<PropertyData>();
        }

        public bool Contains(PropertyData item)
        {
            bool result = false;
            // Scans every item without stopping at the first match; the answer is only whether any
            // match exists.
            foreach (PropertyData current in _collection)
            {
                if (current.Equals(item))
                {
                    result = true;
                }
            }
            return result;
        }

        public bool Contains(PropertyData item, EqualityComparer<PropertyData> comp)
        {
            bool result = false;
            foreach (PropertyData current in _collection)
            {
                if (comp.Equals(current, item))
                {
                    result = true;
                }
            }
            return result;
        }

        public void CopyTo(PropertyData[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("The array cannot be null.");
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("The starting array index cannot be negative.");
            }
            // Example: Count 3, array length 5, arrayIndex 3 leaves room for 2, so this throws
            // before anything is copied.
            if (Count > array.Length - arrayIndex)
            {
                throw new ArgumentException("The destination array has fewer elements than the collection.");
            }
            for (int i = 0; i < _collection.Count; i++)
            {
                array[i + arrayIndex] = _collection[i];
            }
        }

        public List<PropertyData> ToList()
        {
            // Returns the live internal list rather than a copy, so changes made through it change
            // this collection and bypass Add's duplicate check and parent link.
            return _collection;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Count
        {
            get
            {
                return _collection.Count;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasData
        {
            get
            {
                return Count > 0;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid PropertyDataCollectionGuid
        {
            get
            {
                return _propertyDataCollectionGuid;
            }
            set
            {
                _propertyDataCollectionGuid = value;
            }
        }

        public bool Remove(PropertyData item)
        {
            bool result = false;
            // Only the first item equal to the argument is removed; the loop stops there.
            for (int i = 0; i < _collection.Count; i++)
            {
                if (_collection[i].Equals(item))
                {
                    _collection.RemoveAt(i);
                    result = true;
                    break;
                }
            }
            return result;
        }

        public PropertyDataCollection Clone()
        {
            PropertyDataCollection clone = new PropertyDataCollection();
            // Each item is cloned and added through Add, so every copy's parent becomes the clone;
            // ParentCategoryData is not copied.
            _collection.ForEach(delegate(PropertyData item)
            {
                clone.Add(item.Clone());
            });
            clone.Name = Name;
            // Keeping the source GUID is what lets Compare treat the clone and the original as the
            // same collection.
            clone.PropertyDataCollectionGuid = PropertyDataCollectionGuid;
            return clone;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            get
            {
                bool hasChanges = false;
                if (_collection != null)
                {
                    // Stops at the first changed item; an empty collection reports false.
                    foreach (PropertyData o in _collection)
                    {
                        if (o.HasChanges)
                        {
                            return true;
                        }
                    }
                }
                return hasChanges;
            }
        }

        public bool HasErrors
        {
            get
            {
                bool hasErrors = false;
                if (_collection != null)
                {
                    foreach (PropertyData o in _collection)
                    {
                        if (o.HasErrors)
                        {
                            return true;
                        }
                    }
                }
                return hasErrors;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasDeleted
        {
            get
            {
                bool hasDeleted = false;
                if (_collection != null)
                {
                    // True when at least one item is marked deleted; HasNew, HasMoved and
                    // IsRemovable below follow the same any-item rule for their own flags.
                    hasDeleted = (from o in _collection
                                  where o.IsDeleted
                                  select o).ToList<PropertyData>().Count > 0;
                }
                return hasDeleted;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasNew
        {
            get
            {
                if (_collection != null)
                {
                    return (from o in _collection
                            where o.IsNew
                            select o).ToList<PropertyData>().Count > 0;
                }
                return false;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasMoved
        {
            get
            {
                if (_collection != null)
                {
                    return (from o in _collection
                            where o.IsMoved
                            select o).ToList<PropertyData>().Count > 0;
                }
                return false;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsRemovable
        {
            get
            {
                if (_collection != null)
                {
                    return (from o in _collection
                            where o.IsRemovable
                            select o).ToList<PropertyData>().Count > 0;
                }
                return false;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Name
        {
            get;
            set;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CategoryData ParentCategoryData
        {
            get
            {
                return _parentCategoryData;
            }
            set
            {
                _parentCategoryData = value;
            }
        }
        /// <summary>
        /// Returns true when any changed item's own ApplyChanges returned true; prjDbChanges is
        /// threaded by reference through every item so each can set it.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges
            ,Dictionary<string,object> valueSave)
        {
            bool hasErrors = false;
            // When nothing changed, no item is touched and the settings are not saved.
            if (HasChanges)
            {
                foreach (PropertyData propData in _collection)
                {
                    if (propData.HasChanges)
                    {
                        // A fresh dictionary per item is stored under its ColumnName before the
                        // item fills it, so two items with the same column name leave only the
                        // later one's entry.
                        Dictionary<string,object> propertyDictionary = new Dictionary<string,object>();
                        valueSave[propData.ColumnName] = propertyDictionary;
                        bool appChanges = propData.ApplyChanges(prj, isLastPrj, ref prjDbChanges,propertyDictionary);
                        hasErrors |= appChanges;
                    }
                }
                // Settings are saved once, after all changed items have been applied.
                SettingsManager.Instance.SLSettings.Save();
            }
            return hasErrors;
        }

        public void ResetChanges()
        {
            // Each item undoes its own pending edits; the collection keeps no change state of its
            // own.
            foreach (PropertyData item in _collection)
            {
                item.ResetChanges();
            }
        }

        public override string ToString()
        {
            return "PropertyDataCollection <'" + PropertyDataCollectionGuid.ToString() + "' '" + Name + "'>";
        }

        #region IEnumerable Members

        public IEnumerator<PropertyData> GetEnumerator()
        {
            return new PropertyDataEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new PropertyDataEnumerator(this);
        }

        #endregion

        /// <summary>
        /// Walks the collection by index through its int indexer, so items added or removed during
        /// iteration affect what is visited.
        /// </summary>
        public class PropertyDataEnumerator : IEnumerator<PropertyData>
        {
            PropertyDataCollection _collection;
            int _currrentIndex;
            PropertyData _currentPropertyData;

            public PropertyDataEnumerator(PropertyDataCollection collection)
            {
                _collection = collection;
                // Starts before the first item; the first MoveNext moves to index 0.
                _currrentIndex = -1;
                _currentPropertyData = null;
            }

            public bool MoveNext()
            {
                // With 2 items, the third call raises the index to 2, which is not below Count, so
                // iteration ends.
                if (++_currrentIndex >= _collection.Count)
                {
                    return false;
                }
                _currentPropertyData = _collection[_currrentIndex];
                return true;
            }

            public void Reset()
            {
                // Only the index is rewound; Current keeps the last item until the next MoveNext.
                _currrentIndex = -1;
            }

            void IDisposable.Dispose()
            {
            }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public PropertyData Current
            {
                get
                {
                    // Still returns the last item visited after MoveNext has returned false, and
                    // null before the first call.
                    return _currentPropertyData;
                }
            }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

        }

        public override int GetHashCode()
        {
            // Folds items in list order, so the same items in a different order usually hash
            // differently. Example: empty gives 7; one item with hash h gives 21 ^ h.
            int hashValue = 7;
            foreach (PropertyData pd in _collection)
            {
                hashValue = (hashValue * 3) ^ pd.GetHashCode();
            }
            return hashValue;

        }

        

        /// <summary>
        /// Equality is one-directional: only this collection's items are looked up in the second
        /// one, and Name is ignored.
        /// </summary>
        public bool Compare(PropertyDataCollection second)
        {
            if ((object)second == null)//null object has no property
            {
                return false;
            }
            if (PropertyDataCollectionGuid != second.PropertyDataCollectionGuid)
            {
                return false;
            }
            foreach (PropertyData cpf in _collection)
            {
                // Items are paired by PropertyDataGuid; SingleOrDefault throws if the second
                // collection holds two items with the same GUID.
                PropertyData opf = (from o in second
                                    where o.PropertyDataGuid == cpf.PropertyDataGuid
                                    select o).SingleOrDefault<PropertyData>();
                if (cpf != opf)
                {
                    // A paired item that differs fails the comparison; an unpaired item is
                    // tolerated only when IsNew and IsDeleted have the same value. Example: an
                    // item that is new but not deleted and missing from the second collection
                    // makes this return false.
                    if (opf != null || cpf.IsNew != cpf.IsDeleted)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Compare two PropertyDataCollection 
        /// </summary>
        /// <param name="first">object with type PropertyDataCollection</param>
        /// <param name="second">object with type PropertyDataCollection</param>
        /// <returns>true if both are null or their contents compare equal, otherwise false</returns>
        public static bool Equals(System.Object first, System.Object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null)
            {
                return false;//every object is different from null
            }
            if (second == null)
            {
                return false;//every object is different from null
            }
            // The casts assume both arguments are PropertyDataCollection instances; any other type
            // throws InvalidCastException.
            return ((PropertyDataCollection)first).Compare((PropertyDataCollection)second);
        }

        public bool Equals(PropertyDataCollection second)
        {
            // The cast to object keeps this null check from calling the overloaded == operator and
            // recursing.
            if ((object)second == null)
            {
                return false;
            }

            return Compare(second);
        }
        /// <summary>
        /// Compare two PropertyDataCollection
        /// </summary>
        /// <param name="second">object with type PropertyDataCollection</param>
        /// <returns>true for equal PropertyDataCollection otherwise false</returns>
        public override bool Equals(System.Object second)
        {
            if (second == null)
            {
                return false;
            }

            // A non-null object of any other type is simply unequal, unlike the static overload,
            // which casts.
            return (second is PropertyDataCollection && Compare((PropertyDataCollection)second));
        }


        public static bool operator ==(PropertyDataCollection first, PropertyDataCollection second)
        {
            // With two PropertyDataCollection arguments this binds to the static Equals above,
            // which handles null on either side before calling Compare.
            return Equals(first, second);
        }

        public static bool operator !=(PropertyDataCollection first, PropertyDataCollection second)
        {
            return !Equals(first, second);
        }

    }
}
