/*
 * Holds the state of one calculation: its current status, the status it had before being marked
 * Duplicate, an optional error and an optional description override. Description falls back to a
 * localized legend text for the status, or to the error message when the status is Fail. Assigning
 * Error always switches the status to Fail.
 */
using System;



namespace FenroNor.PluginUtils.Calculations
{
    public class CalculationStatusDetails
    {
        private CalculationStatus _status;
        private CalculationStatus _previousStatus;
        private Exception _error;
        private string _description;

        public string Description
        {
            get
            {
                // A non-empty explicit description takes priority over every status-based text.
                if (!string.IsNullOrEmpty(_description))
                {
                    return _description;
                }
                switch (_status)
                {
                    case CalculationStatus.NotInitialized:
                        return PlantToolResources.Resources.PlantToolsResources.LegendStatus_NotInitialized;
                    case CalculationStatus.Success:
                        return PlantToolResources.Resources.PlantToolsResources.LegendStatus_Active;
                    case CalculationStatus.Disabled:
                        return PlantToolResources.Resources.PlantToolsResources.LegendStatus_Disabled;
                    case CalculationStatus.Fail:
                        // With no error set, the Fail status shows the generic failed text.
                        return _error == null ? PlantToolResources.Resources.PlantToolsResources.LegendStatus_Failed : _error.Message;
                    case CalculationStatus.Duplicate:
                        return PlantToolResources.Resources.PlantToolsResources.LegendStatus_Duplicate;
                    default:
                        // Thrown for any status value not handled above.
                        throw new ArgumentOutOfRangeException();
                }
            }
            set
            {
                _description = value;
            }
        }
        public CalculationStatus Status
        {
            get { return _status; }
            set
            {
                // The previous status is saved only when switching to Duplicate. Setting Duplicate
                // twice in a row therefore makes PreviousStatus Duplicate.
                if (value == CalculationStatus.Duplicate)
                    _previousStatus = _status;
                _status = value;
            }
        }

        public CalculationStatus PreviousStatus
        {
            get { return _previousStatus;  }
        }
        public Exception Error
        {
            get { return _error; }
            set
            {
                _error = value;
                // Goes through the Status setter, so even a null error sets the status to Fail.
                Status = CalculationStatus.Fail;
            }
        }
    }
}
