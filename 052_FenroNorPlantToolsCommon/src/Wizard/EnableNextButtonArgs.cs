using System;

namespace FenroNor.PlantToolsCommon.Wizard
{
    /// <summary>
    /// Tells the wizard window whether its Next button is enabled.
    /// </summary>
    public class EnableNextButtonArgs : EventArgs
    {
        public EnableNextButtonArgs(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; }
    }
}
