/*
 * Records deleted drawings in two parallel lists, with each guid at the same index as its name,
 * and exposes both read-only. The item reports issues once any guid has been recorded.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenroNor.ElriTor.ACP.Synchronization
{
  public class DrawingsSyncItem
    : SyncItem
  {
    private readonly List<string> m_deletedDrawingGuids = new List<string>();
    private readonly List<string> m_deletedDrawingNames = new List<string>();

    public DrawingsSyncItem()
    {
    }

    public ReadOnlyCollection<string> DeletedDrawingGuids
    {
      get { return m_deletedDrawingGuids.AsReadOnly(); }
    }

    public ReadOnlyCollection<string> DeletedDrawingNames
    {
      get { return m_deletedDrawingNames.AsReadOnly(); }
    }

    public override bool HasIssues
    {
      get
      {
        return DeletedDrawingGuids != null && DeletedDrawingGuids.Count > 0;
      }
    }

    /// <summary>
    /// A guid already present is ignored and its name is not added either, which keeps the two
    /// lists aligned. Adding ("g1","A") and then ("g1","B") leaves one entry, named "A".
    /// </summary>
    public void AddDeletedDrawing(string dwgGuid, string dwgName)
    {
      if (!m_deletedDrawingGuids.Contains(dwgGuid))
      {
        m_deletedDrawingGuids.Add(dwgGuid);
        m_deletedDrawingNames.Add(dwgName);
      }
    }
  }
}
