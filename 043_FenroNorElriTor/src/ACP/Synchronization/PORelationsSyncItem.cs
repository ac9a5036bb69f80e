/*
 * Holds two lists of object ids, orphans and deleted placed objects, each created on first access
 * or when null is assigned. It also carries a DeleteOwnedObjectsTree flag that starts false.
 */
using System.Collections.Generic;

namespace FenroNor.ElriTor.ACP.Synchronization
{
  public class PORelationsSyncItem
    : SyncItem
  {
    private List<PlantObjectId> m_orphans;
    /// <summary>
    /// Backs DeletedPlacedObjects.
    /// </summary>
    private List<PlantObjectId> m_deletedOwners;

    public PORelationsSyncItem()
    {
      this.DeleteOwnedObjectsTree = false;
    }

    public List<PlantObjectId> OrphanObjects
    {
      get
      {
        if (m_orphans == null)
          m_orphans = new List<PlantObjectId>();
        return m_orphans;
      }
      set
      {
        m_orphans = value ?? new List<PlantObjectId>();
      }
    }

    public List<PlantObjectId> DeletedPlacedObjects
    {
      get
      {
        if (m_deletedOwners == null)
          m_deletedOwners = new List<PlantObjectId>();
        return m_deletedOwners;
      }
      set
      {
        m_deletedOwners = value ?? new List<PlantObjectId>();
      }
    }

    public bool DeleteOwnedObjectsTree { get; set; }

    public override bool HasIssues
    {
      get
      {
        // Reads the field directly, so checking for issues never creates the list. Only orphans
        // count as issues; deleted placed objects alone leave this false.
        return m_orphans != null && m_orphans.Count > 0;
      }
    }
  }
}
