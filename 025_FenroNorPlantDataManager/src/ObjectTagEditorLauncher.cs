using System.Windows.Forms;
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManager
{
	public class ObjectTagEditorLauncher: IObjectTagEditorLauncher
	{
		private readonly ProjectPartManager _prjMng;
		private readonly PlantObjectId _objId;
		private readonly string _columnName;

		internal ObjectTagEditorLauncher(ProjectPartManager prjMng, PlantObjectId objId, string columnName)
		{
			_prjMng = prjMng;
			_objId = objId;
			_columnName = columnName;
		}

		public object GetValue()
		{
			return _prjMng.ChangesManager.GetObjectProperty(_objId, _columnName);
		}

		/// <summary>
		/// Returns false without a dialog when no project is open, since callers may still invoke
		/// this while the plugin unloads.
		/// </summary>
		public bool OpenAssignTagDialog()
		{
			//when our plugin is being unloaded (due to project closing for example) - some external code may call:
			//PlantDataManager project unloaded too late
			if (Manager.Instance.CurrentProject == null)
				return false;

			return (TagUIUtils.LaunchTagDialog(_prjMng, _objId) == DialogResult.OK);
		}
	}
}
