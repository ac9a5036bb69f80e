/*
 * Keeps a configuration's state plus an optional exception and turns them into localized display
 * text through Description. Setting Error also forces Status to Fail, so Description then shows
 * the exception's message. A Fail status with no stored error falls back to the generic failed
 * text. Setting Status afterwards does not clear the stored error.
 */
using System;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDrivenCommon
{
    public class ConfigurationStatus
    {
        private Status _status;
        private Exception _error;

        public string Description
        {
            get
            {
                switch (_status)
                {
                    case Status.NotInitialized:
                        return PlantToolsResources.LinkStatus_NotInitialized;
                    case Status.Success:
                        return PlantToolsResources.LinkStatus_Active;
                    case Status.Disabled:
                        return PlantToolsResources.LinkStatus_Disabled;
                    case Status.Fail:
                        if (_error == null)
                        {
                            return PlantToolsResources.LinkStatus_Failed;
                        }
                        return _error.Message;
                }
                // Reached only for a Status value outside the four cases handled above, such as an
                // integer cast to Status.
                throw new ArgumentOutOfRangeException();
            }
        }

        public Status Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public Exception Error
        {
            get { return _error; }
            set
            {
                _error = value;
                // This assignment goes through the Status property, so Description switches to the
                // error message at once.
                Status = Status.Fail;
            }
        }
    }
}
