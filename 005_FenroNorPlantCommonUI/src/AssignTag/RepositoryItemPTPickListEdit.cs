using DevExpress.XtraEditors.Repository;

namespace FenroNor.PlantCommonUI.AssignTag
{
    /// <summary>
    /// Custom repository item for picklist grid cells.
    /// </summary>
    public class RepositoryItemPTPickListEdit : RepositoryItemComboBox
    {
    }
}
