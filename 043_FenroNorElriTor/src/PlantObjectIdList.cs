/*
 * A List of PlantObjectId with no members of its own.
 */
using System.Collections.Generic;

namespace FenroNor.ElriTor {
    public class PlantObjectIdList : List<PlantObjectId> {
    }
}
