using FenroNor.ElriTor;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// A node of a <see cref="ClassTreeDataView"/>: one class of the project's class tree, whose
    /// table holds the objects of that class and of its derived classes.
    /// </summary>
    public class ClassNodeView : NodeView
    {
        public ClassNodeView(ClassTreeDataView parentDataView, NodeView parentNode, IClassDefinition classDefinition)
            : base(parentDataView, parentNode, null)
        {
            ClassDefinition = classDefinition;
        }

        public IClassDefinition ClassDefinition { get; }

        public override string Name => ClassDefinition.Name;

        public override string DisplayName =>
            string.IsNullOrEmpty(ClassDefinition.DisplayName) ? ClassDefinition.Name : ClassDefinition.DisplayName;

        public override bool HasHierarchicalData => ClassDefinition.HasDerivedClasses;
    }
}
