/*
 * Defines serializable settings that say where a selection list's values come from: an abstract
 * base and a CSV-file implementation. Each concrete type supplies reading, validation, cloning,
 * and field-by-field comparison, and the base routes equality operators and GetHashCode to those
 * overrides. Change tracking takes a clone as a save copy through MakeSaveCopy, then compares the
 * live object against it in HasChanges. Validation messages build up on the instance and are
 * exposed joined by newlines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using log4net;
using FenroNor.PlantProjectConfig.Configs.SelectionListSettings.V1;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using static FenroNor.PlantToolsCommon.StringExtensions;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
	/// <summary>
	/// XmlInclude lets the serializer write and read the concrete subtypes through base-typed
	/// references. Each further subtype needs its own entry here.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(CsvSLSettings))]
	[XmlInclude(typeof(ExcelSLSettings))]
	[XmlInclude(typeof(FileSLSettings))]
	[XmlInclude(typeof(SQLiteSLSettings))]
	[XmlInclude(typeof(UDLSLSettings))]
	public abstract class ASLSettings
	{
		#region Private fields

		private static ILog Log => LogHelper.Log();

		private ASLSettings _saveCopy;

		/// <summary>
		/// Created on the first AddError call, so Errors stays null until a message exists.
		/// </summary>
		private List<string> _errorDefinitions;

		#endregion Private fields

		[XmlIgnore]
		public ASLSettings SaveCopy
		{
			get => _saveCopy;
			set => _saveCopy = value;
		}

		#region Create control Interface Implementation

		public abstract List<SLValue> GetSLValues();

		public abstract bool HasChanges();

		public abstract bool AreTablesMissing();

		public abstract void MakeSaveCopy();

		#endregion Create control Interface Implementation

		#region Comparable Implementation

		public abstract bool IsValid();

		#endregion Comparable Implementation

		#region Clone Implementation

		public abstract ASLSettings Clone(bool makeSaveCopy = false);

		public abstract void AssignFrom(ASLSettings src, bool makeSaveCopy = false);

		public abstract void AssignFrom(V1.ASLSettings src, bool makeSaveCopy = false);

		public abstract bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles);

		#endregion Clone Implementation

		#region Comparer Implementation

		public abstract bool Compare(ASLSettings second);

		#endregion Comparer Implementation

		#region "Error" Properties

		public void AddError(string errorDef)
		{
			if (_errorDefinitions == null) _errorDefinitions = new List<string>();
			// Duplicate messages are dropped, so repeated IsValid calls do not add the same error
			// twice.
			if (!_errorDefinitions.Contains(errorDef)) _errorDefinitions.Add(errorDef);
		}

		[XmlIgnore]
		public string Errors
		{
			get => _errorDefinitions != null ? string.Join(Environment.NewLine, _errorDefinitions) : null;
			set
			{
				// Only null clears the messages; assigning any non-null string is ignored.
				if (value == null) _errorDefinitions = null;
			}
		}

		#endregion "Error" Properties

		#region "Has*" Properties

		[XmlIgnore]
		public bool HasErrors
		{
			get
			{
				// HasErrors calls IsValid, which can add messages to Errors as a side effect.
				if (!IsValid())
					return true;
				return false;
			}
		}

		#endregion "Has*" Properties

		#region Static methods

		/// <summary>
		/// The parameters are typed object, so the null checks compare references and do not
		/// re-enter the overloaded == operator. The two objects must share a runtime type before
		/// Compare decides.
		/// </summary>
		public static bool Equals(object first, object second)
		{
			//If both are null, or both are same instance, return true.
			if (first == null && second == null) return true;
			//If one is null, but not both, return false.
			if (first == null) return false;
			if (second == null) return false;
			if (first.GetType() != second.GetType()) return false;
			var def = (ASLSettings)first;
			var defSecond = (ASLSettings)second;
			return def.Compare(defSecond);
		}

		public override bool Equals(object second)
		{
			if (second == null) return false;
			if (GetType() != second.GetType()) return false;
			if (second is ASLSettings writerSecond) return Compare(writerSecond);
			return false;
		}

		public static bool operator ==(ASLSettings first, ASLSettings second)
		{
			return Equals(first, second);
		}

		public static bool operator !=(ASLSettings first, ASLSettings second)
		{
			return !Equals(first, second);
		}

		/// <summary>
		/// The hash comes from each subtype's CalcHashCode, which has to use the same fields as
		/// Compare so that equal settings hash equally.
		/// </summary>
		public override int GetHashCode()
		{
			return CalcHashCode();
		}

		public abstract int CalcHashCode();

		#endregion Static methods

		private bool _hasFilePathChanges;
		/// <summary>
		/// Both path helpers take _hasFilePathChanges by reference and may update it while
		/// converting between file name forms.
		/// </summary>
		internal bool SetFileNameFormats(string value, bool fromInternal, out string fileName, out string fileNameInternal)
		{
			fileName = null;	
			fileNameInternal = null;
			return PathVariablesUtilities.SetFileNameFormats(value, fromInternal, out fileName, out fileNameInternal, ref _hasFilePathChanges);
		}

		internal string GetFileNameFormats(string value, bool fromInternal)
		{
			return PathVariablesUtilities.GetFileNameFormats(value, fromInternal, ref _hasFilePathChanges);
		}
	}

	/// Reads csv sl file values.
	public class CsvSLSettings : FileSLSettings
	{
		#region Private fields

		private static ILog Log => LogHelper.Log();

		/// <summary>
		/// Starts empty rather than null, so a new instance fails IsValid with the
		/// separator-not-set error until a separator is assigned.
		/// </summary>
		private string _csvSeparator = string.Empty;

		private bool _hasHeaderRow;

		/// <summary>
		/// Backs this class's own SaveCopy property, which MakeSaveCopy fills and HasChanges
		/// compares against. It is a different field from the base class's _saveCopy.
		/// </summary>
		private CsvSLSettings _saveCopy;

		#endregion Private fields

		#region Public properties

		[XmlAttribute]
		public string CsvSeparator
		{
			get => _csvSeparator;
			set => _csvSeparator = value;
		}

		[XmlAttribute]
		public bool HasHeaderRow
		{
			get => _hasHeaderRow;
			set => _hasHeaderRow = value;
		}

		#endregion Public properties

		#region IValuesReader methods

		public override List<SLValue> GetSLValues()
		{
			var values = new List<SLValue>();
			// Both checks use FileNameProcessed, the resolved path. The reader then also rejects
			// an empty separator.
			if (string.IsNullOrEmpty(FileNameProcessed)) throw new ArgumentNullException("FileName");
			if (!File.Exists(FileNameProcessed)) throw new FileNotFoundException(string.Format(PlantToolsResources.Msg_FileNotFound, FileNameProcessed));

			var reader = new SLCsvReader(FileNameProcessed, CsvSeparator);
			values = reader.ReadValues(HasHeaderRow);
			return values;
		}

		public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
		{
			var retVal = false;
			// Adds FileNameInternal to the caller's list, creating the list when it is null.
			// Returns true only when a name was added.
			if (!string.IsNullOrEmpty(FileNameInternal))
			{
				if (additionalSettingFiles == null) additionalSettingFiles = new List<string>();
				additionalSettingFiles.Add(FileNameInternal);
				retVal = true;
			}

			return retVal;
		}

		#endregion IValuesReader methods

		[XmlIgnore]
		public CsvSLSettings SaveCopy
		{
			get => _saveCopy;
			set => _saveCopy = value;
		}

		#region Create control Interface Implementation

		public override bool HasChanges()
		{
			// != runs the static Equals, so a null SaveCopy, meaning no snapshot has been taken,
			// counts as a change. When the two are equal, the result falls back to
			// AreTablesMissing, which is false for CSV.
			var hasChanges = (this != SaveCopy);
			if (hasChanges == false) return AreTablesMissing();
			return hasChanges;
		}

		public override bool AreTablesMissing()
		{
			return false;
		}

		public override void MakeSaveCopy()
		{
			SaveCopy = Clone(true) as CsvSLSettings;
		}

		#endregion Create control Interface Implementation

		#region Comparable Implementation

		public override bool IsValid()
		{
			var retVal = true;
			// Both checks run even when the first one fails, so every problem is recorded before
			// false is returned.
			if (!File.Exists(FileNameInternal))
			{
				AddError(string.Format(PlantToolsResources.SLSettings_Error_FileDoesNotExist, FileNameInternal, FileName));
				retVal = false;
			}

			if (string.IsNullOrEmpty(CsvSeparator))
			{
				AddError(PlantToolsResources.SLSettings_Error_CSVSeparatorNotSet);
				retVal = false;
			}

			return retVal;
		}

		#endregion Comparable Implementation

		#region Clone Implementation

		public override ASLSettings Clone(bool makeSaveCopy = false)
		{
			var clone = new CsvSLSettings();
			clone.AssignFrom(this, makeSaveCopy);
			return clone;
		}

		/// <summary>
		/// The source must be a CsvSLSettings. The as-cast gives null for any other type, and the
		/// next line then dereferences it.
		/// </summary>
		public override void AssignFrom(ASLSettings source, bool makeSaveCopy = false)
		{
			var src = source as CsvSLSettings;

			FileName = src.FileName.StringCopy();
			CsvSeparator = src.CsvSeparator.StringCopy();
			HasHeaderRow = src.HasHeaderRow;
		}

		public override void AssignFrom(V1.ASLSettings source, bool makeSaveCopy = false)
		{
			var src = source as V1.CsvSLSettings;

			FileName = src.FileName.StringCopy();
			CsvSeparator = src.CsvSeparator.StringCopy();
			HasHeaderRow = src.HasHeaderRow;
		}

		#endregion Clone Implementation

		#region Comparer Implementation

		public override bool Compare(ASLSettings second)
		{
			if (second == null)
				return false;
			if (GetType() != second.GetType()) return false;
			var first = this;
			var secondSL = second as CsvSLSettings;
			if (first != null)
			{
				// Only the file name, separator and header flag are compared. String comparison is
				// ordinal and case-sensitive, so "a.csv" and "A.csv" differ.
				if (first.FileName != secondSL.FileName || first.CsvSeparator != secondSL.CsvSeparator || first.HasHeaderRow != secondSL.HasHeaderRow)
					return false;
			}

			return true;
		}

		#endregion Comparer Implementation

		#region Static methods

		public override int CalcHashCode()
		{
			var hash = 7;
			var def = this;
			// Multiplication binds tighter than XOR, so each step is (hash*3) ^ fieldHash.
			// Starting from 7, the first step gives 21 ^ FileName's hash, and a null field adds 0.
			hash = hash * 3 ^ (def.FileName != null ? def.FileName.GetHashCode() : 0);
			hash = hash * 3 ^ (def.CsvSeparator != null ? def.CsvSeparator.GetHashCode() : 0);
			hash = hash * 3 ^ def.HasHeaderRow.GetHashCode();
			return hash;
		}

		#endregion Static methods
	}
}
