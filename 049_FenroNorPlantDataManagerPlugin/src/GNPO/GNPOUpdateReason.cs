/*
 * Lists the changes that can make a GNPO view refresh, as passed to IGNPOView.UpdateView.
 */
namespace FenroNor.PlantDataManagerPlugin.GNPO
{
  internal enum GNPOUpdateReason
  {
    ActiveProjectChanged,
    ActivePartChanged,
    ActiveDataViewChanged,
    ActiveNodeViewChanged,
    SelectedDrawingsChanged,
    NPOColorChanged
  }
}
