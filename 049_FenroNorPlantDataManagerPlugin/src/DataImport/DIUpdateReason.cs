/*
 * Lists the changes that can make a data import view refresh; IDIView.UpdateView receives one
 * together with its event arguments.
 */
namespace FenroNor.PlantDataManagerPlugin.DataImport
{
  internal enum DIUpdateReason
  {
    ActiveProjectChanged,
    ActivePartChanged,
    ActiveDataViewChanged,
    ActiveNodeViewChanged,
    SelectedDrawingsChanged,
    DataCacheFilesChanged,
    CurrentDataCacheChanged,
    ShowRevisionCloudsFlagChanged,
    ShowAllObjectsFlagChanged,
    HighlightColorChanged,
    ZoomFlagChanged,
    HideEmptyColumnsFlagChanged
  }
}
