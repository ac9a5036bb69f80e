/*
 * Contract for GNPO views: an activation flag, refresh for a GNPOUpdateReason without event
 * arguments, localization, control resizing and cleanup.
 */
namespace FenroNor.PlantDataManagerPlugin.GNPO
{
    internal enum GNPOUpdateReason
    {
        ActiveProjectChanged
      , ActivePartChanged
      , ActiveDataViewChanged
      , ActiveNodeViewChanged
      , SelectedDrawingsChanged
      , NPOColorChanged
    };

    internal interface IGNPOView
    {
        bool IsActive
        {
            set;
        }

        void UpdateView( GNPOUpdateReason updateReason );
        void CleanUp();
        void Localize();
        void UpdateControlsSizes();
    }
}
