using DevExpress.Data;
using log4net;
using System.Data;
using System.Linq;

namespace FenroNor.PlantReporter
{
	/// <summary>
	/// The Data Table with Pretty Caption
	/// </summary>
	internal class DataTableDictionary : DataTable, IDisplayNameProvider
	{
		private static ILog Log
		{
			get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
		}
		/// <summary>
		/// Constructor, copies the given table and renames it to "Data" without a primary key
		/// </summary>
		/// <param name="dt">DataTable</param>
		public DataTableDictionary(DataTable dt)
		{
			// Merge without preserving changes copies rows and columns; the primary key is then
			// cleared so the copy keeps no key constraint.
			this.Merge(dt, false);
			this.TableName = "Data";
			this.PrimaryKey = null;
            
		}

		string IDisplayNameProvider.GetDataSourceDisplayName()
		{
			return this.TableName;
		}
		/// <summary>
		/// Only the first accessor is examined: null or empty gives null, an unknown column gives
		/// an empty string, and no accessors also gives an empty string.
		/// </summary>
		string IDisplayNameProvider.GetFieldDisplayName(string[] fieldAccessors)
		{
			foreach (string str in fieldAccessors)
			{
				if (string.IsNullOrEmpty(str))
					return null;
				if (this.Columns.Contains(str))
					return this.Columns[str].Caption;		
				else
					return string.Empty;
			}
			return string.Empty;
		}
    }
}
