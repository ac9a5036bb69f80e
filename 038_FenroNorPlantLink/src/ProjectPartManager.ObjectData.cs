/*
 * Builds a tree of the part's drawings and folders and serves the object-data members.
 * GetDrawingsAndFolders walks the items of _project, and CollectDrawingsAndFolders recurses into
 * folders, adding drawings as leaves and folders as nodes that hold their own children. Every node
 * receives this manager. GetObjectProperties answers through the single-property read. Both the
 * _Xml acquisition-mode getter and the setters throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantLink
{
    /// <summary>
    /// The members of <see cref="IProjectPart_"/> and <see cref="IObjectDataAccessor"/> that the
    /// rest of the class lacks. The plug-in reads through this class and writes through its links,
    /// so, as in <see cref="ObjectPropertyValueProvider"/>, the write members throw.
    /// </summary>
    internal partial class ProjectPartManager
    {
        /// <summary>The drawings of the part in their project folders, as a tree.</summary>
        public DrawingsAndFoldersProjectItem GetDrawingsAndFolders()
        {
            // Collects the top-level nodes, one for each drawing or folder at the project's root.
            var childItems = new Collection<ProjectItem>();
            foreach (PnPProjectItem item in _project.ProjectItems)
            {
                // Root items that are neither drawings nor folders add nothing.
                CollectDrawingsAndFolders(item, childItems);
            }

            return new DrawingsAndFoldersProjectItem(this, childItems);
        }

        private void CollectDrawingsAndFolders(PnPProjectItem prjItem, Collection<ProjectItem> childItems)
        {
            // Both the ItemType and the runtime type must match. An item marked as a Drawing that
            // is not a PnPProjectDrawing is skipped.
            if (prjItem.ItemType == PnPProjectItemType.Drawing && prjItem is PnPProjectDrawing dwg)
            {
                childItems.Add(new DrawingFileProjectItem(this, dwg.ResolvedFilePath, dwg.RelativeFileName, dwg.UniversalFileName, dwg.ResolvedFilePath, dwg.Guid, dwg.Title, dwg.Name));
            }
            else if (prjItem.ItemType == PnPProjectItemType.Folder && prjItem is PnPProjectFolder folder)
            {
                var folderItem = new FolderProjectItem(this, folder.Name, folder.ResolvedFolderPath, folder.RelativeFolderPath, folder.UniversalFileName);
                // A null Children list is treated as empty, so a folder without children still
                // becomes an empty node.
                foreach (PnPProjectItem child in folder.Children ?? new List<PnPProjectItem>())
                {
                    // Children are added to the folder's own ChildItems, so the nesting follows
                    // the project's folders.
                    CollectDrawingsAndFolders(child, folderItem.ChildItems);
                }

                // The folder is added after its subtree is complete, and it is added even when
                // empty.
                childItems.Add(folderItem);
            }
        }

        /// <summary>
        /// Makes one GetObjectProperty call per name, keeping their order. For example,
        /// {"Tag","Size"} gives [Tag value, Size value]. A duplicate name gives a duplicate entry,
        /// and an empty collection gives an empty array.
        /// </summary>
        public object[] GetObjectProperties(PlantObjectId objId, StringCollection propertyNames) =>
            propertyNames.Cast<string>().Select(name => GetObjectProperty(objId, name)).ToArray();

        /// <summary>
        /// Reading the acquisition mode throws as well, not only the setters.
        /// </summary>
        public AcquisitionMode GetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName) => throw new NotImplementedException();

        public void SetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName, AcquisitionMode newAcquisitionMode) => throw new NotImplementedException();

        public void SetObjectProperty(PlantObjectId plantObjectId, string propertyName, object value) => throw new NotImplementedException();

        public void SetObjectProperties(PlantObjectId plantObjectId, List<string> propNames, List<object> values) => throw new NotImplementedException();

        public void SetObjectProperties(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange) => throw new NotImplementedException();

        public void SetObjectProperty_Xml(PlantObjectId plantObjectId, string propertyName, object value) => throw new NotImplementedException();

        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, List<string> propNames, List<object> values) => throw new NotImplementedException();

        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange) => throw new NotImplementedException();
    }
}
