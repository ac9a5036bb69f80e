// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager.Acquisition): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager.Acquisition
{
    /// <summary>
    /// The relationship through which an acquisition rule reaches its source object: the
    /// relationship type and the roles of both ends, written "Type|SourceRole|TargetRole".
    /// </summary>
    public class PnPRelationshipConstraint
    {
        public string RelationshipTypeName { get; set; }
        public string SourceRoleName { get; set; }
        public string TargetRoleName { get; set; }

        public override string ToString() => RelationshipTypeName + "|" + SourceRoleName + "|" + TargetRoleName;

        public static implicit operator string(PnPRelationshipConstraint constraint) => constraint?.ToString();

        public static implicit operator PnPRelationshipConstraint(string text)
        {
            if (text == null)
                return null;
            string[] parts = text.Split('|');
            return new PnPRelationshipConstraint
            {
                RelationshipTypeName = parts[0],
                SourceRoleName = parts.Length > 1 ? parts[1] : null,
                TargetRoleName = parts.Length > 2 ? parts[2] : null
            };
        }
    }
}
