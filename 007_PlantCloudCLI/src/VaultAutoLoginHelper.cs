using FenroNor.PlantToolLogger;
using log4net;

namespace PlantCloudCLI
{
    /// <summary>
    /// Before the console asks for a Vault sign-in, lets the Vault client sign in with the
    /// automatic sign-in that the user set up in his own CAD profile. Sign-in services are not
    /// rebuilt here: the CAD host stand-in has no Vault client and no profiles, so there is no
    /// automatic sign-in to take over and the sign-in dialog decides.
    /// </summary>
    internal static class VaultAutoLoginHelper
    {
        private static ILog Log => LogHelper.Log();

        public static void EnsureAutoLoginFromOriginalProfile()
        {
            Log.Info("[VaultAutoLoginHelper] No Vault client with an automatic sign-in on this host.");
        }
    }
}
