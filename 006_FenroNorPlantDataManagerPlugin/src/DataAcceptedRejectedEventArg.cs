using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using StringTable = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// Carries the operation and the affected row ids for accept or reject notifications on data
    /// rows.
    /// </summary>
    internal class DataAcceptedRejectedEventArg : EventArgs
	{

		#region Public Nested Classes

		/// <summary>
		///The operation on the row
		/// </summary>
		internal enum OperationType
		{
			Accept,
			Reject
		}

		#endregion

		#region Constructor
		/// <summary>
		/// Constructor to create an instance of the DataAcceptedRejectedEventArg
		/// </summary>
		/// <param name="opType">The operation performed on the rows</param>
		/// <param name="rowIds">The row ids on which the accept/reject operations performed</param>
		public DataAcceptedRejectedEventArg(OperationType opType, IEnumerable<int> rowIds)
		{
			m_opType = opType;
			// The ids are copied into an internal list, so later changes to the caller's sequence
			// do not affect this instance.
			m_rowIds.AddRange(rowIds);
		}

		/// <summary>
		/// Constructor to create an instance of the DataAcceptedRejectedEventArg
		/// </summary>
		/// <param name="rowId">The row id on which the accept/reject operations performed</param>
		public DataAcceptedRejectedEventArg(int rowId)
		{
			// The operation is not set here, so it keeps the enum default, Accept.
			m_rowIds.Add(rowId);
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the row ids on which the accept/reject operations performed
		/// </summary>
		public List<int> RowIds
		{
			get
			{
				// The live list is returned, so handlers that modify it change what later handlers
				// see.
				return m_rowIds;
			}

		}

		/// <summary>
		/// Operation type for the rows
		/// </summary>
		public OperationType Operation
		{
			get
			{
				return m_opType;
			}

		}

		#endregion

		#region Private Members
		private readonly OperationType m_opType;
		private readonly List<int> m_rowIds = new List<int>();

		#endregion
	}
}
