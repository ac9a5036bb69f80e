/*
 * Contract that returns SL values, given whether the input has a header row.
 */
using System.Collections.Generic;

namespace FenroNor.PlantProjectSetup.ImportExport
{
    internal interface ISLReader
    {
        List<SLValue> ReadValues(bool hasHeaderRow);
    }
}
