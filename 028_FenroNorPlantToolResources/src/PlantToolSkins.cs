/*
 * Tracks the active skin name and announces skin switches with a Changing event, followed when
 * needed by a Changed event that also records the new skin.
 */
using System;

namespace FenroNor.PlantToolResources
{
    public static class PlantToolSkins
    {
        private static string _currentSkin;
        public static string CurrentSkin => _currentSkin;

        public static event EventHandler<SkinEventArgs> PlantToolsSkinChanging;
        public static event EventHandler<SkinEventArgs> PlantToolsSkinChanged;

        public static void SetSkinStyle(string skin, bool isSettingsChange)
        {
            RaiseSkinChanged(skin, isSettingsChange, true);

            // Unlike the language switch, a settings change re-raises Changed even for the current
            // skin. A null skin never equals the current one, so it also fires Changed.
            if (isSettingsChange || string.IsNullOrEmpty(_currentSkin) || !_currentSkin.Equals(skin))
            {
                RaiseSkinChanged(skin, isSettingsChange);
            }
        }

        public static void RaiseSkinChanged(string skin, bool isSettingsChange = true, bool isChanging = false)
        {
            if (isChanging)
            {
                PlantToolsSkinChanging?.Invoke(null, new SkinEventArgs()
                {
                    Skin = skin,
                    IsSettingsChange = isSettingsChange,
                    IsChanging = true,
                });
            }
            else
            {
                PlantToolsSkinChanged?.Invoke(null, new SkinEventArgs()
                {
                    Skin = skin,
                    IsSettingsChange = isSettingsChange,
                    IsChanging = false,
                });
                // Stored after the handlers run, so they still read the previous CurrentSkin.
                _currentSkin = skin;
            }
        }
    }
}
