// Host program of the CAD host stand-in: does the CAD host's part for a plug-in (load, Initialize, run commands, Terminate) and no more.
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Microsoft.Win32;

namespace AcadHost
{
    /// <summary>
    /// The host's product key under HKEY_LOCAL_MACHINE, as the CAD host's installer leaves it:
    /// its "AcadLocation" value names the folder of the host program, so that the plug-ins and
    /// programs that look for an installed host find this one.
    /// </summary>
    internal static class ProductRegistration
    {
        public static void Register()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT && Type.GetType("Mono.Runtime") == null)
            {
                // No registry off Windows on .NET (Mono emulates one): nothing to register in.
                return;
            }
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(HostApplicationServices.Current.MachineRegistryProductRootKey))
                {
                    key.SetValue("AcadLocation", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Product key not written: " + ex.Message);
            }
        }
    }
}
