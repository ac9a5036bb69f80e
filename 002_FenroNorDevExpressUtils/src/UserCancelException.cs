using System;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// Thrown when the user cancels an operation in a dialog; callers catch it to stop quietly.
    /// </summary>
    public class UserCancelException : Exception
    {
        public UserCancelException()
        {
        }

        public UserCancelException(string message) : base(message)
        {
        }
    }
}
