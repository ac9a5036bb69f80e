namespace FenroNor.PlantLink.Acquisition;

/// <summary>
/// Selects which project part to read.
/// </summary>
internal enum ProjectPart
{
    /// <summary>P&amp;ID.</summary>
    PnId = 0,

    /// <summary>3D piping.</summary>
    Piping = 1,
}
