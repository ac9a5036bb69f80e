/*
 * A categorized property value tied to a drawing by a GUID string; it passes no project type to
 * the base, so ProjectType starts as null.
 */
namespace FenroNor.ElriTor
{
  public class DrawingCategorizedPropertyValue : CategorizedPropertyValue
  {
    public DrawingCategorizedPropertyValue(
      string drawingGuid,
      string categoryName,
      string categoryDisplayName,
      string propertyName,
      string propertyDisplayName,
      string description,
      string value,
      string contentType = "PnPStringType",
      string pickListName = null,
      string pickListType = null)
      : base(categoryName, categoryDisplayName, propertyName, propertyDisplayName, description, value, contentType, null, pickListName, pickListType)
    {
      DrawingGuid = drawingGuid;
    }

    public string DrawingGuid { get; private set; }
  }
}
