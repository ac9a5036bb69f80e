/*
 * Declares private helper types for the tree data model: enums that classify P3d and Pid objects,
 * a delegate for object location changes, event payload classes that carry row ids, object kinds
 * and drawing ids, and a cache of expression and filter evaluators keyed by class name. The cache
 * keeps at most one evaluator of each kind per class name and rebuilds it whenever the requested
 * text differs from the cached one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.EditorInput;
using log4net;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeDataModel : IDisposable
    {
        private enum P3dObjectType
        {
            Other,
            PipeRunComponent,
            P3DLineGroup,
            Equipment,
            Nozzle
        }

        private enum PidObjectType
        {
            Other,
            PipeLineGroup,
            PipeLineSegment,
            InlineAsset,
            InlineInstrument,
            Equipment,
            Nozzle,
            None,
        }

        private delegate void HandleObjectLocationChangedDelegate(
            ObjectLocationEventArgs e);

        /// <summary>
        /// Because entries are keyed only by class name, asking for two different texts on the same
        /// class in turn rebuilds the evaluator on each call.
        /// </summary>
        private class PaletteSettingsCache
        {
            private readonly Dictionary<string, CalculatedExpressionEvaluator>
                _expressionDict = new Dictionary<string, CalculatedExpressionEvaluator>();

            private readonly Dictionary<string, ClassFilterEvaluator>
                _filterDict = new Dictionary<string, ClassFilterEvaluator>();

            private static ILog Log => LogHelper.Log();

            /// <summary>
            /// Returns the cached evaluator when its Expression equals the requested text,
            /// otherwise builds and stores a new one; for example, a cached "A+B" for a class is
            /// discarded when "A*B" is requested. A null clsDef throws when its Name is read.
            /// </summary>
            internal CalculatedExpressionEvaluator GetExpressionEvaluator(
                IClassDefinition clsDef, string expression)
            {
                CalculatedExpressionEvaluator r = null;

                if (_expressionDict.ContainsKey(clsDef.Name))
                {
                    r = _expressionDict[clsDef.Name];

                    if (r.Expression != expression)
                    {
                        // The stale entry must be removed first, since Dictionary.Add throws on a
                        // key that is already present.
                        _expressionDict.Remove(clsDef.Name);
                        r = null;
                    }
                }

                if (r == null)
                {
                    r = new CalculatedExpressionEvaluator(clsDef,
                        expression);
                    _expressionDict.Add(clsDef.Name, r);
                }

                return r;
            }

            /// <summary>
            /// The class definition serves only as the cache key here; the evaluator is built from
            /// the filter text alone.
            /// </summary>
            internal ClassFilterEvaluator GetFilterEvaluator(
                IClassDefinition clsDef, string filter)
            {
                ClassFilterEvaluator r = null;

                if (_filterDict.ContainsKey(clsDef.Name))
                {
                    r = _filterDict[clsDef.Name];

                    if (r.Filter != filter)
                    {
                        _filterDict.Remove(clsDef.Name);
                        r = null;
                    }
                }

                if (r == null)
                {
                    r = new ClassFilterEvaluator(filter);
                    _filterDict.Add(clsDef.Name, r);
                }

                return r;
            }

            /// <summary>
            /// After clearing, the next request for any class constructs a fresh evaluator.
            /// </summary>
            internal void ClearCache()
            {
                _expressionDict.Clear();
                _filterDict.Clear();
            }
        }

        /// <summary>
        /// Row id, object kind and drawing id are fixed at construction, while
        /// CorrespondingPIDObject stays writable so it can be filled in afterwards.
        /// </summary>
        private class P3dObjectEventInfo : EventInfo
        {
            public readonly int RowId;
            public readonly P3dObjectType ObjType;
            public readonly int DwgId;

            public PlantObjectId CorrespondingPIDObject;

            public P3dObjectEventInfo(int rowId, P3dObjectType objType)
            {
                RowId = rowId;
                ObjType = objType;
                // -1 marks that no drawing id was supplied.
                DwgId = -1;
            }

            public P3dObjectEventInfo(int rowId, P3dObjectType objType, int dwgId)
            {
                RowId = rowId;
                ObjType = objType;
                DwgId = dwgId;
            }

            /// <summary>
            /// Each field is appended in angle brackets after the base text, with
            /// CorrespondingPIDObject printed even when it is unset.
            /// </summary>
            public override string ToString()
            {
                return $"{base.ToString()}, " +
                       $"<{RowId}>, " +
                       $"<{ObjType}>, " +
                       $"<{DwgId}>, " +
                       $"<{CorrespondingPIDObject}>";
            }
        }

        private class PidObjectEventInfo : EventInfo
        {
            public int RowId;
            public PidObjectType ObjType;
            public int DwgId;

            public PidObjectEventInfo(int rowId, PidObjectType objType, int dwgId)
            {
                RowId = rowId;
                ObjType = objType;
                DwgId = dwgId;
            }

            public override string ToString()
            {
                return $"{base.ToString()}, " +
                       $"<{RowId}>, " +
                       $"<{ObjType}>, " +
                       $"<{DwgId}>";
            }
        }

        /// <summary>
        /// Carries several drawing ids for one row; there is no constructor, so the fields are set
        /// directly, and DwgIds may be null.
        /// </summary>
        private class PidPipeLineGroupEventInfo : EventInfo
        {
            public int RowId;
            public PidObjectType ObjType;
            public List<int> DwgIds;

            public override string ToString()
            {
                return $"{base.ToString()}, " +
                       $"<{RowId}>, " +
                       $"<{ObjType}>, " +
                       $"<{DwgIds}> ({DwgIds?.Count ?? 0}, " +
                       $"<{(DwgIds != null ? string.Join(", ", DwgIds.ToArray()) : null)}>)";
            }
        }

        /// <summary>
        /// Describes a pair of Pid rows, each with its own object kind, that share a single drawing
        /// id.
        /// </summary>
        private class PidRelationshipEventInfo : EventInfo
        {
            public int RowId1;
            public PidObjectType ObjType1;
            public int RowId2;
            public PidObjectType ObjType2;
            public int DwgId;

            public override string ToString()
            {
                return $"{base.ToString()}, " +
                       $"<{RowId1}>, " +
                       $"<{ObjType1}>, " +
                       $"<{RowId2}>, " +
                       $"<{ObjType2}>, " +
                       $"<{DwgId}>";
            }
        }
    }
}
