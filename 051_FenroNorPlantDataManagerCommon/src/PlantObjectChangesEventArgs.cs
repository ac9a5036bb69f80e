/*
 * Event payload carrying a batch of object change records that all share one ChangeType, or,
 * through the third constructor, a bare refresh signal with no changes.
 */
using System;
using System.Collections.Generic;

using FenroNor.ElriTor;

namespace FenroNor.PlantDataManagerCommon
{
    public class PlantObjectChangesEventArgs : EventArgs
    {
        /// <summary>
        /// A null or empty list is rejected with ArgumentNullException, and a list mixing change
        /// types with ArgumentException. Example: Added, Added, Deleted fails at the third item.
        /// </summary>
        public PlantObjectChangesEventArgs(List<PlantObjectChangeInfo> changes)
        {
            if( changes == null || changes.Count == 0 )
            {
                throw new ArgumentNullException("changes");
            }

            /* check if all changes are of same ChangeType */
            ChangeType cType = changes[0].ChangeType;
            for( int i = 1; i < changes.Count; i++ )
            {
                var change = changes[i];
                if( cType != change.ChangeType )
                {
                    throw new ArgumentException("Only changes of same type accepted");
                }
            }

            Changes = changes;
            _changeType = cType;
        }

        /// <summary>
        /// Wraps a single change; no validation is done.
        /// </summary>
        public PlantObjectChangesEventArgs(PlantObjectChangeInfo change)
        {
            Changes = new List<PlantObjectChangeInfo> { change };
            _changeType = change.ChangeType;
        }

        /// <summary>
        /// Leaves Changes null and ChangeType at its default value, so consumers should check
        /// RefreshOnly before reading the changes.
        /// </summary>
        public PlantObjectChangesEventArgs(bool refreshOnly)
        {
            RefreshOnly = refreshOnly;
        }


        public bool RefreshOnly { get; }

        public List<PlantObjectChangeInfo> Changes { get; }

        /// <summary>
        /// Builds a new list on every call, in the order of Changes.
        /// </summary>
        public List<PlantObjectId> ObjectIds
        {
            get
            {
                var list = new List<PlantObjectId>();
                foreach (var change in Changes)
                {
                    list.Add( change.PlantObjectId );
                }
                return list;
            }
        }

        public ChangeType ChangeType => _changeType;


        public override string ToString()
        {
            // Tolerates a null Changes by reporting a count of 0.
            return $"{base.ToString()}, {ChangeType}, <{Changes?.Count ?? 0}>";
        }


        private readonly ChangeType _changeType;
    }
}
