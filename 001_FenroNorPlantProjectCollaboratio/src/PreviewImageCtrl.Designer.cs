namespace FenroNor.PlantProjectCollaboration
{
  partial class PreviewImageCtrl
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private DevExpress.XtraEditors.PictureEdit _detailsPreview;
  }
}
