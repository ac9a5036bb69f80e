/*
 * Exception type for this library that can carry a PDMErrorType along with the usual message and
 * inner exception. Constructors taking no error type leave ErrorType at the enum's default value,
 * and the serialization constructor restores only the base Exception state.
 */
using System;
using System.Runtime.Serialization;

namespace FenroNor.PlantDataManagerCommon
{
  [Serializable]
  public class PDMException : Exception
  {
    private PDMErrorType m_errorType;

    public PDMErrorType ErrorType
    {
      get { return m_errorType; }
    }

    public PDMException()
    {
    }

    public PDMException(PDMErrorType errorType)
    {
      m_errorType = errorType;
    }

    public PDMException(string message)
      : base(message)
    {
    }

    public PDMException(PDMErrorType errorType, string message)
      : base(message)
    {
      m_errorType = errorType;
    }

    public PDMException(string message, Exception inner)
      : base(message, inner)
    {
    }

    [Obsolete("Obsolete")]
    protected PDMException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
