namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// One validation failure: the field that failed and the message why.
    /// </summary>
    public class ValidationExceptionInfo
    {
        #region Constructors

        public ValidationExceptionInfo(string fieldName, string message)
        {
            FieldName = fieldName;
            Message = message;
        }

        #endregion

        #region Properties

        /// <summary>The (localized) name of the field that failed.</summary>
        public string FieldName { get; }

        /// <summary>Why it failed.</summary>
        public string Message { get; }

        /// <summary>The text shown to the user: "field: message".</summary>
        public string UserErrorMessage => string.IsNullOrEmpty(FieldName) ? Message : FieldName + ": " + Message;

        #endregion
    }
}
