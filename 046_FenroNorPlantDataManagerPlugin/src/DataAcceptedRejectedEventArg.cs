/*
 * Carries event data for an accept or reject of table rows: the operation plus the row ids it
 * covers, copied into a list the instance owns and exposes through RowIds.
 */
using System.Collections.Generic;
using System;

namespace FenroNor.PlantDataManagerPlugin
{
    internal class DataAcceptedRejectedEventArg : EventArgs
    {
        internal enum OperationType
        {
            Accept,
            Reject
        };

        private readonly List<int> m_rowIds = new List<int>();
        private readonly OperationType m_opType;

        public DataAcceptedRejectedEventArg(OperationType opType, IEnumerable<int> rowIds)
        {
            m_opType = opType;
            m_rowIds.AddRange(rowIds);
        }

        /// <summary>
        /// Sets no operation, so Operation reads the enum default value, which is Accept, the first
        /// member.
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
