/*
 * Represents one named version and revision scheme, holding its revision definition, optional
 * colors and a GUID identity, and serializes it as a VersionsRevisions XML element. The Name
 * setter records the first non-blank name as OriginalName, and AssignFrom carries that value into
 * clones. Rename and CopyAs pass the work to the owning Parent collection, which must be set
 * beforehand. Equality and hashing use only Name, RevisionDefinition, SettingsColors and the GUID.
 */
using FenroNor.PlantProjectConfig.Configs.BaseData;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig
{
	[XmlRoot(ElementName = "VersionsRevisions")]
	public class VersionsRevisions
	{
		#region properties

		private static log4net.ILog Log => LogHelper.Log();

		/// <summary>
		/// Each new object gets a fresh GUID, but deserialization or AssignFrom overwrites it, so
		/// clones and CopyAs results share the source's GUID.
		/// </summary>
		public Guid VersionsRevisionsGuid { get; set; } = Guid.NewGuid();

		public VersionsRevisions()
		{
			// Goes through the property setter, which links the definition back to this object.
			RevisionDefinition = new RevDefinition();
		}

		private RevDefinition _revisionDefinition;
		private string _name;

		public string Name
		{
			get => _name;
			set
			{
				// Only the first non-blank assignment is kept: setting 'A' and then 'B' leaves
				// OriginalName 'A' and Name 'B'.
				if (string.IsNullOrWhiteSpace(OriginalName))
				{
					OriginalName = value;
				}
				_name = value;
			}
		}

		[XmlIgnore] public string OriginalName { get; set; } = null;

		public RevDefinition RevisionDefinition
		{
			get => _revisionDefinition;
			set
			{
				_revisionDefinition = value;
				if (_revisionDefinition != null)
				{
					// Every assigned definition, including the clones made in AssignFrom, points
					// back to the object that holds it.
					_revisionDefinition.VersionsRevisionsParent = this;
				}
			}
		}

		[XmlElement(ElementName = "Colors")]
		public SettingsColors SettingsColors { get; set; } = null;

		[XmlIgnore] public bool IsNewVersionsRevisions { get; set; } = false;

		/// <summary>
		/// Indicates whether the element has been just renamed.
		/// </summary>
		[XmlIgnore] public bool IsFreshRenamedVersionsRevisions { get; set; } = false;

		/// <summary>
		/// Some VersionsRevisions issue (e.g., invalid name). Only UI - not stored in config file
		/// </summary>
		[XmlIgnore]
		public string NameErrorInfo { get; set; } = null;

		public bool HasNameErrorInfo => !string.IsNullOrEmpty(NameErrorInfo);

		/// <summary>
		/// Only a name error counts; the revision definition and colors are not checked here.
		/// </summary>
		[XmlIgnore] public bool HasErrors => HasNameErrorInfo;

		#endregion // properties

		#region ISetting implementation

		[XmlIgnore] public VersionsRevisionsSettings Parent { get; set; }

		[XmlIgnore] public VersionsRevisions SaveCopy { get; set; } = null;

		public void MakeSaveCopy() { SaveCopy = Clone(true); }

        public VersionsRevisions Clone(bool makeSaveCopy = false, string newName = null)
		{
			var newConfig = new VersionsRevisions();

			newConfig.AssignFrom(this, makeSaveCopy, newName);

			return newConfig;
		}

		public void AssignFrom(VersionsRevisions src, bool makeSaveCopy = false, string newName = null)
		{
			// OriginalName is copied before Name so the Name setter keeps it; only when the
			// source's OriginalName is blank does the new name become the original.
			OriginalName = src.OriginalName;
			// Example: source Name 'B' with newName 'C' gives Name 'C'; a blank newName keeps 'B'.
			Name = !string.IsNullOrWhiteSpace(newName) ? newName : src.Name.StringCopy();
			RevisionDefinition = (src.RevisionDefinition != null) ? src.RevisionDefinition?.Clone() : null;
			SettingsColors = src.SettingsColors != null ? src.SettingsColors?.Clone() : null;
			VersionsRevisionsGuid = src.VersionsRevisionsGuid;
		}

		/// <summary>
		/// Blank names are ignored; a non-blank name with no Parent set throws
		/// NullReferenceException.
		/// </summary>
		public VersionsRevisions Rename(string newName)
		{
			if (!string.IsNullOrWhiteSpace(newName))
			{
				Parent.Rename(this, newName);
			}

			return this;
		}
		public VersionsRevisions CopyAs(string newName, bool makeSaveCopy = false)
		{
			var newVersionsRevisions = new VersionsRevisions();

			newVersionsRevisions.AssignFrom(this, makeSaveCopy, newName);
			// The copy keeps the source's GUID, so after this call Parent holds two entries with
			// the same VersionsRevisionsGuid.
			Parent.Add(newVersionsRevisions);

			return newVersionsRevisions;
		}

		public override string ToString()
		{
			return "VersionsRevisions <" + Name + ">";
		}

		public bool Compare(VersionsRevisions second)
		{
			if (second == null)
			{
				return false;
			}

			// OriginalName, the UI flags, NameErrorInfo and Parent take no part in equality; the
			// nested objects are compared through their own == operators.
			return Name == second.Name && RevisionDefinition == second.RevisionDefinition &&
			       SettingsColors == second.SettingsColors && VersionsRevisionsGuid == second.VersionsRevisionsGuid;
		}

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
			else
			{
				if (second == null)
				{
					return false;
				}

				// Casts without a type check, so an argument that is not a VersionsRevisions
				// throws InvalidCastException.
				return ((VersionsRevisions) first).Compare((VersionsRevisions) second);
			}
		}

		public override bool Equals(object second)
		{
			if (second == null)
			{
				return false;
			}

			return second is VersionsRevisions revisions1 && Compare(revisions1);
        }

		public static bool operator ==(VersionsRevisions first, VersionsRevisions second)
		{
			return Equals(first, second);
		}

		public static bool operator !=(VersionsRevisions first, VersionsRevisions second)
		{
			return !Equals(first, second);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Uses the same multiply-by-3-and-XOR chain as the other settings types, counting
				// null members as 0.
				return ((((7*3 ^ (Name != null ? Name.GetHashCode() : 0))*3 ^ (RevisionDefinition != null ? RevisionDefinition.GetHashCode() : 0))*3 ^ (SettingsColors != null ? SettingsColors.GetHashCode() : 0))*3 ^ VersionsRevisionsGuid.GetHashCode());
			}
		} 

		#endregion // ISetting implementation
    }
}
