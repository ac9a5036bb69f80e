// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManagerUI): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManagerUI
{
    /// <summary>The project manager's options for cloud (collaboration) projects.</summary>
    public static class Commands
    {
        /// <summary>Whether the working folder of cloud projects is fixed by the administrator: when the ACAD_STUB_WORKING_FOLDER setting names one.</summary>
        public static bool P360EnforceWorkingFolder { get; set; } = !string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("ACAD_STUB_WORKING_FOLDER"));

        /// <summary>The enforced working folder (the ACAD_STUB_WORKING_FOLDER setting; empty when none).</summary>
        public static string P360WorkingFolder { get; set; } = System.Environment.GetEnvironmentVariable("ACAD_STUB_WORKING_FOLDER") ?? string.Empty;

        /// <summary>The sign-in to the Vault server that the host keeps (none until one is set).</summary>
        public static Autodesk.ProcessPower.ProjectManager.DocLogIn VaultLogIn { get; private set; }

        /// <summary>Keeps the sign-in of a document server kind ("Vault") for later use.</summary>
        public static void SetServiceLogIn(string serviceName, Autodesk.ProcessPower.ProjectManager.DocLogIn logIn)
        {
            if (string.Equals(serviceName, "Vault", System.StringComparison.OrdinalIgnoreCase))
            {
                VaultLogIn = logIn;
            }
        }

        /// <summary>The name the cloud document server kind is registered under.</summary>
        public static string CloudServiceName => "Cloud";

        /// <summary>The sign-in to the cloud server that the host keeps (none until one is made).</summary>
        public static Autodesk.ProcessPower.ProjectManager.DocLogIn CloudLogIn { get; private set; }

        /// <summary>
        /// Signs the user in to the cloud server (the local document service: the machine's user,
        /// when its store root is there) and keeps the sign-in; a refused one leaves CloudLogIn as it is.
        /// </summary>
        public static void PlantCloudLogin()
        {
            Autodesk.ProcessPower.ProjectManager.DocLogIn logIn = Autodesk.ProcessPower.ProjectManager.PnPDocumentServerFactoryRegistry.GetFactory(CloudServiceName).CreateInstance().LogIn();
            if (logIn.LoggedIn)
            {
                CloudLogIn = logIn;
            }
        }

        /// <summary>Signs the user in to the Vault server, as PlantCloudLogin, keeping the sign-in as VaultLogIn.</summary>
        public static void PlantVaultLogIn()
        {
            Autodesk.ProcessPower.ProjectManager.DocLogIn logIn = Autodesk.ProcessPower.ProjectManager.PnPDocumentServerFactoryRegistry.GetFactory("Vault").CreateInstance().LogIn();
            if (logIn.LoggedIn)
            {
                SetServiceLogIn("Vault", logIn);
            }
        }

        // The project manager's options of cloud and Vault projects, as its options dialog sets them.
        public static bool P360AllowAutoCheckOut { get; set; }

        public static bool P360AllowAutoCheckIn { get; set; }

        public static string P360AutoCheckInMode { get; set; } = string.Empty;

        public static string P360NotificationMode { get; set; } = string.Empty;

        public static int P360XRefSyncCheckInterval { get; set; }

        public static int P360ProjectSyncCheckInterval { get; set; }

        public static string VaultNotificationMode { get; set; } = string.Empty;

        public static int VaultXRefSyncCheckInterval { get; set; }

        public static int VaultProjectSyncCheckInterval { get; set; }

        public static bool VaultVizCreate { get; set; }

        public static bool VaultVizApplyAll { get; set; }

        public static string VaultVizContent { get; set; } = string.Empty;

}
}
