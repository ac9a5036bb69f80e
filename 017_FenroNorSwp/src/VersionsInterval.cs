/*
 * Holds an optional inclusive version range, with a description for each bound, and checks version
 * strings against it. Bounds stay strings and are parsed with System.Version only when checked or
 * merged, so a null or empty bound means no limit on that side. MergeIntervals builds the smallest
 * range covering every bound set in two intervals and keeps the description of whichever bound
 * wins. Equals, == and != all go through Compare, which matches the four strings ignoring case.
 */
using FenroNor.PlantToolsCommon;
using System;

namespace FenroNor.Swp
{
    public class VersionsInterval
    {
        public string LowestVersion { get; set; }
        public string HighestVersion { get; set; }
        /// <summary>
        /// Descriptions are never read by the range checks; they only travel with their bound
        /// through MergeIntervals and take part in equality.
        /// </summary>
        public string LowestVersionDescription { get; set; }
        public string HighestVersionDescription { get; set; }

        #region Properties
        /// <summary>
        /// True when at least one bound is set; with both bounds empty, IsVersionValid accepts any
        /// non-empty version.
        /// </summary>
        public bool IsIntervalValid
        {
            get { return (!string.IsNullOrEmpty(LowestVersion) || !string.IsNullOrEmpty(HighestVersion)); }
        }
        #endregion

        public VersionsInterval()
        {
        }

        public VersionsInterval(string lowestVersion, string highestVersion, string lowestVersionDescription, string highestVersionDescription)
        {
            this.LowestVersion = lowestVersion;
            this.HighestVersion = highestVersion;
            this.LowestVersionDescription = lowestVersionDescription;
            this.HighestVersionDescription = highestVersionDescription;
        }

        /// <summary>
        /// Null or empty input is rejected, and with no bounds any other input is accepted
        /// unparsed. Bounds are inclusive Version comparisons: with "1.2" and "2.0", "1.5" passes
        /// and "2.0.1" fails, and "2.0.0" also fails because a missing build part ranks below 0.
        /// </summary>
        public bool IsVersionValid(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            if (!string.IsNullOrEmpty(LowestVersion) || !string.IsNullOrEmpty(HighestVersion))
            {
                // A malformed value or bound makes the Version constructor throw rather than
                // return false.
                Version v = new Version(value);
                if (!string.IsNullOrEmpty(LowestVersion))
                {                    
                    Version lv = new Version(LowestVersion);
                    if (v < lv)
                        return false;
                }
                if (!string.IsNullOrEmpty(HighestVersion))
                {
                    Version hv = new Version(HighestVersion);
                    if (v > hv)
                        return false;                    
                }

            }
            return true;
        }

        /// <summary>
        /// With a null argument the other one is returned as the same instance, and two nulls give
        /// null. Otherwise each bound set in either interval is tested against both running
        /// extremes, so a lower bound can become the merged upper one.
        /// </summary>
        public static VersionsInterval MergeIntervals(VersionsInterval interval1, VersionsInterval interval2)
        {
            if (interval1 == null && interval2 == null)
                return null;
            if (interval1 == null && interval2 != null)
                return interval2;
            if (interval1 != null && interval2 == null)
                return interval1;
            Version lowV1 = null, lowV2 = null, highV1 = null, highV2 = null;
            Version lowest = null, highest = null;
            string lowestDesc = null, highestDesc = null;
            // The first lower bound seeds both extremes. Example: 1.0–2.0 merged with 1.5–3.0
            // starts at 1.0, then 1.5, 2.0 and 3.0 each raise highest, giving 1.0–3.0 with
            // interval1's lower and interval2's upper description.
            if (!string.IsNullOrEmpty(interval1.LowestVersion))
            {
                lowV1 = new Version(interval1.LowestVersion);
                lowest = lowV1;
                lowestDesc = interval1.LowestVersionDescription;
                highest = lowV1;
                highestDesc = interval1.LowestVersionDescription;
            }
            if (!string.IsNullOrEmpty(interval2.LowestVersion))
            {
                lowV2 = new Version(interval2.LowestVersion);
                if (lowV2 < lowest)
                {
                    lowest = lowV2;
                    lowestDesc = interval2.LowestVersionDescription;
                }
                // Merging 1.0–2.0 with an interval whose only bound is lower 4.0 gives 1.0–4.0,
                // and the upper description then comes from interval2's LowestVersionDescription.
                if (lowV2 > highest)
                {
                    highest = lowV2;
                    highestDesc = interval2.LowestVersionDescription;
                }
            }
            if (!string.IsNullOrEmpty(interval1.HighestVersion))
            {
                highV1 = new Version(interval1.HighestVersion);
                if (highV1 < lowest)
                {
                    lowest = highV1;
                    lowestDesc = interval1.HighestVersionDescription;
                }
                if (highV1 > highest)
                {
                    highest = highV1;
                    highestDesc = interval1.HighestVersionDescription;
                }
            }
            if (!string.IsNullOrEmpty(interval2.HighestVersion))
            {
                highV2 = new Version(interval2.HighestVersion);
                if (highV2 < lowest)
                {
                    lowest = highV2;
                    lowestDesc = interval2.HighestVersionDescription;
                }
                if (highV2 > highest)
                {
                    highest = highV2;
                    highestDesc = interval2.HighestVersionDescription;
                }
            }


            // Bounds come back through Version.ToString, so "01.2" is returned as "1.2", and a
            // side where no bound was found stays null.
            return new VersionsInterval(lowest != null ? lowest.ToString() : null, highest != null ? highest.ToString() : null, lowestDesc, highestDesc);
        }

        /// <summary>
        /// Builds a throwaway interval with null descriptions, since only the bounds matter to the
        /// check.
        /// </summary>
        public static bool IsVersionValid(string version, string lowestVersion, string highestVersion)
        {
            VersionsInterval i = new VersionsInterval(lowestVersion, highestVersion, null, null);
            return i.IsVersionValid(version);
        }

        #region Copy && Compare && Equals && Hash
        /// <summary>
        /// Returns a new instance, so later changes to the copy's properties leave this one
        /// unchanged.
        /// </summary>
        public VersionsInterval Copy()
        {
            VersionsInterval copy = new VersionsInterval();
            copy.LowestVersion = LowestVersion.StringCopy();
            copy.HighestVersion = HighestVersion.StringCopy();
            copy.LowestVersionDescription = LowestVersionDescription.StringCopy();
            copy.HighestVersionDescription = HighestVersionDescription.StringCopy();
            return copy;
        }

        public bool Compare(VersionsInterval second)
        {
            // The cast makes this a reference null test instead of a call to the overloaded ==.
            if ((object)second == null)
                return false;
            // Checks stop at the first mismatch, and descriptions that differ only in letter case
            // still count as equal.
            if (!StringUtils.CompareStrings(LowestVersion, second.LowestVersion, StringComparison.CurrentCultureIgnoreCase))
                return false;
            if (!StringUtils.CompareStrings(HighestVersion, second.HighestVersion, StringComparison.CurrentCultureIgnoreCase))
                return false;
            if (!StringUtils.CompareStrings(LowestVersionDescription, second.LowestVersionDescription, StringComparison.CurrentCultureIgnoreCase))
                return false;
            if (!StringUtils.CompareStrings(HighestVersionDescription, second.HighestVersionDescription, StringComparison.CurrentCultureIgnoreCase))
                return false;
            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) and backs both operators. Two nulls are equal and
        /// one null is not; otherwise both arguments are cast, so any other type throws
        /// InvalidCastException.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            else if (first == null)
                return false;
            else if (second == null)
                return false;
            else
                return ((VersionsInterval)first).Compare((VersionsInterval)second);
        }

        /// <summary>
        /// Unlike the static form, an argument of another type simply yields false.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return (second is VersionsInterval) && this.Compare((VersionsInterval)second);
        }

        public static bool operator ==(VersionsInterval first, VersionsInterval second)
        {
            return VersionsInterval.Equals(first, second);
        }

        public static bool operator !=(VersionsInterval first, VersionsInterval second)
        {
            return !VersionsInterval.Equals(first, second);
        }

        /// <summary>
        /// Each string is folded in as ret * 3 ^ hash, with the multiplication first, and a null or
        /// empty string adds 0. An interval with no values therefore goes 7, 21, 63, 189 and ends
        /// at 567.
        /// </summary>
        public override int GetHashCode()
        {
            int ret = 7;
            ret = ret * 3 ^ (string.IsNullOrEmpty(this.LowestVersion) ? 0 : this.LowestVersion.GetHashCode());
            ret = ret * 3 ^ (string.IsNullOrEmpty(this.HighestVersion) ? 0 : this.HighestVersion.GetHashCode());
            ret = ret * 3 ^ (string.IsNullOrEmpty(this.LowestVersionDescription) ? 0 : this.LowestVersionDescription.GetHashCode());
            ret = ret * 3 ^ (string.IsNullOrEmpty(this.HighestVersionDescription) ? 0 : this.HighestVersionDescription.GetHashCode());
            return ret;
        }
        #endregion
    }
}
