/*
 * Event data for PlantToolSkins: the skin name, whether settings triggered it, and which phase it
 * is.
 */
using System;

namespace FenroNor.PlantToolResources
{
    public class SkinEventArgs : EventArgs
    {
        public string Skin { get; set; }
        public bool IsSettingsChange { get; set; }
        public bool IsChanging { get; set; }
    }
}
