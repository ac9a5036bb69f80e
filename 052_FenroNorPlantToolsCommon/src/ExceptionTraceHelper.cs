using System;
using System.Collections.Generic;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Builds a readable text from an exception and its inner exceptions, for message boxes and logs.
    /// </summary>
    public static class ExceptionTraceHelper
    {
        /// <summary>
        /// The messages of <paramref name="exception"/> and its inner exceptions (at most
        /// <paramref name="maxDepth"/> of them, all when 0 or less), joined by <paramref name="separator"/>.
        /// With <paramref name="skipRepeated"/> a message equal to the one before it is left out.
        /// </summary>
        public static string GetExceptionMessages(Exception exception, string separator, int maxDepth = 0, bool skipRepeated = false)
        {
            var messages = new List<string>();
            for (Exception ex = exception; ex != null && (maxDepth <= 0 || messages.Count < maxDepth); ex = ex.InnerException)
            {
                string message = ex.Message;
                if (string.IsNullOrEmpty(message))
                {
                    continue;
                }
                if (skipRepeated && messages.Count > 0 && messages[messages.Count - 1] == message)
                {
                    continue;
                }
                messages.Add(message);
            }
            return string.Join(separator ?? Environment.NewLine, messages);
        }
    }
}
