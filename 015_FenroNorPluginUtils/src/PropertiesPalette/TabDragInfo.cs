/*
 * Drag-and-drop payloads for the properties palette. TabDragInfo carries a tab name through custom
 * serialization: GetObjectData writes it under "TabName", and the serialization constructor reads
 * it back by that same key. PropertyDragInfo writes nothing, so it marks only the kind of item
 * being dragged.
 */
using System;
using System.Runtime.Serialization;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    [Serializable]
    public class TabDragInfo : ISerializable
    {
        public TabDragInfo()
        {
        }

        public TabDragInfo(string tabName)
        {
            TabName = tabName;
        }

        public TabDragInfo(SerializationInfo info, StreamingContext context)
        {
            // The key must match the one used in GetObjectData, or deserialization throws.
            TabName = (string)info.GetValue("TabName", typeof(string));
        }
        
        public string TabName { get; set; }

        public void GetObjectData( SerializationInfo info,
                                   StreamingContext context )
        {
            info.AddValue("TabName", TabName, typeof(string));
        }
    }


    [Serializable]
    public class PropertyDragInfo : ISerializable
    {

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
