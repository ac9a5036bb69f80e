using System;

namespace FenroNor.ElriTor.ACP
{
    /// <summary>
    /// Tells that the relationship types of a project part changed, and on which collaboration
    /// step (so that the listener knows whether to save, upload or reload them).
    /// </summary>
    public class ACPRelationshipTypesChangedArgs : EventArgs
    {
        /// <summary>
        /// The step on which the relationship types changed.
        /// </summary>
        public enum CollaborationMode
        {
            Update,
            Save,

            /// <summary>The save after the data manager's relationship types editor: its main window raises it, its project manager saves on it.</summary>
            GlobalExport = Save,
            Download,
            CheckOutCheckInAfterChanges,
            InitFromCloud,
            CloudSave,
            CloudAddOrCheckIn,
            CloudCheckOut
        }

        /// <param name="relationshipTypes">The changed relationship types; null if only the file of the part changed.</param>
        public ACPRelationshipTypesChangedArgs(IACPRelationshipTypes relationshipTypes, CollaborationMode mode, ProjectPartType partType)
        {
            RelationshipTypes = relationshipTypes;
            Mode = mode;
            PartType = partType;
        }

        public IACPRelationshipTypes RelationshipTypes { get; }

        public CollaborationMode Mode { get; }

        public ProjectPartType PartType { get; }
    }
}
