/*
 * Holds the general report settings and serializes them under a General XML root. Change tracking
 * works by snapshot: MakeSaveCopy stores a Clone in SaveCopy, and HasChanges compares the live
 * object with it through the overloaded != operator, which goes through the static Equals into
 * Compare. AssignFrom, Compare and GetHashCode each list the same five settings, so a new setting
 * must be added to all three to be copied, compared and hashed.
 */
using FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PRSettings.BaseData
{
	/// <summary>
	/// ReportDesigner and CheckPDMDataCache are written as attributes of the General element, while
	/// the three script and refresh switches are written as child elements.
	/// </summary>
	[XmlRoot("General")]
	public class PRSettingsGeneral
	{
		public static readonly Guid SettingsId = new Guid(@"2b74a7d7-a0f0-416c-8757-b10efc873234");
		public static readonly int _settingsVersion = 2;


		/// <summary>
		/// Snapshot set by MakeSaveCopy; while it is null, HasChanges reports true because any
		/// instance compares unequal to null.
		/// </summary>
		private PRSettingsGeneral _saveCopy = null;

		ReportDesigner _reportDesigner;
		bool _checkPDMDataCache = true;

		/// <summary>
		/// Plant Tools log Object
		/// </summary>
		private static ILog Log => LogHelper.Log();


		[XmlElement(ElementName = "executeSqlScriptsOnProjectLoad")]
		public bool ExecuteSqlScriptsOnProjectLoad { get; set; } = true;

		[XmlElement(ElementName = "allowSqlScriptsInReports")]
		public bool AllowSqlScriptsInReports { get; set; } = true;

		[XmlElement(ElementName = "runRefreshBeforeExportPrint")]
		public bool RunRefreshBeforeExportPrint { get; set; } = true;

		public PRSettingsGeneral()
		{
		}

		public PRSettingsGeneral(PRSettings prSettings) : this()
		{
			this.PRSettings = prSettings;
		}

		[XmlIgnore]
		public PRSettings PRSettings { get; set; }

		[XmlAttribute("reportDesigner")]
		public ReportDesigner ReportDesigner
		{
			get { return _reportDesigner; }
			set { _reportDesigner = value; }
		}
		[XmlAttribute("checkPDMDataCache")]
		public bool CheckPDMDataCache
		{
			get { return _checkPDMDataCache; }
			set { _checkPDMDataCache = value; }
		}

		[XmlIgnore]
		public PRSettingsGeneral SaveCopy { get => _saveCopy; set => _saveCopy = value; }

		/// <summary>
		/// Worked case: with SaveCopy null, != calls Equals(this, null), which returns false for
		/// the null second argument, so the result is true. With an equal snapshot the result falls
		/// through to AreTablesMissing.
		/// </summary>
		public bool HasChanges()
		{
			bool retVal;
			retVal = this != SaveCopy;

			if (!retVal)
				return AreTablesMissing();

			return retVal;
		}

		public bool AreTablesMissing()
		{
			bool retVal = false;

			return retVal;
		}


		public bool HasErrors()
		{
			return false;
		}


		public void MakeSaveCopy()
		{
			SaveCopy = Clone(true);
		}

		public bool IsValid()
		{

			bool retVal = true;

			return retVal;
		}




		/// <summary>
		/// Builds a fresh instance and copies the settings into it; PRSettings is assigned by
		/// reference, so the clone points at the same parent.
		/// </summary>
		public PRSettingsGeneral Clone(bool makeSaveCopy = false)
		{
			var retVal = new PRSettingsGeneral();
			retVal.AssignFrom(this, makeSaveCopy);
			return retVal;
		}

		/// <summary>
		/// If a property read throws, the exception is logged and swallowed, and the properties
		/// assigned before it stay copied.
		/// </summary>
		public void AssignFrom(PRSettingsGeneral src, bool makeSaveCopy = false)
		{
			try
			{
				PRSettings = src.PRSettings;


				ReportDesigner = src.ReportDesigner;
				CheckPDMDataCache = src.CheckPDMDataCache;

				ExecuteSqlScriptsOnProjectLoad = src.ExecuteSqlScriptsOnProjectLoad;
				AllowSqlScriptsInReports = src.AllowSqlScriptsInReports;
				RunRefreshBeforeExportPrint = src.RunRefreshBeforeExportPrint;
			}
			catch (System.Exception ex)
			{
				Log!.Error(ex.Message, ex);
			}
		}


		public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
		{
			bool retVal = HasChanges();

			bool lPrjDbChanges = false;

			prjDbChanges |= lPrjDbChanges;

			return retVal;
		}

		/// <summary>
		/// Null compares unequal; otherwise all five serialized settings must match, and PRSettings
		/// and SaveCopy are ignored.
		/// </summary>
		public bool Compare(PRSettingsGeneral second)
		{
			if (second is null)
			{
				return false;
			}

			if (
				ReportDesigner != second.ReportDesigner
				|| CheckPDMDataCache != second.CheckPDMDataCache
				|| ExecuteSqlScriptsOnProjectLoad != second.ExecuteSqlScriptsOnProjectLoad
				|| AllowSqlScriptsInReports != second.AllowSqlScriptsInReports
				|| RunRefreshBeforeExportPrint != second.RunRefreshBeforeExportPrint
				)
			{
				return false;
			}


			return true;
		}





		/// <summary>
		/// Hides object.Equals(object, object): two nulls are equal and one null is not; two
		/// non-null arguments are cast to PRSettingsGeneral, so another type throws
		/// InvalidCastException.
		/// </summary>
		public static bool Equals(object first, object second)
		{

			if (first == null && second == null)
			{
				return true;
			}

			if (first == null)
			{
				return false;
			}

			if (second == null)
			{
				return false;
			}

			return ((PRSettingsGeneral)first).Compare((PRSettingsGeneral)second);
		}
		public override bool Equals(object second)
		{

			if (second == null)
			{
				return false;
			}

			var tmp = second as PRSettingsGeneral;
			if (tmp is null)
			{
				return false;
			}

			return Compare(tmp);
		}


		public static bool operator ==(PRSettingsGeneral first, PRSettingsGeneral second)
		{
			return Equals(first, second);
		}
		public static bool operator !=(PRSettingsGeneral first, PRSettingsGeneral second)
		{
			return !Equals(first, second);
		}

		/// <summary>
		/// Covers the same five settings Compare checks, multiplying by 3 before each XOR so equal
		/// instances hash equally.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int retVal = 7;

				retVal *= 3;
				retVal ^= ReportDesigner.GetHashCode();

				retVal *= 3;
				retVal ^= CheckPDMDataCache.GetHashCode();

				retVal *= 3;
				retVal ^= ExecuteSqlScriptsOnProjectLoad.GetHashCode();

				retVal *= 3;
				retVal ^= AllowSqlScriptsInReports.GetHashCode();

				retVal *= 3;
				retVal ^= RunRefreshBeforeExportPrint.GetHashCode();


				return retVal;
			}
		}


	}
}
