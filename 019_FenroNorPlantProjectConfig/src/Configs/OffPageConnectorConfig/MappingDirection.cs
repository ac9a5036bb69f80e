/*
 * Defines four mapping directions; None is zero, so a new or unset value defaults to it.
 */
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.OffPageConnectorConfig;

public enum MappingDirection
{
    None,
    DragDrop,
    Outgoing,
    Incoming
}
