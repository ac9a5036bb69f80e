/*
 * Exception carrying a PSDErrorType and a silent flag alongside the usual message and inner
 * exception. Every constructor accepts the flag and defaults it to false, and only three of them
 * also set the error type.
 */
using FenroNor.PlantProjectConfig.Utilities;
using System;
using System.Diagnostics.CodeAnalysis;

namespace FenroNor.PlantProjectConfig.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.ReliabilityName", "CA2240:ImplementISerializableCorrectly")]
    public class PSDException : Exception
    {
        private readonly PSDErrorType _errorType;
        /// <summary>
        /// The flag is only stored and exposed through IsMarkedAsSilent. What a silent error means
        /// is decided by whoever catches it.
        /// </summary>
        private readonly bool _isMarkedAsSilent;

        public PSDException(PSDErrorType errorType, bool markAsSilent = false)
        {
            _errorType = errorType;
            _isMarkedAsSilent = markAsSilent;
        }

        public PSDException(string message, PSDErrorType errorType, bool markAsSilent = false)
            : base(message)
        {
            _errorType = errorType;
            _isMarkedAsSilent = markAsSilent;
        }

        public PSDException(string message, Exception inner, PSDErrorType errorType, bool markAsSilent = false)
            : base(message, inner)
        {
            _errorType = errorType;
            _isMarkedAsSilent = markAsSilent;
        }

        /// <summary>
        /// Constructors without a PSDErrorType leave ErrorType at the enum's default value.
        /// </summary>
        public PSDException(bool markAsSilent = false)
        {
            _isMarkedAsSilent = markAsSilent;
        }

        public PSDException(string message, bool markAsSilent = false)
            : base(message)
        {
            _isMarkedAsSilent = markAsSilent;
        }

        public PSDException(string message, Exception inner, bool markAsSilent = false)
            : base(message, inner)
        {
            _isMarkedAsSilent = markAsSilent;
        }

        public PSDErrorType ErrorType
        {
            get { return _errorType; }
        }

        public bool IsMarkedAsSilent
        {
            get { return _isMarkedAsSilent; }
        }
    }
}
