/*
 * Extension giving an exception's message, falling back to a DLException's error code when the
 * message is empty.
 */
using System;

using Autodesk.ProcessPower.DataLinks;

namespace FenroNor.PlantSpecDriven.Utils;

/// <summary>
/// Helper class for exception messages.
/// </summary>
public static class ExceptionHelper
{
    public static string GetExceptionMessage ( this Exception ex )
    {
        var exceptionMessage = ex.Message;
        // A non-DLException with an empty or null message returns that value unchanged.
        if ( string.IsNullOrEmpty ( exceptionMessage ) && ex is DLException dlEx )
        {
           exceptionMessage = dlEx.ErrorCode.ToString();
        }

        return exceptionMessage;
    }
}
