/*
 * Shared enums of the data tree: DataNodeAction names the change carried by a node event,
 * DataNodeType tags each kind of node, and TreeObjectLocationFilter selects objects by whether
 * they are in Pid, P3d, both, or have inconsistencies.
 */
using FenroNor.PlantSpecDrivenCommon;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal enum DataNodeAction
    {
        Added,
        Deleted,
        NameChanged,
        Explored,
        CatalogDataStatusChanged,
        ObjectLocationChanged,
        FilteredStatusChanged,
        ReSorted
    }

    internal enum DataNodeType
    {
        Root,
        Drawing,
        PIDFolder,
        P3DFolder,
        Folder,
        PipeLineGroup,
        PipeLineSegment,
        InlineAsset,
        InlineInstrument,
        P3DPipeLineGroup,
        P3DPart,
        EquipmentGroup,
        Equipment,
        Nozzle,
        P3DEquipment,
        P3DNozzle,
    }

    public enum TreeObjectLocationFilter
    {
        All,
        ObjectsInPidOnly,
        ObjectsInP3dOnly,
        ObjectsInPidAndP3d,
        ObjectsWithInconsistencies
    }
}
