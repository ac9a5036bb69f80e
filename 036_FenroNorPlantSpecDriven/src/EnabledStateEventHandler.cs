/*
 * Declares a handler signature taking a sender and PaletteSetEnabledStateEventArgs.
 */
namespace FenroNor.PlantSpecDriven
{
    public delegate void EnabledStateEventHandler(object sender, PaletteSetEnabledStateEventArgs e);
}
