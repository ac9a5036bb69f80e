/*
 * A distinct exception type with the four standard constructors, so callers can catch it
 * separately from other exceptions.
 */
using System;
using System.Runtime.Serialization;

namespace FenroNor.PlantSyncCommon
{
    [Serializable()]
    public class PlantSyncException : Exception
    {
        public PlantSyncException()
            : base()
        { }

        public PlantSyncException(string message)
            : base(message)
        { }

        public PlantSyncException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Used by runtime serialization to rebuild the exception, as the Serializable attribute
        /// requires.
        /// </summary>
        protected PlantSyncException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

    }
}
