// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A folder or file of a project part, with its id in the part and its global id.</summary>
    public class PnPProjectItem
    {
        public int Id { get; set; }

        public string Guid { get; set; }

        public string RowGuid => Guid;

        public string Name { get; set; }

        public PnPProjectItemType ItemType { get; set; }

        /// <summary>The project part that holds the item.</summary>
        public Project OwnerProject { get; internal set; }

        /// <summary>The folder that holds the item, null at the top of the part.</summary>
        internal PnPProjectFolder ParentFolder { get; set; }

        /// <summary>The Guid of the folder that holds the item; null at the top of its part.</summary>
        public string Folder => ParentFolder?.Guid;

        public override string ToString() => Name;
    }
}
