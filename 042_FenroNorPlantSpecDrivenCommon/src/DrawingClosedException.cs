using System;
using System.Runtime.Serialization;

namespace FenroNor.PlantSpecDrivenCommon
{
    /// <summary>
    /// Serializable so it can cross application domain or remoting boundaries with its message
    /// intact.
    /// </summary>
    [Serializable()]
    public class DrawingClosedException : Exception
    {
        public DrawingClosedException() : base() { }
        public DrawingClosedException(string message) : base(message) { }
        public DrawingClosedException(string message, Exception inner) : base(message, inner) { }

        // Constructor needed for serialization 
        // when exception propagates from a remoting server to the client.
        protected DrawingClosedException(SerializationInfo info,
            StreamingContext context) : base(info, context)
        { }
    }
}
