// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManagerUI): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManagerUI
{
    /// <summary>The project manager's own texts for its document-server progress dialog.</summary>
    public static class LocalResources
    {
        public static string IDS_VAULT_CHECKIN_TITLE => "Check in";
        public static string IDS_VAULT_CHECKIN_IN_PROGRESS => "Checking in the file ...";
        public static string IDS_VAULT_CHECKIN_IN_PROGRESS_MULTIPLE => "Checking in the files ...";
        public static string IDS_PROGRESS_ADD_FORMAT_STRING => "Processing {0}";
    }
}
