using System;
using System.ComponentModel;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums
{
    /// <summary>
    /// Converts <see cref="QueryType"/> values to and from their names for property grids and
    /// settings files.
    /// </summary>
    public class QueryTypeConverter : EnumConverter
    {
        public QueryTypeConverter() : base(typeof(QueryType))
        {
        }

        public QueryTypeConverter(Type type) : base(type)
        {
        }
    }
}
