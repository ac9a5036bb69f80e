using System;
using System.Collections.Generic;
using System.Linq;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Thrown when a configuration item is not valid. Either carries one message or collects
    /// several <see cref="ValidationExceptionInfo"/>s (one per failed field); the message then
    /// lists them all, one a line.
    /// </summary>
    [Serializable]
    public class ValidationException : Exception
    {
        #region Fields

        private readonly List<ValidationExceptionInfo> _validationExceptionInfos = new List<ValidationExceptionInfo>();

        #endregion

        #region Constructors

        public ValidationException()
        {
        }

        public ValidationException(string message) : base(message)
        {
        }

        public ValidationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion

        #region Properties

        /// <summary>The collected failures.</summary>
        public List<ValidationExceptionInfo> ValidationExceptionInfos => _validationExceptionInfos;

        /// <summary>
        /// The given message, followed by the user messages of all collected failures.
        /// </summary>
        public override string Message
        {
            get
            {
                if (_validationExceptionInfos.Count == 0)
                {
                    return base.Message;
                }
                IEnumerable<string> lines = _validationExceptionInfos.Select(i => i.UserErrorMessage);
                return string.Join(Environment.NewLine, lines);
            }
        }

        #endregion

        #region Public methods

        /// <summary>Adds one failure.</summary>
        public void AddValidationExceptionInfo(ValidationExceptionInfo info)
        {
            if (info != null)
            {
                _validationExceptionInfos.Add(info);
            }
        }

        #endregion
    }
}
