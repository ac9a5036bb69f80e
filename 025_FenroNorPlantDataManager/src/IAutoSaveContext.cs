/*
 * Exposes project-loaded, busy and unsaved-change state, plus an asynchronous save whose task
 * yields a boolean.
 */
using FenroNor.PlantDataManagerCommon;
using System.Threading.Tasks;

namespace FenroNor.PlantDataManager;

public interface IAutoSaveContext
{
    bool IsProjectLoaded { get; }

    bool IsAppBusy { get; }

    bool HasUnsavedChanges { get; }

    Task<bool> PerformAutoSaveAsync ();
}
