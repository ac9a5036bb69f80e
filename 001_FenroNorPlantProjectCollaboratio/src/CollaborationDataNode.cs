/*
 * A collaboration-tree node that keeps its own file path and, when built, marks itself broken if
 * the files behind that path are missing. The path is read and replaced through the overridden
 * accessors.
 */
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantProjectConfig.Configs;
using CategoryConfig = FenroNor.PlantProjectConfig.Configs.CategoryConfig;

namespace FenroNor.PlantProjectCollaboration
{
  public class CollaborationDataNode : CollaborationDataNodeBase
  {
    #region Members

    private string _filePath;

    #endregion

    #region Constructors

    public CollaborationDataNode(CategoryConfig.Category category, Project project, PnPProjectItem projectItem, string name,
                                 string displayName, DataNodeType nodeType, string identifier, string filePath,
                                 bool isXRef = false)
      : base(category, project,  projectItem,name, displayName, nodeType, identifier, isXRef, false)
    {
      _filePath = filePath;
      // Only these node types check the disk. Every other type leaves IsBroken as the base
      // constructor set it. The check runs once here, not again when SetFilePath changes the path.
      switch (nodeType)
      {
        case DataNodeType.StructuralDB:
        case DataNodeType.WCSDoc:
          IsBroken = !File.Exists(filePath);
          break;
        case DataNodeType.PCFSpl:
          // The given path's extension is swapped, so "x.abc" needs both "x.pspx" and "x.pspc";
          // either one missing marks the node broken.
          IsBroken = !File.Exists(Path.ChangeExtension(filePath, ".pspx")) ||
                     !File.Exists(Path.ChangeExtension(filePath, ".pspc"));
          break;
      }
    }

    #endregion

    #region CategoryNodeBase

    public override string GetFilePath()
    {
      return _filePath;
    }
    
    public override void SetFilePath(string path)
    {
      _filePath = path;
    }

    // The collaboration tree's nodes start no edit of their own and watch no document file.
    public override void EditHasStarted()
    {
    }

    public override bool HasDocumentFileWatcher() => false;

    #endregion CategoryNodeBase
  }
}
