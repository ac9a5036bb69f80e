/*
 * Kinds of custom object; None is explicitly zero, the default.
 */
namespace FenroNor.ElriTor
{
  public enum CustomObjectType
  {
    None=0,
    Asset,
    Command,
    Folder,
    SubFolder,
    FolderItem,
    HyperLink,
    Class,
  }
}
