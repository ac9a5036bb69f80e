/*
 * Combines two change statuses by keeping the one with the larger underlying integer; on a tie
 * status2 is returned.
 */
using FenroNor.DataCacheLibrary;

namespace FenroNor.PlantDataManagerCommon
{
    public static class ChangeStatusUtils
    {
        public static ChangeStatus MergeStatuses(ChangeStatus status1, ChangeStatus status2)
        {
            if ( ( (int) status1 ) > ((int)status2))
                return status1;
            return status2;
        }
    }
}
