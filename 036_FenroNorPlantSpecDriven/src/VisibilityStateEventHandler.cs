/*
 * Declares the handler signature for events that report the palette's new visibility.
 */
namespace FenroNor.PlantSpecDriven
{
    public delegate void VisibilityStateEventHandler(object sender, PaletteSetVisibilityStateEventArgs e);
}
