/*
 * Holds the state of a link: a Status, an optional error and an optional description. An explicit
 * description takes priority. Otherwise the text comes from the resources according to Status, and
 * Fail shows the error message when an error is set.
 */
using System;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PluginUtils.PlantLink
{
    public class DataLinkStatus
    {
        private Status _status;
        private Exception _error = null;
        private string _description = null;

        public string Description
        {
            get
            {
                if (!string.IsNullOrEmpty(_description))
                {
                    return _description;
                }

                switch (_status)
                {
                    case Status.NotInitialized:
                    {
                        return PlantToolsResources.LinkStatus_NotInitialized;
                    }
                    case Status.Success:
                    {
                        return PlantToolsResources.LinkStatus_Active;
                    }
                    case Status.Disabled:
                    {
                        return PlantToolsResources.LinkStatus_Disabled;
                    }
                    case Status.Fail:
                    {
                        if (_error == null)
                        {
                            return PlantToolsResources.LinkStatus_Failed;
                        }
                        return _error.Message;
                    }
                    default:
                        // Status values outside the four handled cases throw when Description is
                        // read.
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
            // Any assignment, null included, sets Status to Fail. A null error then makes
            // Description fall back to LinkStatus_Failed.
            set
            {
                _error = value;
                Status = Status.Fail;
            }
        }
    }
}
