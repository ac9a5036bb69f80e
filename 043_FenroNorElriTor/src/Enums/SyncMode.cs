namespace FenroNor.ElriTor.Enums
{
    /// <summary>
    /// Never turns synchronisation off, and each other value names the event that starts it.
    /// </summary>
    public enum SyncMode
    {
        Never,
        OnProjectLoad,
        OnDrawingOpen,
        OnInterval,
        OnDrawingSave,
        // How a linked property is synchronised (the plant link mappings):
        /// <summary>Not synchronised.</summary>
        None,
        /// <summary>The drawing's value leads and is written to the external table.</summary>
        Front,
        /// <summary>Written to the external table when the user pushes.</summary>
        OnPush,
        /// <summary>Read from the external table when the user pulls.</summary>
        OnPull,
        /// <summary>The external value leads; differences are shown in a dialog.</summary>
        ExternalMasterSyncWithDialog,
        /// <summary>Synchronised by the synchronise command.</summary>
        SyncWithAcCommand,
        Local,
        Global,
    }
}
