/*
 * Enumerations naming the SL operation kinds and the two modes for copying pipe specs.
 */
namespace FenroNor.PlantProjectSetup.ImportExport
{
    internal enum SLCopyPipeSpecsMode
    {
        AddUpdate,
        ClearAndImport
    }

    internal enum SLOperationType
    {
        Import,
        Export,
        Copy,
        CopyPipeSpecs
    }
}
