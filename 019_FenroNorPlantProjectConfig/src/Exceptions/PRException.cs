/*
 * Exception that can carry an ErrorType alongside the usual message and inner exception.
 */
using FenroNor.PlantProjectConfig.Utilities;
using System;
using System.Diagnostics.CodeAnalysis;

namespace FenroNor.PlantProjectConfig.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.ReliabilityName", "CA2240:ImplementISerializableCorrectly")]
    public class PRException : Exception
    {
        /// <summary>
        /// Set only by the two constructors that take an ErrorType. The others leave the enum's
        /// default value, so an explicit default cannot be told apart from an unspecified one.
        /// </summary>
        private readonly ErrorType _errorType;

        public PRException()
        {
        }

        public PRException(ErrorType errorType)
        {
            _errorType = errorType;
        }

        public PRException(string message)
            : base(message)
        {
        }

        public PRException(ErrorType errorType, string message)
            : base(message)
        {
            _errorType = errorType;
        }

        public PRException(string message, Exception inner)
            : base(message, inner)
        {
        }

        public ErrorType ErrorType
        {
            get { return _errorType; }
        }
    }
}
