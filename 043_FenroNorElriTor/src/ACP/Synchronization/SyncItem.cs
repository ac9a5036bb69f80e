/*
 * Base for sync items: a MustBeSynched flag plus an issues check that each subclass defines.
 */
namespace FenroNor.ElriTor.ACP.Synchronization
{
  public abstract class SyncItem
  {
    protected SyncItem()
    {
    }

    public bool MustBeSynched { get; set; }

    public abstract bool HasIssues { get; }
  }
}
