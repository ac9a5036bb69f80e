using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantDataManagerCommon
{
    /// <summary>
    /// Numeric values are explicit and stay fixed.
    /// </summary>
    public enum PDMErrorType
    {
        None = 0,
        InvalidProjectVersion = 1,
        TagAlreadyInUse = 2,
        TagValueNotAcceptableForPipeLineGroup = 3,
        FailedToLoadProject = 4,
        FileAccessconflict = 5
    }


}
