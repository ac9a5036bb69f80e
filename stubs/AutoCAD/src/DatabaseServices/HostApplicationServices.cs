// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Services of the host to its databases: the working database and the host's registry key.</summary>
    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; } = new HostApplicationServices();

        /// <summary>The database that operations without an explicit database work on: the one set, else the active drawing's.</summary>
        public static Database WorkingDatabase
        {
            get => _workingDatabase ?? ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Database;
            set => _workingDatabase = value;
        }

        private static Database _workingDatabase;

        /// <summary>The host's key under HKEY_LOCAL_MACHINE (the stand-in's own product key).</summary>
        public string MachineRegistryProductRootKey => @"Software\Autodesk\AutoCAD\R" + ApplicationServices.Core.Application.Version.ToString(2) + @"\ACAD-Stub:409";
    }
}
