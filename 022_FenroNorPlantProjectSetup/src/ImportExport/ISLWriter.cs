/*
 * Contract that writes a supplied list of SL values to an output.
 */
using System.Collections.Generic;

namespace FenroNor.PlantProjectSetup.ImportExport
{
    internal interface ISLWriter
    {
        void WriteValues(List<SLValue> values);
    }
}
