/*
 * Bundles one object's id, its property values, a drawing number and path, and an action. All of
 * them are set once in the constructor and are read-only from outside.
 */
using System.Collections.Generic;
using System.IO;

namespace FenroNor.ElriTor.ACP
{
  public class NPOTransferClass
  {
    public PlantObjectId PlantObjectId { get; private set; } = PlantObjectId.Null;
    public Dictionary<string, object> Properties { get; private set; }
    public string DrawingNumber { get; private set; }
    public string DrawingNamePath { get; private set; }
    public string DrawingName { get; private set; }
    public NPOTaskAction Action { get; private set; }

    public NPOTransferClass(PlantObjectId plantObjectId, Dictionary<string, object> properties, string drawingNumber, string drawingNamePath, NPOTaskAction action)
    {
      PlantObjectId = plantObjectId;
      Properties = properties;
      DrawingNumber = drawingNumber;
      DrawingNamePath = drawingNamePath;
      // Uses the last path segment, so "C:\dwg\P-101.dwg" gives "P-101.dwg". A null path gives a
      // null name.
      DrawingName = Path.GetFileName(drawingNamePath);
      Action = action;
    }
  }
}
