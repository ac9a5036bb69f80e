using FenroNor.ElriTor;

namespace FenroNor.PlantDataManager.DataImportExport
{
  /// <summary>
  /// A class representing a property in PlantDataManager containing the properties info and the object containing the property.
  /// </summary>
  public class ExcelCellInfo
  {
    /// <summary>
    /// Holds one imported cell: the target object and property, the value read from the sheet, the
    /// value the object currently has, and the cell's worksheet, row and column.
    /// </summary>
    public ExcelCellInfo(PlantObjectId objId, string propName, object newValue, object currentValue, string worksheet, int excelRow, string excelColumn)
    {
      ObjectId = objId;
      PropertyName = propName;
      NewValue = newValue;
      CurrentValue = currentValue;
      Worksheet = worksheet;
      ExcelRow = excelRow;
      ExcelColumn = excelColumn;
    }


    #region Properties

    public PlantObjectId ObjectId { get; }
    public string PropertyName { get; }
    /// <summary>
    /// NewValue and CurrentValue can be set after construction; the cell location and the target
    /// are fixed.
    /// </summary>
    public object NewValue { get; set; }
    public object CurrentValue { get; set; }

    public string Worksheet { get; }
    public int ExcelRow { get; }
    public string ExcelColumn { get; }
    #endregion
  }
}
