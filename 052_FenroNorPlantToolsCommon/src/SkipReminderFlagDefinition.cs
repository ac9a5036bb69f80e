using System;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The "remind me again later" choices a <see cref="GenericDialog"/> can offer: a set of
    /// periods the user may pick to not see the dialog again for that long.
    /// </summary>
    public static class SkipReminderFlagDefinition
    {
        /// <summary>
        /// The offered periods, combinable; <see cref="None"/> offers none.
        /// </summary>
        [Flags]
        public enum SkipReminderFlag
        {
            None = 0,
            ToSkipToday = 1,
            ToSkip1Day = 2,
            ToSkip3Days = 4,
            ToSkip7Days = 8,
            ToSkip15Days = 16,
            ToSkip30Days = 32,
        }

        /// <summary>
        /// The number of days one period stands for (today counts 0: until midnight).
        /// </summary>
        public static int AsDays(SkipReminderFlag flag)
        {
            switch (flag)
            {
                case SkipReminderFlag.ToSkip1Day:
                    return 1;
                case SkipReminderFlag.ToSkip3Days:
                    return 3;
                case SkipReminderFlag.ToSkip7Days:
                    return 7;
                case SkipReminderFlag.ToSkip15Days:
                    return 15;
                case SkipReminderFlag.ToSkip30Days:
                    return 30;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The moment until which the dialog stays hidden when <paramref name="flag"/> is chosen now.
        /// </summary>
        public static DateTime SkipUntil(SkipReminderFlag flag, DateTime now)
        {
            return now.Date.AddDays(AsDays(flag) + 1);
        }
    }
}
