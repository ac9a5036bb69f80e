// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.UserSkins
{
    /// <summary>The library's extra skins; registering makes them known to the skin manager.</summary>
    public static class BonusSkins
    {
        public static bool IsRegistered { get; private set; }

        public static void Register()
        {
            IsRegistered = DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(BonusSkins).Assembly);
        }
    }
}
