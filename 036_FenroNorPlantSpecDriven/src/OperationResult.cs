/*
 * Holds the outcome of an operation over drawings at three levels: one result per drawing, one per
 * project part, and an overall result with at most a P&ID part and a Piping part. Each drawing
 * records its affected objects as rows of a two-column DataTable and marks failed objects with a
 * row error. A drawing may also hold one exception for the drawing as a whole. The part and
 * overall results compute their flags and counts by walking the levels below on every call, so
 * they reflect all rows added so far.
 */
using System;
using System.Collections.Generic;
using System.Data;

using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven
{
    internal class OperationDrawingResult
    {
        private readonly string _dwgName;

        /// <summary>
        /// Set once any row is added as an error and never cleared. It keeps HasErrors true while
        /// the error details stay in the individual rows.
        /// </summary>
        private bool _objectsDataTableHasErrors;
        private DataTable _objectsDataTable = new DataTable();
        private readonly Exception _ex;

        public OperationDrawingResult(string dwgName) : this(dwgName, null) { }

        public OperationDrawingResult(string dwgName, Exception ex)
        {
            _dwgName = dwgName;
            _ex = ex;
            _objectsDataTable.Columns.Add("Object");
            _objectsDataTable.Columns.Add("Status");
        }

        internal string DwgName
        {
            get { return _dwgName; }
        }

        internal DataTable ObjectsData
        {
            get { return _objectsDataTable; }
        }

        internal bool HasErrors
        {
            // A drawing has errors either from a drawing-level exception or from any object row
            // that was added as an error.
            get { return _ex != null || _objectsDataTableHasErrors; }
        }
        internal bool HasChanges
        {
            // Counts every row, failed ones included, so a drawing with only failed rows still
            // reports changes.
            get { return _objectsDataTable.Rows.Count > 0; }
        }
        internal string ErrorDescription
        {
            get
            {
                if (_ex == null) return null;

                string errorDescription;
                // For a DataLinks exception, the error code as text is used instead of the
                // message.
                if (_ex is Autodesk.ProcessPower.DataLinks.DLException)
                    errorDescription = ((Autodesk.ProcessPower.DataLinks.DLException)_ex).ErrorCode.ToString();
                else
                    errorDescription = _ex.Message;

                return errorDescription;
            }
        }
        internal int ChangesCount
        {
            get 
            {
                int changesCnt = 0;
                foreach (DataRow dr in _objectsDataTable.Rows)
                {
                    // Rows with a row error are left out. With three rows of which one was added
                    // as an error, HasChanges is true but ChangesCount is 2.
                    if (!dr.HasErrors) changesCnt++;
                }
                return changesCnt;
            }
        }

        internal void AddObjectInfo(PlantObjectId objId, string status, bool isError)
        {
            DataRow objDr = _objectsDataTable.NewRow();
            if (isError)
            {
                // Setting RowError is what makes DataRow.HasErrors true for this row, which
                // ChangesCount relies on.
                objDr.RowError = status;
                _objectsDataTableHasErrors = true;
            }
            // Unplaced objects get an NPO suffix, so row 42 shows as "42" when placed and as "42
            // NPO" otherwise.
            objDr[0] = objId.IsPlaced ? objId.RowId.ToString() : String.Format("{0} NPO", objId.RowId);
            objDr[1] = status;

            _objectsDataTable.Rows.Add(objDr);
        }
    }

    internal class OperationProjectPartResult
    {
        private readonly ProjectPartType _partType;
        private readonly List<OperationDrawingResult> _dwgList = new List<OperationDrawingResult>();

        public OperationProjectPartResult(ProjectPartType partType)
        {
            _partType = partType;
        }

        internal ProjectPartType PartType
        {
            get { return _partType; }
        }

        internal List<OperationDrawingResult> DwgList
        {
            get { return _dwgList; }
        }

        internal bool HasErrors
        {
            get
            {
                // Returns true as soon as any drawing has errors; an empty list gives false.
                foreach (OperationDrawingResult ptr in _dwgList)
                {
                    if (ptr.HasErrors)
                        return true;
                }
                return false;
            }
        }
        internal bool HasChanges
        {
            get
            {
                foreach (OperationDrawingResult ptr in _dwgList)
                {
                    if (ptr.HasChanges)
                        return true;
                }
                return false;
            }
        }
        internal int ChangesCount
        {
            get
            {
                int changesCnt = 0;
                // Sums the error-free row counts of all drawings in this part.
                foreach (OperationDrawingResult ptr in _dwgList)
                {
                    changesCnt += ptr.ChangesCount;
                }
                return changesCnt;
            }
        }

        internal void AddDrawingInfo(OperationDrawingResult dwg)
        {
            _dwgList.Add(dwg);
        }
    }

    internal class OperationResult
    {
        /// <summary>The result of one part: the P&amp;ID or the Piping result, by its part type.</summary>
        public OperationResult(OperationProjectPartResult partResult)
            : this(partResult?.PartType == ProjectPartType.Piping ? null : partResult, partResult?.PartType == ProjectPartType.Piping ? partResult : null)
        {
        }

        /// <summary>
        /// Either part may be null, and HasChanges and ChangesCount treat a null part as absent.
        /// </summary>
        public OperationResult(OperationProjectPartResult pidResult, OperationProjectPartResult p3dResult)
        {
            _pidResult = pidResult;
            _p3dResult = p3dResult;
        }

        internal OperationProjectPartResult PidResult
        {
            get { return _pidResult; }
        }
        internal OperationProjectPartResult P3dResult
        {
            get { return _p3dResult; }
        }

        private readonly OperationProjectPartResult _pidResult;
        private readonly OperationProjectPartResult _p3dResult;
        internal bool HasChanges
        {
            get
            {
                if (_pidResult != null && _pidResult.HasChanges) return true;
                if (_p3dResult != null && _p3dResult.HasChanges) return true;
                return false;
            }
        }
        internal int ChangesCount
        {
            get
            {
                int changesCnt = 0;
                // Skipping parts without changes does not alter the sum, since a part with no rows
                // counts zero anyway.
                if (_pidResult != null && _pidResult.HasChanges)
                {
                    changesCnt += _pidResult.ChangesCount;
                }
                if (_p3dResult != null && _p3dResult.HasChanges)
                {
                    changesCnt += _p3dResult.ChangesCount;
                }
                return changesCnt;
            }
        }
    }
}
