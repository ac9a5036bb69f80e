/*
 * Numeric error codes for data manager failures; None is zero, so an unset field of this type
 * means no error.
 */
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantDataManagerCommon
{
    public enum PDMErrorType
    {
        /// <summary>
        /// The explicit values stay fixed if new members are added, which matters wherever codes
        /// are stored or compared as integers.
        /// </summary>
        None = 0,
        InvalidProjectVersion = 1,
        TagAlreadyInUse = 2,
        TagValueNotAcceptableForPipeLineGroup = 3,
        FailedToLoadProject = 4,
        FileAccessconflict = 5,
        FileNotFound = 6,
        Exception_ReadOnly = 7,
        Exception_Range = 8,
        PDMNoPropertiesFound = 9,
        PDMDataCacheVersionisUnsupported = 10,
        PDMDataCacheVersionisOld = 11,
        PDMDataCacheVersionisMissing = 12,
        PDMDataCacheVersionisDifferent = 13,
        PDMCacheNotFound = 14,
        NoProjectSpecified = 15,
        InvalidVersion = 16,
        ERR_NOTIFICATION_VALUE_NOT_SENT = 17,
        ERR_ERROR_CELL_VALUE_NOT_SET = 18,
        DATACACHE_GENERAL_ERROR = 19
    }


}
