namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// A node of a <see cref="CustomDataView"/>: the root (named after the view) or one value of a
    /// level's grouping property.
    /// </summary>
    public class CustomNodeView : NodeView
    {
        private readonly string _name;

        public CustomNodeView(CustomDataView parentDataView, NodeView parentNode, int depth, string name, string value)
            : base(parentDataView, parentNode, null)
        {
            Depth = depth;
            _name = name;
            Value = value;
        }

        /// <summary>The level whose property groups the node's child nodes.</summary>
        public int Depth { get; }

        /// <summary>The property value of the node; null at the root.</summary>
        public string Value { get; }

        public override string Name => _name;

        public override string DisplayName => string.IsNullOrEmpty(_name) ? "(empty)" : _name;
    }
}
