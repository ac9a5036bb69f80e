/*
 * Holds one ChangeLog entry as read by ObjectChangeInfoProvider: which object and property
 * changed, the new value and acquisition mode, status, user, drawing and time.
 * ObjectChangeInfoProvider treats the statuses Created and Deleted as lifecycle events and every
 * other status as a modification.
 */
using System;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public sealed class PropertyChangeRow
    {
        public DateTime TimeStamp               { get; set; }
        public int      PnPID                   { get; set; }
        public string   GUID                    { get; set; }
        public string   PropertyName            { get; set; }
        public string   NewValue                { get; set; }
        public string   AcquisitionModeNewValue { get; set; }
        public string   Status                  { get; set; }
        public string   ChangeUser              { get; set; }
        public string   Drawing                 { get; set; }
        public string   PnPGuid                 { get; set; }
        public string   Source                  { get; set; }
    }
}
