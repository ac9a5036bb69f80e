using FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;
using FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;
using System.Drawing;

namespace FenroNor.PlantProjectConfig.Interfaces;

/// <summary>
///     Common behaviour of symbol, folder and multi-folder.
/// </summary>
public interface ISymbolsPaletteDrawable
{
    /// <summary>
    ///     Represents type of the drawable item.
    /// </summary>
    DrawableTypes DrawableType { get; }

    /// <summary>
    ///     Drawable geometry.
    /// </summary>
    SymbolsPaletteDrawableGeometry Geometry { get; set; }

    /// <summary>
    ///     Returns image of the drawable object.
    /// </summary>
    /// <param name="symbolImageSize">Size of the image.</param>
    /// <param name="isHidden">If true, hidden variant of the image will be returned.</param>
    /// <returns>Image of the drawable object.</returns>
    Image GetImage(SymbolImageSizes symbolImageSize, bool isHidden);

    /// <summary>
    ///     Return caption of the drawable object.
    /// </summary>
    /// <param name="symbolCaptionType">Type of caption.</param>
    /// <returns>Caption of the drawable object.</returns>
    string GetDrawableText(SymbolCaptionType symbolCaptionType);

    /// <summary>
    ///     If true, object is selected.
    /// </summary>
    bool IsSelected { get; set; }

    /// <summary>
    ///     If true, object is hidden.
    /// </summary>
    bool IsHidden { get; }

    /// <summary>
    ///     Represents if the item is a symbol from a custom folder
    /// </summary>
    bool IsCustomClass { get; set; }

    /// <summary>
    ///     Represents if the item is a custom folder
    /// </summary>
    bool IsCustomFolderItem { get; set; }
}
