// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Data.Filtering
{
    public enum FunctionOperatorType
    {
        /// <summary>
        /// Only some DevExpress function types; the library's enum also has AddTicks,
        /// GetMilliSecond and DateDiffMilliSecond, among others.
        /// </summary>
        None, Custom, CustomNonDeterministic, Iif, IsNull, IsNullOrEmpty, Trim, Len, Substring, Upper, Lower, Concat, Ascii, Char, ToStr, Replace, Reverse, Insert, CharIndex, Remove,
        Abs, Sqr, Cos, Sin, Atn, Exp, Log, Rnd, Tan, Power, Sign, Round, Ceiling, Floor, Max, Min, Acos, Asin, Atn2, Cosh, Log10, Sinh, Tanh, PadLeft, PadRight, StartsWith, EndsWith, Contains,
        ToInt, ToLong, ToFloat, ToDouble, ToDecimal, Now, Today, UtcNow, GetYear, GetMonth, GetDay, GetHour, GetMinute, GetSecond, GetDayOfWeek, GetDayOfYear, GetDate, GetTimeOfDay,
        AddDays, AddHours, AddMinutes, AddMonths, AddSeconds, AddYears, DateDiffDay, DateDiffHour, DateDiffMinute, DateDiffMonth, DateDiffYear, DateDiffSecond
    }
}
