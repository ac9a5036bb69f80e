namespace FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums
{
    /// <summary>
    /// The kind of class a calculation writes to. MixedClass is resolved to one of the others once
    /// the project, class name and property name are known.
    /// </summary>
    public enum ClassType
    {
        InstanceClass,
        LineClass,
        MixedClass,
        /// <summary>The ortho drawings' class (drawing properties of the ortho part).</summary>
        OrthoClass
    }
}
