/*
 * Holds a category's name and a display name, which falls back to the name when no display name,
 * or an empty one, is given.
 */
namespace FenroNor.ElriTor
{
  public class Category
  {
    public Category(string name, string displayName)
    {
      Name = name;
      DisplayName = name;
      if (!string.IsNullOrEmpty(displayName))
      DisplayName = displayName;
    }

    public string Name { get; }
    public string DisplayName { get; }
  }
}
