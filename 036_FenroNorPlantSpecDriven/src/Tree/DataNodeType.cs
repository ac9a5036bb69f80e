/*
 * Kinds of tree node; subclasses pass one to the DataNode constructor, and NodeType reports it.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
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
}
