/*
 * Exception that carries the column names that broke the length limit, so
 * QueryColumnNameTooLongDialog can list them.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.PlantProjectConfig.Utilities;
using System;
using System.Collections.Generic;

namespace FenroNor.PlantReporter
{
    [Serializable()]
    internal class QueryColumnNameTooLongException : PRException
    {

        public List<string> OverlongColumnNames { get; }

        public QueryColumnNameTooLongException ( List<string> overlongColumnNames )
            : base ( "One or more class/property combinations exceed the 64 character limit." )
        {
            // Null becomes an empty list, so readers such as the dialog's String.Join never get
            // null.
            OverlongColumnNames = overlongColumnNames ?? new List<string> ();
        }

    }
}
