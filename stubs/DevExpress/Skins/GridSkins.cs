// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.Skins
{
    /// <summary>The grid and tree list elements of a skin.</summary>
    public static class GridSkins
    {
        public const string SkinPlusMinus = "PlusMinus";
        /// <summary>The skin of the look and feel; its tree plus/minus glyphs (collapsed, expanded) are blank 13x15 placeholders.</summary>
        public static Skin GetSkin(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel)
        {
            Skin skin = CommonSkins.GetSkin(lookAndFeel);
            SkinElement plusMinus = skin[SkinPlusMinus];
            if (plusMinus.Image.Image == null)
            {
                plusMinus.Image.Image = new System.Drawing.Bitmap(13, 15);
            }
            return skin;
        }
    }
}
