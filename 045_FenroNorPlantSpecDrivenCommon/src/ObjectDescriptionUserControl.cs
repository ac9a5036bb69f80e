using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDrivenCommon
{
	/// <summary>
	/// User control for the status bar to present info on a plant object i.e. ObjectLocator
	/// </summary>
	public partial class ObjectDescriptionUserControl : UserControl
	{

		public ObjectDescriptionUserControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows tag, spec and medium of the plant object, or clears the user control
		/// </summary>
		public void SetData(IObjectDataAccessor objPropertyProvider, IConfigHandler specLinkConfig, PlantObjectId plantObjectId)
		{
			// A null provider or an invalid id blanks both labels instead of showing stale data.
			if (objPropertyProvider != null && plantObjectId.IsValid)
			{
				string tag = objPropertyProvider.GetObjectPropertyAsString(plantObjectId, "Tag");
				if (string.IsNullOrEmpty(tag)) tag = "?";
				string spec = null;
				// Spec is only read when the base link is an ISpecLink with a non-empty column
				// name; otherwise it falls back to "?".
				if (specLinkConfig.BaseLink is ISpecLink sal)
				{
					string specColName = sal.SpecColumnName;
					if (!string.IsNullOrEmpty(specColName))
					{
						spec = objPropertyProvider.GetObjectPropertyAsString(plantObjectId, specColName);
					}
				}
				if (string.IsNullOrEmpty(spec)) spec = "?";
				string medium = objPropertyProvider.GetObjectPropertyAsString(plantObjectId, "Service");
				if (string.IsNullOrEmpty(medium)) medium = "?";
				m_prop1Lbl.Text = string.Format("Tag={0}", tag);
				// The spec caption comes from resources, so only "Tag=" and "Medium=" stay fixed
				// text here.
				m_prop2Lbl.Text = string.Format(PlantToolsResources.Common_Spec + "={0}, Medium={1}", spec, medium);
			}
			else
			{
				m_prop1Lbl.Text = string.Empty;
				m_prop2Lbl.Text = string.Empty;
			}
		}
	}
}
