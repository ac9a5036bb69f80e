/*
 * Holds a legend's state and the text shown for it: a description set explicitly takes priority,
 * and otherwise the text is picked from the status. A failure shows the stored exception's message
 * when there is one. Assigning Error also switches the status to Fail, so setting Error alone is
 * enough to report a failure.
 */
using FenroNor.PlantToolResources.Resources;
using System;

namespace FenroNor.PluginUtils.Legend
{
    public class DataLegendStatus
    {
        private Status _status;
        private Exception _error;
        private string _description;

        public string Description
        {
            get
            {
                // An empty string counts as unset, so assigning "" brings back the status-based
                // text.
                if (!string.IsNullOrEmpty(_description)) return _description;
                switch (_status)
                {
                    case Status.NotInitialized:
                        return PlantToolsResources.LegendStatus_NotInitialized;
                    case Status.Success:
                        return PlantToolsResources.LegendStatus_Active;
                    case Status.Disabled:
                        return PlantToolsResources.LegendStatus_Disabled;
                    case Status.Fail:
                        return _error == null ? PlantToolsResources.LegendStatus_Failed : _error.Message;
                    default:
                        // Thrown for any Status value not handled above, for example an integer
                        // cast to Status.
                        throw new ArgumentOutOfRangeException();
                }
            }
            set { _description = value; }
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
                Status = Status.Fail;
            }
        }
    }
}
