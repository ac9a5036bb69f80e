using System.Collections.ObjectModel;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// A list of field values, matched by index against a list of field names (see
    /// <c>ClassLink.SelectRow</c>).
    /// </summary>
    public class ObjectCollection : Collection<object>
    {
    }
}
