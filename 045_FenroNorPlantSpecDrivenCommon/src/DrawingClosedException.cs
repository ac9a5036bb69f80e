/*
 * Exception type marked serializable that carries an optional message and inner exception. Its
 * protected constructor rebuilds an instance from serialization data during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace FenroNor.PlantSpecDrivenCommon
{
    [Serializable]
    public class DrawingClosedException : Exception
    {
        public DrawingClosedException()
        {
        }

        public DrawingClosedException( string message ) : base( message )
        {
        }

        public DrawingClosedException( string message, Exception inner ) : base( message, inner )
        {
        }

        [Obsolete( "Obsolete" )]
        protected DrawingClosedException( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
        }
    }
}
