/*
 * Holds a snapshot of one product's license usage on a network license server: totals, per-subset
 * rental and version data, borrowed licenses and individual acquired licenses. Derived counts are
 * computed from the three stored totals. Compare decides field by field whether two snapshots
 * describe the same usage, using HasLicense to match acquired licenses in any order. The
 * acquired-license list starts empty and can be filled only through the list returned by
 * AcquiredLicenses.
 */
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.Swp
{
    public class NetworkLicenseProductInfo
    {
        #region Constructors

        /// <summary>
        /// Takes the counts as given; they are not checked against the lists. subsets is stored as
        /// is and may be null, and borrowedLicenses replaces the empty default list, so it too may
        /// be null.
        /// </summary>
        public NetworkLicenseProductInfo(string applicationName, int totalLicenses, int acquiredLicensesCount, int borrowedLicensesCount, List<LicenseSubset> subsets, List<BorrowedLicense> borrowedLicenses)
        {
            _applicationName = applicationName;

            _totalLicenses = totalLicenses;
            _acquiredLicensesCount = acquiredLicensesCount;
            _borrowedLicensesCount = borrowedLicensesCount;

            _licenseSubsets = subsets;

            _borrowedLicenses = borrowedLicenses;
        }

        #endregion

        #region Business Logic Methods

        /// <summary>
        /// Linear search over the acquired licenses; returns true only when all six fields match
        /// with ordinal, case-sensitive string equality.
        /// </summary>
        public bool HasLicense(string applicationName, string clientAddress, string creationTime, string licenseId, string userName, string machineName)
        {
            foreach (AcquiredLicense lic in _acquiredLicenses)
            {
                if (lic.ApplicationName == applicationName &&
                    lic.ClientAddress == clientAddress &&
                    lic.CreationTime == creationTime &&
                    lic.LicenseId == licenseId &&
                    lic.UserName == userName &&
                    lic.MachineName == machineName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Application names compare ignoring case in the current culture, and the three counts
        /// must match exactly. Acquired licenses are matched in any order: both lists must have the
        /// same length and each of ours must appear in the other. Subsets and borrowed licenses are
        /// compared position by position, so the same items in another order count as different.
        /// </summary>
        public bool Compare(NetworkLicenseProductInfo productLicenseInfo)
        {
            if (!StringUtils.CompareStrings(productLicenseInfo.ApplicationName, ApplicationName, System.StringComparison.CurrentCultureIgnoreCase) ||
                productLicenseInfo.TotalLicenses != TotalLicenses ||
                productLicenseInfo.BorrowedLicensesCount != BorrowedLicensesCount ||
                productLicenseInfo.AcquiredLicensesCount != AcquiredLicensesCount)
            {
                return false;
            }

            if (productLicenseInfo.AcquiredLicenses.Count != AcquiredLicenses.Count)
            {
                return false;
            }

            foreach (AcquiredLicense lic in _acquiredLicenses)
            {
                if (!productLicenseInfo.HasLicense(lic.ApplicationName, lic.ClientAddress, lic.CreationTime, lic.LicenseId, lic.UserName, lic.MachineName))
                {
                    return false;
                }
            }

            // subsets comparison

            if ((productLicenseInfo.Subsets == null && _licenseSubsets != null) ||
                (productLicenseInfo.Subsets != null && _licenseSubsets == null))
            {
                return false;
            }

            // Reached only with both lists null or both set; both null counts as equal and skips
            // this block.
            if (productLicenseInfo.Subsets != null && _licenseSubsets != null)
            {
                if (productLicenseInfo.Subsets.Count != _licenseSubsets.Count)
                {
                    return false;
                }

                for (int index = 0; index < _licenseSubsets.Count; index++)
                {
                    var mySubset = _licenseSubsets[index];
                    var otherSubset = productLicenseInfo.Subsets[index];
                    if (mySubset.Count != otherSubset.Count)
                    {
                        return false;
                    }

                    if (mySubset.RentalStartDate != otherSubset.RentalStartDate)
                    {
                        return false;
                    }

                    if (mySubset.RentalEndDate != otherSubset.RentalEndDate)
                    {
                        return false;
                    }

                    if (mySubset.VersionsInterval != otherSubset.VersionsInterval)
                    {
                        return false;
                    }

                    if (mySubset.SubscriptionEndDate != otherSubset.SubscriptionEndDate)
                    {
                        return false;
                    }
                }
            }

            // borrowed licenses

            if (productLicenseInfo.BorrowedLicenses != null && _borrowedLicenses != null)
            {
                // Borrowed licenses are compared only when both lists exist; if either is null,
                // this block is skipped and they do not affect the result.
                if (productLicenseInfo.BorrowedLicenses.Count != _borrowedLicenses.Count)
                {
                    return false;
                }

                for (int index = 0; index < _borrowedLicenses.Count; index++)
                {
                    BorrowedLicense myBorrowedLicense = _borrowedLicenses[index];
                    BorrowedLicense otherBorrowedLicense = productLicenseInfo.BorrowedLicenses[index];

                    if (myBorrowedLicense.LicenseSN != otherBorrowedLicense.LicenseSN)
                    {
                        return false;
                    }

                    if (myBorrowedLicense.MachineName != otherBorrowedLicense.MachineName)
                    {
                        return false;
                    }

                    if (myBorrowedLicense.UserName != otherBorrowedLicense.UserName)
                    {
                        return false;
                    }

                    if (myBorrowedLicense.StartDate != otherBorrowedLicense.StartDate)
                    {
                        return false;
                    }

                    if (myBorrowedLicense.EndDate != otherBorrowedLicense.EndDate)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region License Related Properties

        public string ApplicationName
        {
            get
            {
                return _applicationName;
            }
        }

        public int TotalLicenses
        {
            get
            {
                return _totalLicenses;
            }
        }

        public int RealAcquiredLicensesCount
        {
            get
            {
                return _acquiredLicensesCount;
            }
        }

        /// <summary>
        /// Licenses left for acquiring once borrowed ones are taken out, for example 10 total and 4
        /// borrowed gives 6. Not clamped, so it can be negative.
        /// </summary>
        public int PossibleAcquireableLicensesCount
        {
            get
            {
                return TotalLicenses - BorrowedLicensesCount;
            }
        }

        /// <summary>
        /// Same value as RealAcquiredLicensesCount.
        /// </summary>
        public int AcquiredLicensesCount
        {
            get
            {
                return RealAcquiredLicensesCount;
            }
        }

        public int BorrowedLicensesCount
        {
            get
            {
                return _borrowedLicensesCount;
            }
        }

        /// <summary>
        /// Clamped at zero: 10 total, 7 acquired and 4 borrowed gives -1, which is reported as 0.
        /// </summary>
        public int UnusedLicenses
        {
            get
            {
                int result = TotalLicenses - AcquiredLicensesCount - BorrowedLicensesCount;
                if (result < 0)
                {
                    result = 0;
                }
                return result;
            }
        }

        #endregion

        #region Attributes

        private readonly string _applicationName;

        private readonly int _totalLicenses;
        private readonly int _acquiredLicensesCount;
        private readonly int _borrowedLicensesCount;

        /// <summary>
        /// Created empty and never replaced; no constructor argument fills it.
        /// </summary>
        private readonly List<AcquiredLicense> _acquiredLicenses = new List<AcquiredLicense>();

        private readonly List<LicenseSubset> _licenseSubsets;

        private readonly List<BorrowedLicense> _borrowedLicenses = new List<BorrowedLicense>();

        #endregion

        #region Module Public Methods

        /// <summary>
        /// Returns the live list, so anything added to it changes what HasLicense and Compare see.
        /// </summary>
        public List<AcquiredLicense> AcquiredLicenses
        {
            get
            {
                return _acquiredLicenses;
            }

        }

        public List<BorrowedLicense> BorrowedLicenses
        {
            get
            {
                return _borrowedLicenses;
            }

        }

        public List<LicenseSubset> Subsets
        {
            get
            {
                return _licenseSubsets;
            }
        }

        #endregion

        #region Logger

        /// <summary>
        /// Resolved through LogHelper on each access instead of being cached in a field.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #endregion
    }
}
