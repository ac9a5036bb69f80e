/*
 * Holds the private types that TreeDataModel uses to describe model changes and to cache per-class
 * evaluators. The event-info classes record a row id, an object kind from one of the two enums,
 * and one or more drawing ids for a changed P3D or P&ID object or relationship, and render them as
 * text for logging. PaletteSettingsCache keeps one expression evaluator and one filter evaluator
 * per class name, and rebuilds an entry when the text asked for differs from the cached one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Threading;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using Autodesk.AutoCAD.Geometry;
using log4net;
using Autodesk.AutoCAD.ApplicationServices.Core;
using FenroNor.PlantToolLogger;
using FenroNor.PlantSpecDrivenCommon;

namespace FenroNor.PlantSpecDriven.Tree {
    /// <summary>
    /// Constructs and maintains the data and graphical models that comprise a Spec-Driven P3D model.
    /// </summary>
    internal partial class TreeDataModel : IDisposable {
        enum P3dObjectType {
            Other,
            PipeRunComponent,
            P3DLineGroup,
            Equipment,
            Nozzle
        }

        enum PidObjectType {
            Other,
            PipeLineGroup,
            PipeLineSegment,
            InlineAsset,
            InlineInstrument,
            Equipment,
            Nozzle,
            None
        }

        private partial class P3dLineGroupEventInfo : EventInfo {
            /// <summary>
            /// The text holds the base text, the row id, the DwgIds list itself, then its count (0
            /// when null) and its comma-joined ids (null when there is no list).
            /// </summary>
            public override string ToString() {
                return string.Format("{0}, <{1}>, <{2}> ({3}, <{4}>)", base.ToString(), RowId,
                    DwgIds, DwgIds?.Count ?? 0, DwgIds != null ? string.Join(", ", DwgIds) : null);
            }
        }

        private class P3dObjectEventInfo : EventInfo {
            public readonly int RowId;
            public readonly P3dObjectType ObjType;
            public readonly int DwgId;
            /// <summary>
            /// This is the only field that is not readonly, so it can be filled in after
            /// construction, and ToString shows its current value.
            /// </summary>
            public PlantObjectId CorrespondingPIDObject;

            /// <summary>
            /// With no drawing id given, DwgId becomes -1, which ToString then prints as the
            /// drawing id.
            /// </summary>
            public P3dObjectEventInfo(int rowId, P3dObjectType objType) {
                RowId = rowId;
                ObjType = objType;
                DwgId = -1;
            }

            public P3dObjectEventInfo(int rowId, P3dObjectType objType, int dwgId) {
                RowId = rowId;
                ObjType = objType;
                DwgId = dwgId;
            }

            public override string ToString() {
                return $"{base.ToString()}, <{RowId}>, <{ObjType}>, <{DwgId}>, <{CorrespondingPIDObject}>";
            }
        }

        private class PaletteSettingsCache {
            private static ILog Log => LogHelper.Log();
            
            /// <summary>
            /// A class name maps to at most one evaluator, and it is reused only while its
            /// expression text is unchanged. For example, if "Pipe" is cached with "A+B" and "A*B"
            /// is asked for, the old entry is removed and a new evaluator is stored, so a later
            /// call with "A*B" reuses it. clsDef must be non-null because its Name is read first.
            /// </summary>
            internal CalculatedExpressionEvaluator GetExpressionEvaluator(IClassDefinition clsDef,
                string expression) {
                CalculatedExpressionEvaluator e = null;
                if (
                    _expressionDict.ContainsKey(clsDef.Name)) {
                    e = _expressionDict[clsDef.Name];
                    // The string inequality is ordinal and case-sensitive, so a change in letter
                    // case alone forces a rebuild.
                    if (e.Expression != expression) {
                        _expressionDict.Remove(clsDef.Name);
                        e = null;
                    }
                }

                if (e is null) {
                    e = new CalculatedExpressionEvaluator(clsDef, expression);
                    _expressionDict.Add(clsDef.Name, e);
                }

                return e;
            }

            /// <summary>
            /// This follows the same reuse-or-replace rule as GetExpressionEvaluator, but the
            /// evaluator is built from the filter text alone, and clsDef serves only as the
            /// dictionary key.
            /// </summary>
            internal ClassFilterEvaluator GetFilterEvaluator(IClassDefinition clsDef, string filter) {
                ClassFilterEvaluator e = null;
                if (_filterDict.ContainsKey(clsDef.Name)) {
                    e = _filterDict[clsDef.Name];
                    if (e.Filter != filter) {
                        _filterDict.Remove(clsDef.Name);
                        e = null;
                    }
                }

                if (e is null) {
                    e = new ClassFilterEvaluator(filter);
                    _filterDict.Add(clsDef.Name, e);
                }

                return e;
            }

            /// <summary>
            /// After clearing, the next request for each class builds a fresh evaluator.
            /// </summary>
            internal void ClearCache() {
                _expressionDict.Clear();
                _filterDict.Clear();
            }

            /// <summary>
            /// The key is the class name, not the definition instance, so different definitions
            /// with the same name share one entry.
            /// </summary>
            private readonly Dictionary<string, CalculatedExpressionEvaluator> _expressionDict =
                new Dictionary<string, CalculatedExpressionEvaluator>();

            private readonly Dictionary<string, ClassFilterEvaluator> _filterDict =
                new Dictionary<string, ClassFilterEvaluator>();
        }

        private class PidObjectEventInfo : EventInfo {
            public int RowId;
            public PidObjectType ObjType;
            public int DwgId;

            public PidObjectEventInfo(int rowId, PidObjectType objType, int dwgId) {
                RowId = rowId;
                ObjType = objType;
                DwgId = dwgId;
            }

            public override string ToString() {
                return $"{base.ToString()}, <{RowId}>, <{ObjType}>, <{DwgId}>";
            }
        }

        private class PidPipeLineGroupEventInfo : EventInfo {
            public int RowId;
            public PidObjectType ObjType;
            public List<int> DwgIds;

            /// <summary>
            /// The text holds the same parts as the P3D line-group text, plus the object kind after
            /// the row id.
            /// </summary>
            public override string ToString() {
                return string.Format("{0}, <{1}>, <{2}>, <{3}> ({4}, <{5}>)", base.ToString(), RowId, ObjType,
                    DwgIds, DwgIds?.Count ?? 0, DwgIds != null ? string.Join(", ", DwgIds) : null);
            }
        }

        private class PidRelationshipEventInfo : EventInfo {
            public int RowId1;
            public PidObjectType ObjType1;
            public int RowId2;
            public PidObjectType ObjType2;
            public int DwgId;

            public override string ToString() {
                return $"{base.ToString()}, <{RowId1}>, <{ObjType1}>, <{RowId2}>, <{ObjType2}>, <{DwgId}>";
            }
        }

        delegate void HandleObjectLocationChangedDelegate(ObjectLocationEventArgs e);
    }
}
