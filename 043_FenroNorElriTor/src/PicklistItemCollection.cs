/*
 * Pick-list items with a sorted view of their values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenroNor.ElriTor
{
    public class PicklistItemCollection : Collection<PicklistItem>
    {
        public bool AcceptNewValues { get; set; }

        public List<string> GetSortedValues()
        {
            // Copies the values, turning null into empty, and sorts the copy with
            // PicklistValueComparer, leaving the items' own order unchanged.
            var values = new List<string>();

            foreach (var item in this)
            {
                values.Add(item.Value ?? string.Empty);
            }

            values.Sort(new PicklistValueComparer());
            return values;
        }
    }
}
