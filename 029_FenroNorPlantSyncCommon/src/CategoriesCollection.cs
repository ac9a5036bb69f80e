/*
 * Stores sync categories keyed by their exact runtime type, so each concrete category class can be
 * held at most once and looked up by type.
 */
using System;
using System.Collections.ObjectModel;

namespace FenroNor.PlantSyncCommon
{
    public class CategoriesCollection : KeyedCollection<Type,SyncCategoryBase>
    {
        #region -- Protected Methods --
        protected override Type GetKeyForItem(SyncCategoryBase item)
        {
            return item.GetType();
        }
        #endregion -- Protected Methods --
    }

}
