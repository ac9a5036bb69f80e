namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

/// <summary>
/// Handles a change of the stored copy/paste mode.
/// </summary>
/// <param name="sender">Event source.</param>
/// <param name="e">Event arguments.</param>
public delegate void CopyPasteModeStorageEventHandler(object sender, CopyPasteModeStorageEventArgs e);
