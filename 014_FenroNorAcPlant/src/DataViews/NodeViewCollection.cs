using System.Collections.ObjectModel;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// The child nodes of a <see cref="NodeView"/>, in the order the data view lists them.
    /// </summary>
    public class NodeViewCollection : Collection<NodeView>
    {
    }
}
