// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// A usage-telemetry record of one document-server operation (its kind, options, project ids,
    /// bytes moved). Telemetry is not rebuilt: the record is kept in memory and LogCIP sends nothing.
    /// </summary>
    public class PnPCIPWayPoint
    {
        public const string s_CloudWayPoint = "CloudWayPoint";
        public const string s_VaultWayPoint = "VaultWayPoint";
        public const string s_OptionsState = "Options";
        public const string s_UserState = "User";
        public const string s_NetworkState = "Network";
        public const string s_PorjectState = "Project";
        public const string s_OptionsNotificationModeAttr = "NotificationMode";
        public const string s_OptionsXRefSyncIntervalAttr = "XRefSyncInterval";
        public const string s_OptionsProjectSyncIntervalAttr = "ProjectSyncInterval";
        public const string s_CloudOptionsAutoCheckOutAttr = "AutoCheckOut";
        public const string s_CloudOptionsAutoCheckInAttr = "AutoCheckIn";
        public const string s_CloudOptionsAutoCheckInModeAttr = "AutoCheckInMode";
        public const string s_VaultOptionsVizCreateAttr = "VizCreate";
        public const string s_VaultOptionsVizVizApplyAllAttr = "VizApplyAll";
        public const string s_VaultOptionsVizContentAttr = "VizContent";
        public const string s_UserIdAttr = "UserId";
        public const string s_NetworkLatencyAttr = "Latency";
        public const string s_ProjectLocalIdAttr = "LocalId";
        public const string s_ProjectServerIdAttr = "ServerId";

        public PnPCIPWayPoint(string name, string operType, bool bCountTime)
        {
            Name = name;
            OperationType = operType;
        }

        public string Name { get; }

        public string OperationType { get; }

        /// <summary>The attributes recorded, by "state/attribute".</summary>
        public Dictionary<string, object> Attributes { get; } = new Dictionary<string, object>();

        /// <summary>Bytes moved by the operation.</summary>
        public long TransferredBytes { get; private set; }

        /// <summary>1 success, 0 failure, null while not logged.</summary>
        public int? Result { get; private set; }

        public void AddAttribute(string state, string attribute, object value) => Attributes[state + "/" + attribute] = value;

        public void AddFile(long fileSize) => TransferredBytes += fileSize;

        public virtual void LogCIP(int success) => Result = success;
    }
}
