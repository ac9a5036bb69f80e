/*
 * Minimal view contract: activation flag, a parameterless refresh and localization.
 */
namespace FenroNor.PlantDataManagerPlugin.General
{
    internal interface IGeneralView
    {
        bool IsActive
        {
            set;
        }

        void UpdateView();
        void Localize();
    }
}
