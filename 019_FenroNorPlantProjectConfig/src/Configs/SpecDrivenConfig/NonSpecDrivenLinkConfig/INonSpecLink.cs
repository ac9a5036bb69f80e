namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig
{
    /// <summary>Marks a link of a non-spec-driven link configuration.</summary>
    public interface INonSpecLink
    {
    }
}
