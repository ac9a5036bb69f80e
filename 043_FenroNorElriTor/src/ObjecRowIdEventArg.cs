/*
 * Event arguments that carry an object row id and a P3D flag; both are fixed in the constructor
 * and only exposed through read-only properties.
 */
using System;

namespace FenroNor.ElriTor
{
    public class ObjecRowIdEventArg : EventArgs
    {
        private readonly int _rowId;
        private readonly bool _isP3D = false;

        /// <summary>
        /// constructor with rowId
        /// </summary>
        public ObjecRowIdEventArg(int rowId, bool isP3D)
        {
            this._rowId = rowId;
            this._isP3D = isP3D;
        }

        public int RowId
        {
            get { return _rowId; }
        }

        public bool IsP3D
        {
            get { return _isP3D; }
        }
    }
}
