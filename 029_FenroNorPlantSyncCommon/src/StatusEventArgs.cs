/*
 * Carries one status message to listeners, with a flag that separates detail messages from
 * top-level ones such as the category name Presync reports.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public class StatusEventArgs : EventArgs
    {
        public StatusEventArgs(string status, bool isDetailMessage)
        {
            CurrentStatus = status;
            IsDetailStatus = isDetailMessage;
        }

        public string CurrentStatus { get; private set; }

        public bool IsDetailStatus { get; private set; }
    }
}
