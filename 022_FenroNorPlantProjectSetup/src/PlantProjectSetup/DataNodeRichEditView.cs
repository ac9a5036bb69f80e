namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>A branch node whose page shows a rich-text overview (ResourceObject, the document's bytes).</summary>
    public class DataNodeRichEditView : DataNodeTree
    {
        public byte[] ResourceObject { get; set; }
    }
}
