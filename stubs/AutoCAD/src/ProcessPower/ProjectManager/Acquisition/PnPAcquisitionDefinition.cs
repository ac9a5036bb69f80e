// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager.Acquisition): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.ProjectManager.Acquisition
{
    /// <summary>
    /// A rule that a property of a class takes its value from another property (of a related
    /// object, when a relationship constraint names the relationship); initialize-only rules set
    /// the value once and leave later changes alone.
    /// </summary>
    public class PnPAcquisitionDefinition
    {
        public PnPAcquisitionDefinition(PnPObjectProperty targetProperty, PnPProperty sourceProperty)
            : this(targetProperty, sourceProperty, false, null)
        {
        }

        public PnPAcquisitionDefinition(PnPObjectProperty targetProperty, PnPProperty sourceProperty, bool initializeOnly, string relationshipConstraint)
        {
            TargetProperty = targetProperty;
            SourceProperty = sourceProperty;
            InitializeOnly = initializeOnly;
            RelationshipConstraint = relationshipConstraint;
        }

        public PnPObjectProperty TargetProperty { get; }

        public PnPProperty SourceProperty { get; }

        public bool InitializeOnly { get; }

        public PnPRelationshipConstraint RelationshipConstraint { get; }
    }
}
