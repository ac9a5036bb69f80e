/*
 * Contract for objects exposing a Synchronize flag and a Changed event.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public interface ISyncInfo
    {
        bool Synchronize { get; }

        event EventHandler Changed;
    }
}
