/*
 * Defines a plain Exception subclass whose three constructors pass the message and cause straight
 * to Exception.
 */
using System;

namespace FenroNor.PlantLinkCommon
{
    [Serializable]
    public class PLException : Exception
    {
        public PLException() { }
        public PLException(string message) : base(message) { }
        /// <summary>
        /// The inner exception becomes InnerException, so the underlying failure is kept.
        /// </summary>
        public PLException(string message, Exception inner) : base(message, inner) { }
    }
}
