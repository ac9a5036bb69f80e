/*
 * Lists the kinds of failure or notice an AcPlantException carries; NoErrorType is declared first,
 * so it is the value 0 and the default of any unset ErrorType field.
 */
namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// What went wrong, as carried by <see cref="AcPlantException"/>.
    /// </summary>
    public enum ErrorType
    {
        NoErrorType,
        ClassDefinitionNotFound,
        ClassDefinitionColumnNotFound,
        ConfigParseFailed,
        ConfigRuleMultipleDefinations,
        IllegalOperation,
        InvalidExpression,
        InvalidRelationshipClass,
        InvalidSpecDrivenNPOsRelationship,
        TagNotSetBeforeCreatingLogicalObject,
        ViewData,
        WarningMessage,
        Info,
        NotUniqueTagDialog,
        TagFormatMalformed
    }
}
