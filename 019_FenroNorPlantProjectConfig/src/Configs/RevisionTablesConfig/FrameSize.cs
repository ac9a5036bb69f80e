/*
 * Holds the serializable revision-table settings: named frame sizes, mappings from data view
 * fields to block attribute tags, and a per-frame setup that owns those mappings. The setup looks
 * up and edits its mappings by field name, ignoring case, and a name has at most one mapping as
 * long as it is only edited through SetMappedAttribute. It also resolves the row and header source
 * files into a caller's list without duplicates. Clone on each type copies the values into a new
 * object, and the setup also clones each mapping, so a copy can be edited without touching the
 * original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Utilities;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.RevisionTablesConfig
{
	/// <summary>
	/// Width and Height are kept as strings, as entered, and are not parsed here.
	/// </summary>
	[Serializable]
	public class FrameSize
	{
		public string Name { get; set; } = string.Empty;

		public string Width { get; set; } = string.Empty;

		public string Height { get; set; } = string.Empty;

		public FrameSize()
		{ }

		public FrameSize(string name, string width, string height, bool isImperial)
		{
			Name = name; Width = width; Height = height; IsImperial = isImperial;
		}

		public bool IsImperial { get; set; } = false;

		public FrameSize Clone()
		{
			return new FrameSize(Name, Width, Height, IsImperial);
		}

		public override string ToString()
		{
			// For example, Name "A3", Width "420", Height "297" and metric gives "A3 <420x297>
			// <M>".
			return $"{Name} <{Width}x{Height}> <{(IsImperial ? "I" : "M")}>";
		}
	}

	/// <summary>
	/// One mapping of a data view field onto a frame block attribute tag.
	/// </summary>
	[Serializable]
	public class RevisionTableFieldMapping
	{
		/// <summary>
		/// Stored as XML attributes of the mapping element rather than as child elements.
		/// </summary>
		[XmlAttribute]
		public string FieldName { get; set; } = string.Empty;

		[XmlAttribute]
		public string AttributeTag { get; set; } = string.Empty;

		public RevisionTableFieldMapping()
		{ }

		public RevisionTableFieldMapping(string fieldName, string attributeTag)
		{
			FieldName = fieldName; AttributeTag = attributeTag;
		}

		public RevisionTableFieldMapping Clone()
		{
			return new RevisionTableFieldMapping(FieldName, AttributeTag);
		}

		public override string ToString()
		{
			return FieldName + " -> " + AttributeTag;
		}
	}

	[Serializable]
	public class RevisionTableFrameSetup
	{
		public string FrameSizeName { get; set; } = string.Empty;

		public RevisionTableRowSourceType TableRowSource { get; set; } = RevisionTableRowSourceType.FromBlock;

		public string TableRowDrawingValue { get; set; } = string.Empty;

		public string TableRowBlockFile { get; set; } = string.Empty;

		public string TableRowBlockName { get; set; } = string.Empty;

		public List<RevisionTableFieldMapping> TableRowFieldMappings { get; set; } =
			new List<RevisionTableFieldMapping>();

		// frame block the header of the frame is taken from
		public RevisionTableHeaderSourceType HeaderSource { get; set; } = RevisionTableHeaderSourceType.FromBlock;

		public string HeaderDrawingValue { get; set; } = string.Empty;

		public string HeaderBlockFile { get; set; } = string.Empty;

		public string HeaderBlockName { get; set; } = string.Empty;

		public string StartPoint { get; set; } = string.Empty;

		public string MaxLength { get; set; } = string.Empty;

		public string MaxHeight { get; set; } = string.Empty;

		/// <summary>
		/// Gap defaults to the text "0", while the other sizes start empty.
		/// </summary>
		public string Gap { get; set; } = "0";

		public int MinRows { get; set; } = 3;

		public int MaxRows { get; set; } = 5;

		public RevisionTableFrameSetup()
		{ }

		public RevisionTableFrameSetup(string frameSizeName) : this()
		{
			FrameSizeName = frameSizeName;
		}

		/// <summary>
		/// Attribute tag the data view field is mapped to; empty when not mapped.
		/// </summary>
		public string GetMappedAttribute(string fieldName)
		{
			if (string.IsNullOrEmpty(fieldName) || TableRowFieldMappings == null)
			{
				return string.Empty;
			}

			// Matching ignores case, and the first matching entry wins if several exist.
			var mapping = TableRowFieldMappings.FirstOrDefault(o => o != null &&
				string.Equals(o.FieldName, fieldName, StringComparison.CurrentCultureIgnoreCase));
			return mapping?.AttributeTag ?? string.Empty;
		}

		/// <summary>
		/// Maps a data view field onto an attribute tag; an empty attribute tag removes
		/// the existing mapping.
		/// </summary>
		public void SetMappedAttribute(string fieldName, string attributeTag)
		{
			// Only a null or empty name is rejected, so a name made only of spaces is still
			// stored.
			if (string.IsNullOrEmpty(fieldName))
			{
				return;
			}

			if (TableRowFieldMappings == null)
			{
				TableRowFieldMappings = new List<RevisionTableFieldMapping>();
			}

			var existing = TableRowFieldMappings.FirstOrDefault(o => o != null &&
				string.Equals(o.FieldName, fieldName, StringComparison.CurrentCultureIgnoreCase));
			// A null, empty or whitespace-only tag means "unmap" and removes the entry instead of
			// storing a blank tag.
			if (string.IsNullOrWhiteSpace(attributeTag))
			{
				if (existing != null)
				{
					TableRowFieldMappings.Remove(existing);
				}

				return;
			}

			if (existing == null)
			{
				TableRowFieldMappings.Add(new RevisionTableFieldMapping(fieldName, attributeTag));
			}
			else
			{
				// The entry keeps the spelling of the field name it was first stored with, even
				// when this call uses different case.
				existing.AttributeTag = attributeTag;
			}
		}

		public bool RepeatTitleBlock { get; set; }

		public int Orientation { get; set; }

		public RevisionTableSpaceType Space { get; set; }

		public bool Rolling { get; set; }

		public bool FirstRevision { get; set; }

		public bool IncludeVersions { get; set; }

		public bool RevertOrder { get; set; }

		/// <summary>
		/// Collects the project file references of the row and header block sources.
		/// </summary>
		public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
		{
			// The |= operator does not short-circuit, so the header file is still collected after
			// the row file was added. The result is true when at least one path was newly added.
			var result = false;
			// The row source is always checked: its drawing value is used for FromDrawing, and its
			// block file for any other source type.
			result |= AddResolvedFile(TableRowSource == RevisionTableRowSourceType.FromDrawing
				? TableRowDrawingValue : TableRowBlockFile, ref additionalSettingFiles);
			// A header source of None contributes no file.
			if (HeaderSource != RevisionTableHeaderSourceType.None)
			{
				result |= AddResolvedFile(HeaderSource == RevisionTableHeaderSourceType.FromDrawing
					? HeaderDrawingValue : HeaderBlockFile, ref additionalSettingFiles);
			}

			return result;
		}

		private static bool AddResolvedFile(string stored, ref List<string> additionalSettingFiles)
		{
			if (string.IsNullOrWhiteSpace(stored))
			{
				return false;
			}

			// The stored value is a formula that is resolved to a project path. When it resolves
			// to nothing, nothing is added.
			var filePath = PathVariablesUtilities.GetProjectDirectoryFromFormula(stored);
			if (string.IsNullOrWhiteSpace(filePath))
			{
				return false;
			}

			// Because of the ref parameter, a null list is created here and handed back to the
			// caller.
			if (additionalSettingFiles == null)
			{
				additionalSettingFiles = new List<string>();
			}

			// Paths are compared ignoring case, so "C:\A.dwg" and "c:\a.dwg" count as the same
			// file and the call returns false.
			if (additionalSettingFiles.Contains(filePath, StringComparer.CurrentCultureIgnoreCase))
			{
				return false;
			}

			additionalSettingFiles.Add(filePath);
			return true;
		}

		public RevisionTableFrameSetup Clone()
		{
			var result = new RevisionTableFrameSetup
			{
				FrameSizeName = FrameSizeName,
				TableRowSource = TableRowSource,
				TableRowDrawingValue = TableRowDrawingValue,
				TableRowBlockFile = TableRowBlockFile,
				TableRowBlockName = TableRowBlockName,
				HeaderSource = HeaderSource,
				HeaderDrawingValue = HeaderDrawingValue,
				HeaderBlockFile = HeaderBlockFile,
				HeaderBlockName = HeaderBlockName,
				RepeatTitleBlock = RepeatTitleBlock,
				StartPoint = StartPoint,
				MaxLength = MaxLength,
				MaxHeight = MaxHeight,
				Orientation = Orientation,
				Gap = Gap,
				Space = Space,
				MinRows = MinRows,
				MaxRows = MaxRows,
				Rolling = Rolling,
				FirstRevision = FirstRevision,
				IncludeVersions = IncludeVersions,
				RevertOrder = RevertOrder
			};
			// When the source list is null, the copy keeps its default empty list. Null entries
			// are left out of the copy.
			if (TableRowFieldMappings != null)
			{
				result.TableRowFieldMappings = new List<RevisionTableFieldMapping>();
				foreach (var mapping in TableRowFieldMappings)
				{
					if (mapping != null)
					{
						result.TableRowFieldMappings.Add(mapping.Clone());
					}
				}
			}

			return result;
		}
	}
}
