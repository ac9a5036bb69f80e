using System;
using System.Collections.Generic;
using System.Drawing;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantToolsCommon.ClassImages
{
    /// <summary>
    /// The image shown for a Plant class, from the <c>ClassImage_…</c> resources of
    /// <see cref="PlantToolsResources"/> (P&amp;ID classes under PID_, 3D piping and fasteners under P_
    /// and F_, equipment of both under E_). Null when the class has no image of its own; callers
    /// then walk up to the parent class and may remember the found image with
    /// <see cref="SetClassImage"/>.
    /// </summary>
    public static class ClassImagesProvider
    {
        private static readonly Dictionary<string, Image> _cache = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);

        public static Image GetClassImage(string className, bool isP3D)
        {
            if (string.IsNullOrEmpty(className))
                return null;

            string key = Key(className, isP3D);
            lock (_cache)
            {
                if (_cache.TryGetValue(key, out Image cached))
                    return cached;
            }

            string[] prefixes = isP3D ? new[] { "P_", "F_", "E_" } : new[] { "PID_", "E_" };
            Image image = null;
            foreach (string prefix in prefixes)
            {
                image = PlantToolsResources.ResourceManager.GetObject("ClassImage_" + prefix + className) as Image;
                if (image != null)
                    break;
            }

            lock (_cache)
                _cache[key] = image;
            return image;
        }

        public static void SetClassImage(string className, bool isP3D, Image image)
        {
            if (string.IsNullOrEmpty(className))
                return;
            lock (_cache)
                _cache[Key(className, isP3D)] = image;
        }

        private static string Key(string className, bool isP3D) => (isP3D ? "P3D|" : "PID|") + className;
    }
}
