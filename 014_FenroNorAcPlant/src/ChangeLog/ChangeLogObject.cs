namespace FenroNor.AcPlant.ChangeLog
{
    /// <summary>One change of one object property, as written to the project's change log.</summary>
    public class ChangeLogObject
    {
        /// <summary>Tool that made the change (e.g. "PET", "PDM Plugin").</summary>
        public string PlantToolsName { get; set; }

        /// <summary>Function of the tool that made the change (e.g. "PDM Import").</summary>
        public string Function { get; set; }

        /// <summary>"PO" for a placed object, "DWG" for a drawing row.</summary>
        public string ObjectType { get; set; }

        public int PnPID { get; set; }

        /// <summary>Global id (PnPGuid) of the changed object.</summary>
        public string GUID { get; set; }

        public string ProjectPart { get; set; }

        public string ClassName { get; set; }

        public string Tag { get; set; }

        public string PropertyName { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }

        public string AcquisitionModeOldValue { get; set; }

        public string AcquisitionModeNewValue { get; set; }

        /// <summary>"Created", "Modified", "Accept", "Reject" …</summary>
        public string Status { get; set; }

        /// <summary>User who made the change.</summary>
        public string ChangeUser { get; set; }

        /// <summary>User who logged it (accepted or rejected the change).</summary>
        public string User { get; set; }

        /// <summary>UTC time in round-trip ("o") format.</summary>
        public string TimeStamp { get; set; }

        /// <summary>Global id of the drawing the change belongs to.</summary>
        public string Drawing { get; set; }

        public string PCName { get; set; }

        public ChangeLogObject Clone() => (ChangeLogObject)MemberwiseClone();
    }
}
