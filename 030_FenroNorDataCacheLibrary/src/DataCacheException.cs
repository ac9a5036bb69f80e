/*
 * Exception type that DataCache uses to wrap load failures and report unsupported cache versions
 * with resource-based messages.
 */
using System;

namespace FenroNor.DataCacheLibrary
{
    [Serializable]
    public class DataCacheException : Exception
    {
        public DataCacheException()
        {
        }

        public DataCacheException(string message) : base(message)
        {
        }

        public DataCacheException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
