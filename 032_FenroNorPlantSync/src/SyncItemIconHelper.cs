/*
 * Builds a lookup of composite status icons for sync items, and maps each item to its key in that
 * lookup. GenerateSyncItemIcons renders sixteen images, one for each mix of two item types
 * (VirtualFolder, Generic), four statuses and the warning flag. It keys each image with the same
 * string that GetSyncItemIconDescription later builds from a SyncItem's Type, Status and
 * HasWarnings. Each image starts from a fresh base bitmap for the type, then gets the status
 * marker and, if asked, the warning marker drawn over it.
 */
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FenroNor.PlantSync
{
    internal static class SyncItemIconHelper
    {
        /// <summary>
        /// The sixteen keys are all distinct, so Dictionary.Add meets no duplicate here; adding a
        /// combination whose key already exists would throw ArgumentException. A SyncItem of any
        /// type other than these two produces a key that has no entry in this dictionary.
        /// </summary>
        public static Dictionary<string, Image> GenerateSyncItemIcons()
        {
            var images = new Dictionary<string, Image>();

            // normal designs
            images.Add(GenerateSyncItemIconDescription(SyncItemType.VirtualFolder, SyncStatus.Deleted, true), GenerateImage(SyncItemType.VirtualFolder, SyncStatus.Deleted, true));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.VirtualFolder, SyncStatus.Modified, true), GenerateImage(SyncItemType.VirtualFolder, SyncStatus.Modified, true));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.VirtualFolder, SyncStatus.New, true), GenerateImage(SyncItemType.VirtualFolder, SyncStatus.New, true));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.VirtualFolder, SyncStatus.NotModified, true), GenerateImage(SyncItemType.VirtualFolder, SyncStatus.NotModified, true));

            // normal designs - no warning
            images.Add(GenerateSyncItemIconDescription(SyncItemType.VirtualFolder, SyncStatus.Deleted, false), GenerateImage(SyncItemType.VirtualFolder, SyncStatus.Deleted, false));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.VirtualFolder, SyncStatus.Modified, false), GenerateImage(SyncItemType.VirtualFolder, SyncStatus.Modified, false));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.VirtualFolder, SyncStatus.New, false), GenerateImage(SyncItemType.VirtualFolder, SyncStatus.New, false));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.VirtualFolder, SyncStatus.NotModified, false), GenerateImage(SyncItemType.VirtualFolder, SyncStatus.NotModified, false));

            //item designs
            images.Add(GenerateSyncItemIconDescription(SyncItemType.Generic, SyncStatus.Deleted, true), GenerateImage(SyncItemType.Generic, SyncStatus.Deleted, true));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.Generic, SyncStatus.Modified, true), GenerateImage(SyncItemType.Generic, SyncStatus.Modified, true));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.Generic, SyncStatus.New, true), GenerateImage(SyncItemType.Generic, SyncStatus.New, true));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.Generic, SyncStatus.NotModified, true), GenerateImage(SyncItemType.Generic, SyncStatus.NotModified, true));

            //item designs - no warning
            images.Add(GenerateSyncItemIconDescription(SyncItemType.Generic, SyncStatus.Deleted, false), GenerateImage(SyncItemType.Generic, SyncStatus.Deleted, false));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.Generic, SyncStatus.Modified, false), GenerateImage(SyncItemType.Generic, SyncStatus.Modified, false));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.Generic, SyncStatus.New, false), GenerateImage(SyncItemType.Generic, SyncStatus.New, false));
            images.Add(GenerateSyncItemIconDescription(SyncItemType.Generic, SyncStatus.NotModified, false), GenerateImage(SyncItemType.Generic, SyncStatus.NotModified, false));

            return images;
        }

        /// <summary>
        /// Returns the key under which GenerateSyncItemIcons stored the matching image; for
        /// example, a Generic item with status Modified and warnings yields
        /// "Generic_Modified_True".
        /// </summary>
        public static string GetSyncItemIconDescription(SyncItem syncItem)
        {
            return GenerateSyncItemIconDescription(syncItem.Type, syncItem.Status, syncItem.HasWarnings);
        }

        /// <summary>
        /// Layers are drawn in the order base, status marker, warning marker, so the warning marker
        /// ends up on top. The returned image is the bitmap from GetBaseBitmap, drawn onto in
        /// place.
        /// </summary>
        private static Image GenerateImage(SyncItemType type, SyncStatus status, bool warning)
        {
            Bitmap baseImage = GetBaseBitmap(type);

            using (Graphics g = Graphics.FromImage(baseImage))
            {
                // NotModified, and any other status the switch does not map, gives null, which
                // leaves the base icon without a status overlay.
                Bitmap modifier = GetModifierBitmap(status);

                if (modifier != null)
                {
                    // White pixels become transparent, so only the marker's shape covers the base
                    // icon when it is drawn from the top-left corner.
                    modifier.MakeTransparent(Color.White);
                    g.DrawImage(modifier, 0, 0);
                }

                if (warning)
                {
                    // The resource is cloned before MakeTransparent, so the transparency change
                    // applies to the copy; the as-cast yields null if the clone is not a Bitmap,
                    // and the overlay is then skipped.
                    Bitmap warningMarker = PlantToolsResources.WarningMarker.Clone() as Bitmap;

                    if (warningMarker != null)
                    {
                        warningMarker.MakeTransparent(Color.White);
                        g.DrawImage(warningMarker, 0, 0);
                    }
                }
            }


            return baseImage;
        }

        private static Bitmap GetModifierBitmap(SyncStatus status)
        {
            switch (status)
            {
                case SyncStatus.Modified: return PlantToolsResources.ModifiedMarker;
                case SyncStatus.New: return PlantToolsResources.NewMarker;
                case SyncStatus.Deleted: return PlantToolsResources.DeletedMarker;
                default: return null;
            }
        }

        private static Bitmap GetBaseBitmap(SyncItemType type)
        {
            // Icon.ToBitmap creates a new bitmap, so each generated image gets its own drawing
            // surface. Every type other than VirtualFolder falls back to DefaultIcon.
            if (type == SyncItemType.VirtualFolder)
                return PlantToolsResources.VirtualFolderIcon.ToBitmap();

            return PlantToolsResources.DefaultIcon.ToBitmap();
        }

        private static string GenerateSyncItemIconDescription(SyncItemType itemType, SyncStatus status, bool warning)
        {
            // Enum values format as their names and bool as True or False, so (VirtualFolder,
            // Deleted, false) gives "VirtualFolder_Deleted_False".
            return string.Format("{0}_{1}_{2}", itemType, status, warning);
        }
    }
}
