// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Skins
{
    /// <summary>The common skin of a look-and-feel.</summary>
    public static class CommonSkins
    {
        private static readonly Dictionary<string, Skin> _skins = new Dictionary<string, Skin>();
        public const string SkinLabel = "Label";
        public const string SkinGroupPanel = "GroupPanel";
        public const string SkinTextBorder = "TextBorder";
        public const string SkinButton = "Button";
        public const string SkinToolTipWindow = "ToolTipWindow";
        public const string SkinInformationColor = "Information";
        public const string SkinWarningColor = "Warning";
        public const string SkinCriticalColor = "Critical";
        public const string SkinQuestionColor = "Question";
        public static Skin GetSkin(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel) => GetSkin(lookAndFeel?.ActiveSkinName ?? "");
        public static Skin GetSkin(DevExpress.Skins.ISkinProvider provider) => GetSkin(provider?.SkinName ?? "");
        /// <summary>
        /// Each name gets a new blank Skin the first time it is asked for, and that Skin is reused
        /// after that. DevExpress instead returns skins that carry their own images and colours.
        /// </summary>
        private static Skin GetSkin(string name) { lock (_skins) { if (!_skins.TryGetValue(name, out var s)) _skins[name] = s = new Skin(name); return s; } }
    }
}
