/*
 * Sync item for the class hierarchy. It reports issues exactly when DeletedClassesWithNPOs holds
 * at least one name, and it carries a DeleteOwnedObjectsTree flag that starts false.
 */
using System.Collections.Specialized;

namespace FenroNor.ElriTor.ACP.Synchronization
{
  public class ClassesHierarchySyncItem
    : SyncItem
  {
    private StringCollection m_deletedClassesWithNPOs;

    public ClassesHierarchySyncItem()
    {
      this.DeletedClassesWithNPOs = new StringCollection();
      this.DeleteOwnedObjectsTree = false;
    }

    public StringCollection DeletedClassesWithNPOs
    {
      get
      {
        if (m_deletedClassesWithNPOs == null)
          m_deletedClassesWithNPOs = new StringCollection();
        return m_deletedClassesWithNPOs;
      }
      set
      {
        // Assigning null stores an empty collection instead, so the getter never returns null.
        m_deletedClassesWithNPOs = value ?? new StringCollection();
      }
    }

    public bool DeleteOwnedObjectsTree { get; set; }

    public override bool HasIssues
    {
      get { return this.DeletedClassesWithNPOs.Count > 0; }
    }
  }
}
