/*
 * Names related classes as string constants whose values equal their identifiers. Singular and
 * plural forms (Nozzle, Nozzles) and different casings (InLineAssets, InlineInstruments) are
 * separate values, so exact matches depend on using the right constant.
 */
namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class RelatedClasses
    {
        public const string PipeLines = "PipeLines";
        public const string SignalLines = "SignalLines";

        public const string PipeLineGroup = "PipeLineGroup";
        public const string SignalLineGroup = "SignalLineGroup";

        public const string InLineAssets = "InLineAssets";
        public const string InlineInstruments = "InlineInstruments";
        public const string Nozzles = "Nozzles";
        public const string Equipment = "Equipment";

        public const string ControlValve = "ControlValve";
        public const string Actuators = "Actuators";

        public const string Nozzle = "Nozzle";

        public const string PipeRunComponent = "PipeRunComponent";

        public const string P3dLineGroup = "P3dLineGroup";

        public const string Fasteners = "Fasteners";

        public const string PipeBendGroup = "PipeBendGroup";
    }
}
