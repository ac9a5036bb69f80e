/*
 * Holds a license subset's count, optional rental and subscription dates and version interval, and
 * checks today's date and a version against them.
 */
using System;

namespace FenroNor.Swp
{
    // Zusätzliche Licence modules and their properties
    public class LicenseSubset
    {
        public  int Count;
        public DateTime? RentalStartDate;
        public DateTime? RentalEndDate;
        public VersionsInterval VersionsInterval;
        public DateTime? SubscriptionEndDate;

        public bool IsWithinRentalPeriod()
        {
            // Without both rental dates, there is no rental limit, so the check passes.
            if (!RentalStartDate.HasValue || !RentalEndDate.HasValue)
            {
                return true;
            }

            // Today's date at midnight is compared inclusively, so a period ending today still
            // passes.
            if (DateTime.Now.Date >= RentalStartDate.Value && DateTime.Now.Date <= RentalEndDate.Value)
            {
                return true;
            }

            return false;
        }

        public bool IsVersionValid(string version)
        {
            if (VersionsInterval == null)
            {
                return true;
            }
            else
            {
                // An empty or null version is accepted without consulting the interval.
                if (string.IsNullOrEmpty(version))
                { 
                    return true;
                }
                else
                {
                    return VersionsInterval.IsVersionValid(version);
                }
            }
        }
    }
}
