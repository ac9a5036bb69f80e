namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Checks one input value; an invalid value throws a <see cref="ValidationException"/>
    /// whose message tells the user why.
    /// </summary>
    public interface IValidator
    {
        void Validate(object obj);
    }
}
