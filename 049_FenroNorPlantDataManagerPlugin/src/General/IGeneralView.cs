/*
 * Defines a general view that can be activated, refreshed without a reason and localized.
 */
namespace FenroNor.PlantDataManagerPlugin.General
{
    internal interface IGeneralView
    {
        bool IsActive { set; }
        void UpdateView();

        void Localize();
    }
}
