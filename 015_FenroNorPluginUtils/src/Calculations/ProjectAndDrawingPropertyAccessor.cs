/*
 * Serves values by property name to calculations through an indexer. It first tries the extra
 * entity properties, then project properties, then drawing properties, and finally a column of the
 * current row. The constructor resolves the project part and an initial drawing. SetRow must be
 * called before the indexer is read, because the indexer dereferences the row. SetRow also writes
 * the row id into static fields shared with two script-parameter function classes, and it resolves
 * the drawing that holds the row. A line group yields a drawing only when all its members sit in
 * one drawing.
 */
namespace FenroNor.PluginUtils.Calculations
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using AcPlant;
    using ElriTor;
    using AcPlant.Database;
    using AcPlant.Project;
    using Autodesk.AutoCAD.ApplicationServices;
	using Autodesk.ProcessPower.PlantInstance;
	using Autodesk.ProcessPower.DataLinks;
    using Autodesk.ProcessPower.DataObjects;
    using Autodesk.ProcessPower.ProjectManager;
    using log4net;
    using PlantProjectConfig.Configs.CalculationConfig.Enums;
    using PlantProjectConfig.Configs.CalculationConfig.Utilities;
	using Core = Autodesk.AutoCAD.ApplicationServices.Core;

    public class ProjectAndDrawingPropertyAccessor : IPropertyAccessor
    {
        /// <summary>
        /// Null until SetRow is called, and the indexer throws without it.
        /// </summary>
        private PnPRow _row;
        /// <summary>
        /// May be null when no single drawing can be determined, and drawing properties then
        /// resolve to null.
        /// </summary>
        private PnPProjectDrawing _drawing;
		private readonly Project _project;
		private readonly DataLinksManager _dlm;
		/// <summary>
		/// Keyed by qualified name. Duplicate names are collapsed to their first entry.
		/// </summary>
		private readonly Dictionary<string, CategorizedProperty> _drawingProperties;
        private readonly Dictionary<string, CategorizedProperty> _projectProperties;

		private static ILog Log => PlantToolLogger.LogHelper.Log();

		/// <summary>
		/// partType picks the project part by name from the current project. Both branches try the
		/// drawing of the active document; only in validation mode does a miss fall back to the
		/// first drawing file of the project, so drawing properties can still be evaluated.
		/// </summary>
		public ProjectAndDrawingPropertyAccessor(IProjectPart_ projectPart, ProjectPartType partType,
            bool isValidating)
        {
            var partName = PlantUtils.GetPartName(partType);
            _project = PlantApplication.CurrentProject.ProjectParts[partName];
            _dlm = _project.DataLinksManager;

            if (!isValidating)
            {
                var doc = Core.Application.DocumentManager.MdiActiveDocument;
                _drawing = ProjectUtils.FindProjectDrawingByDatabase(doc.Database);
            }
            else
            {
                var doc = Core.Application.DocumentManager.MdiActiveDocument;
                _drawing = ProjectUtils.FindProjectDrawingByDatabase(doc.Database);
                if (_drawing == null)
                {
                    var drawings = _project.GetPnPDrawingFiles();
                    if (drawings.Count > 0)
                    {
                        _drawing = drawings[0];
                    }
                }
            }

            // GroupBy followed by First removes duplicate qualified names, which would otherwise
            // make ToDictionary throw.
            _drawingProperties = CalculationsUtils
              .GetDrawingCategorizedProperties(projectPart)
              .GroupBy(o => o.QualifiedName)
              .ToDictionary(o => o.Key, o => o.First());

            _projectProperties = CalculationsUtils
                .GetProjectCategorizedProperties(projectPart.PlantProject)
                .GroupBy(o => o.QualifiedName)
                .ToDictionary(o => o.Key, o => o.First());
        }

        /// <summary>
        /// The static RowId assignments are shared by every instance, so the last SetRow call
        /// decides what the script functions see. The drawing from the constructor is discarded
        /// here and recomputed for the row.
        /// </summary>
        public void SetRow(PnPRow row)
        {
            _row = row;
            PTGetAllScriptParametersFunction.RowId = _row.RowId;
            PTGetScriptParameterFunction.RowId = _row.RowId;

            _drawing = null;
            switch (row.ClassName)
            {
                // For line groups, the member rows are collected and the group's drawing is set
                // only if every member resolves to the same drawing.
                case "PipeLineGroup":
                {
                    var pipeLineIds = _dlm.GetPipeLineIds(row.RowId);
                    _drawing = GetDrawing(pipeLineIds);
                    break;
                }
                case "SignalLineGroup":
                {
                    var signalLineIds = _dlm.GetSignalLineIds(row.RowId);
                    _drawing = GetDrawing(signalLineIds);
                    break;
                }
                case "P3dLineGroup":
                {
                    var p3dLineIds = _dlm.GetP3dLineGroupParts(row.RowId);
                    _drawing = GetDrawing(p3dLineIds);
                    break;
                }
                default:
                {
                    // Uses the drawing id of the first linked object. -1 marks a row with no
                    // linked object and leaves _drawing null.
                    var dwgId = _project.DataLinksManager.FindAcPpObjectIds(row.RowId).First?.Value.DwgId ?? -1;
                    if (dwgId == -1)
                    {
                        break;
                    }

                    _drawing = _project.GetProjectItem(dwgId) as PnPProjectDrawing;
                    break;
                }
            }
        }

        /// <summary>
        /// Collects the drawing id of each member's first linked object. For example, members in
        /// drawing 5 and 5 give {5} and that drawing is used. Members in 5 and 7 give {5, 7}, and a
        /// member with no link adds -1, so {5, -1} also yields null. An empty array gives an empty
        /// set and null.
        /// </summary>
        private PnPProjectDrawing GetDrawing(PnPRowIdArray array)
        {
            PnPProjectDrawing result = null;
            var dwgIdSet = new HashSet<int>();
            foreach (int item in array)
            {
                var dwgId = _dlm.FindAcPpObjectIds(item).First?.Value.DwgId ?? -1;
                dwgIdSet.Add(dwgId);
            }

            if (dwgIdSet.Count == 1)
            {
                var dwgId = dwgIdSet.First();
                if (dwgId != -1)
                {
                    result = _project.GetProjectItem(dwgId) as PnPProjectDrawing;
                }
            }

            return result;
        }

        /// <summary>
        /// When true, null results are passed to ConvertNullToObjectPropertyValue with the row and
        /// the property name, and its out value is discarded.
        /// </summary>
        public bool NullConvert { get; set; }

        /// <summary>
        /// Exceptions from the lookups are swallowed and turn into null. A name recognised as an
        /// extra property never falls through to project, drawing or row columns, even when its
        /// value is null.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                object result = null;
                var optionalPropertyType = ExtraPropertiesHandler.GetPropertyType(propertyName);
                if (optionalPropertyType != null)
                {
                    var propertyValue = default(object);
                    try
                    {
                        var doc = Core.Application.DocumentManager.MdiActiveDocument;
                        propertyValue =
                            ExtraPropertiesHandler.GetProperty(_project, doc, _row.RowId,
                                optionalPropertyType.Value);
                        // DBNull is normalised to null so the NullConvert step and callers see a
                        // single empty marker.
                        result = propertyValue == DBNull.Value ? null : propertyValue;
                    }
                    catch (Exception)
                    {
                        result = null;
                    }

                    // Runs even after a failed lookup, so a converted default can replace the null
                    // caused by an exception.
                    if (NullConvert)
                    {
                        result = DatabaseUtils.ConvertNullToObjectPropertyValue(result, _row, propertyName,
                            out _);
                    }
                }
                else
                {
                    try
                    {
                        // Project properties are checked before drawing properties, so a name
                        // present in both returns the project value.
                        if (_projectProperties.TryGetValue(propertyName, out var categorizedProperty))
                        {
                            if (categorizedProperty != null)
                            {
                                var projectProperty = _project
                                    .GetProjectPropertyMetadata(categorizedProperty.Category,
                                        categorizedProperty.Name);
                                if (projectProperty != null)
                                {
                                    result = _project.GetProjectPropertyValue(projectProperty);
                                }
                            }
                        }
                        else if (_drawingProperties.TryGetValue(propertyName, out categorizedProperty))
                        {
                            if (categorizedProperty != null)
                            {
                                if (_drawing != null)
                                {
                                    // The drawing's properties for the category are fetched again
                                    // on every access. Duplicate keys keep their first value.
                                    var properties = _project
                                        .GetDrawingProperties(_drawing.Guid, categorizedProperty.Category)
                                        .GroupBy(o => o.Key)
                                        .ToDictionary(o => o.Key, o => o.First().Value);
                                    if (properties.TryGetValue(categorizedProperty.Name, out var resultValue))
                                    {
                                        result = resultValue;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        result = null;
                    }

                    // Reached when the project or drawing lookup gave null, including a property
                    // that exists but holds null. Here NullConvert applies only to the row column
                    // value; project and drawing values are returned unconverted.
                    if (result == null && _row.Table.AllColumns.Contains(propertyName))
                    {
                        var rowValue = _row[propertyName];
                        var columnValue = rowValue == DBNull.Value ? null : rowValue;
                        result = columnValue;
                        if (NullConvert)
                        {
                            result = DatabaseUtils.ConvertNullToObjectPropertyValue(columnValue, _row, propertyName,
                                out _);
                        }
                    }
                }

                return result;
            }
        }
    }
}
