// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The outcome of <see cref="PnPXDbReference.Validate"/>.</summary>
    public enum PnPXDbValidationResult
    {
        Valid,
        NoExtensionColumnsDefined,
        ExternalTableMissing,
        ExternalDatabaseMissing,
        ColumnMapInvalid,
        SchemaChanged,
        ExternalConnectionUnknown,
        EntityNotSea,
        PrimaryKeyInvalid,
        ClassMissing,
        ForeignKeyInvalid,
        ProtectedPropertyClash,
    }
}
