using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDrivenCommon
{
    /// <summary>
    /// Shows a compact description of a plant object's properties
    /// </summary>
    public partial class ObjectDescriptionUserControl : UserControl
    {
        /// <summary>
        /// Create ObjectDescriptionUserControl
        /// </summary>
        public ObjectDescriptionUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fill the content with property values of the specified plant object
        /// </summary>
        /// <param name="objPropertyProvider">Data accessor</param>
        /// <param name="specLinkConfig">The specification link configuration. Not required if <paramref name="objPropertyProvider"/> is DataLinks or null.</param>
        /// <param name="plantObjectId">Id of plant object to show properties for</param>
        public void SetData(IObjectDataAccessor objPropertyProvider, IConfigHandler specLinkConfig, PlantObjectId plantObjectId)
        {
            // With no accessor or an invalid id, both labels are cleared rather than showing "?"
            // placeholders.
            if (objPropertyProvider != null && plantObjectId.IsValid)
            {
                string tag = objPropertyProvider.GetObjectPropertyAsString(plantObjectId, "Tag");
                if (string.IsNullOrEmpty(tag)) tag = "?";

                string specificationColumnName = null;
                // The config is optional; a missing config or a base link that is not an ISpecLink
                // leaves the spec shown as "?".
                ISpecLink specLink = specLinkConfig != null ? specLinkConfig.BaseLink as ISpecLink : null;
                if (specLink != null)
                {
                    // The spec value is read from whichever property the link names, so an empty
                    // column name skips the lookup entirely.
                    string scn = specLink.SpecColumnName;
                    if (!string.IsNullOrEmpty(scn))
                    {
                        specificationColumnName = objPropertyProvider.GetObjectPropertyAsString(plantObjectId, scn);
                    }
                }
                // Null and empty are treated alike, so the user sees "?" for a missing spec, tag
                // or medium.
                if (string.IsNullOrEmpty(specificationColumnName)) specificationColumnName = "?";

                string medium = objPropertyProvider.GetObjectPropertyAsString(plantObjectId, "Service");
                if (string.IsNullOrEmpty(medium)) medium = "?";

                m_prop1Lbl.Text = string.Format("Tag={0}", tag);
                // Only the spec label comes from resources; "Tag", "Medium" and the separators
                // stay fixed text.
                m_prop2Lbl.Text = string.Format(PlantToolsResources.Common_Spec + "={0}, Medium={1}", specificationColumnName, medium);
            }
            else
            {
                m_prop1Lbl.Text = string.Empty;
                m_prop2Lbl.Text = string.Empty;
            }
        }

    }
}
