/*
 * Contract for showing the properties, relationships and tag-conflict palettes for given object
 * ids, and for refreshing the tag-conflict palette.
 */
using System.Collections.Generic;
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManager;

internal interface IPalettesControler
{
    void ShowPropertiesPalette (List<PlantObjectId> list);

    void ShowRelationshipsPalette (List<PlantObjectId> objectIds, bool clear, bool focus);

    void ShowTagConflictsPalette (bool focus);

    void RefreshTagConflictsPalette ();
}
