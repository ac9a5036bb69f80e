/*
 * Event arguments naming the row ids that an accept or reject operation touched. The constructors
 * copy the given ids into the event's own list, and the properties expose that list and the
 * operation.
 */
using System;
using System.Collections.Generic;

namespace FenroNor.PlantDataManagerPlugin
{
    class DataAcceptedRejectedEventArg : EventArgs
    {
        internal enum OperationType
        {
            Accept,
            Reject,
            Undefined
        }

        private readonly OperationType m_opType;
        private readonly List<int> m_rowIds = new List<int>();

        public DataAcceptedRejectedEventArg(OperationType opType, IEnumerable<int> rowIds)
        {
            m_opType = opType;
            m_rowIds.AddRange(rowIds);
        }

        /// <summary>
        /// Single-row form: the operation is never set, so Operation keeps the enum's default
        /// value, Accept.
        /// </summary>
        public DataAcceptedRejectedEventArg(int rowId)
        {
            m_rowIds.Add(rowId);
        }

        public List<int> RowIds
        {
            get { return m_rowIds; }
        }

        public OperationType Operation
        {
            get { return m_opType; }
        }
    }
}
