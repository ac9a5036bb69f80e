// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.Skins
{
    /// <summary>The grid and tree list elements of a skin.</summary>
    public static class GridSkins
    {
        public const string SkinPlusMinus = "PlusMinus";
        public static Skin GetSkin(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel) => CommonSkins.GetSkin(lookAndFeel);
    }
}
