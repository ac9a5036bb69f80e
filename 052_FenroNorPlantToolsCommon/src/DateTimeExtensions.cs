using System;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Extensions on <see cref="DateTime"/>.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// True for the unset value (<see cref="DateTime.MinValue"/>, any kind).
        /// </summary>
        public static bool IsMinDateTime(this DateTime value)
        {
            return DateTimeUtils.Compare(value, DateTime.MinValue) == 0;
        }
    }
}
