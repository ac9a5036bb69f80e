/*
 * Builds the tag-conflict colors from four integer status colors in the shared manager settings,
 * read once at construction, so later settings changes don't reach an existing instance.
 */
using FenroNor.PlantCommonUI.AssignTag;
using FenroNor.PlantProjectConfig.Configs;
using System.Drawing;

namespace FenroNor.PlantDataManager
{
    internal sealed class PdmTagConflictsTheme : ITagConflictsTheme
    {
        public PdmTagConflictsTheme()
        {
            var colors = Manager.Instance.Settings.ColorSettings;
            // FromArgb reads each integer as packed ARGB, so a stored value whose top byte is zero
            // gives a fully transparent color.
            NgnpoColor = Color.FromArgb(colors.Status006Color);
            GnpoColor = Color.FromArgb(colors.Status005Color);
            NgnpoInXmlCacheColor = Color.FromArgb(colors.Status017Color);
            GnpoInXmlCacheColor = Color.FromArgb(colors.Status016Color);
        }

        public Color NgnpoColor { get; }
        public Color GnpoColor { get; }
        public Color NgnpoInXmlCacheColor { get; }
        public Color GnpoInXmlCacheColor { get; }
    }
}
