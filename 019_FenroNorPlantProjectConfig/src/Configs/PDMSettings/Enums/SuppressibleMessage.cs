namespace FenroNor.PlantProjectConfig.Configs.PDMSettings.Enums;

/// <summary>
/// Represents all suppressible messages.
/// </summary>
public enum SuppressibleMessage
{
    /// <summary>
    /// Represents NPO AtProjectLevel message.
    /// </summary>
    NPOAtProjectLevel = 1
}
