// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using DevExpress.Data.Filtering;

namespace DevExpress.Data.Filtering.Helpers
{
    /// <summary>Evaluates a criteria expression against an object: Evaluate gives its value, Fit whether it holds.</summary>
    public class ExpressionEvaluator
    {
        private readonly EvaluatorContextDescriptor _descriptor;
        private readonly CriteriaOperator _criteria;
        private readonly bool _caseSensitive;
        private static readonly Random _random = new Random();

        public ExpressionEvaluator(EvaluatorContextDescriptor descriptor, CriteriaOperator criteria, bool caseSensitive) { _descriptor = descriptor; _criteria = criteria; _caseSensitive = caseSensitive; }
        public ExpressionEvaluator(EvaluatorContextDescriptor descriptor, CriteriaOperator criteria) : this(descriptor, criteria, true) { }
        /// <summary>
        /// The customFunctions argument is ignored here, unlike DevExpress, which uses this
        /// collection to resolve custom function names; this stub finds them only through
        /// CriteriaOperator.GetCustomFunction.
        /// </summary>
        public ExpressionEvaluator(EvaluatorContextDescriptor descriptor, CriteriaOperator criteria, bool caseSensitive, ICollection<ICustomFunctionOperator> customFunctions) : this(descriptor, criteria, caseSensitive) { }
        public ExpressionEvaluator(PropertyDescriptorCollection properties, CriteriaOperator criteria) : this(new EvaluatorContextDescriptorDefault(properties), criteria, true) { }
        public ExpressionEvaluator(PropertyDescriptorCollection properties, CriteriaOperator criteria, bool caseSensitive) : this(new EvaluatorContextDescriptorDefault(properties), criteria, caseSensitive) { }
        public ExpressionEvaluator(PropertyDescriptorCollection properties, string criteria) : this(new EvaluatorContextDescriptorDefault(properties), CriteriaOperator.Parse(criteria), true) { }
        public ExpressionEvaluator(PropertyDescriptorCollection properties, string criteria, bool caseSensitive) : this(new EvaluatorContextDescriptorDefault(properties), CriteriaOperator.Parse(criteria), caseSensitive) { }

        public CriteriaOperator Criteria => _criteria;

        public object Evaluate(object theObject) => ReferenceEquals(_criteria, null) ? null : Eval(_criteria, theObject);
        public bool Fit(object theObject) { if (ReferenceEquals(_criteria, null)) return true; return Eval(_criteria, theObject) is bool b && b; }
        public object[] EvaluateOnObjects(IEnumerable objects) => objects.Cast<object>().Select(Evaluate).ToArray();
        public List<object> Filter(IEnumerable objects) => objects.Cast<object>().Where(Fit).ToList();

        private object Eval(CriteriaOperator op, object src)
        {
            switch (op)
            {
                case null: return null;
                // "^" gives the current object in this stub, while DevExpress uses it to reach the
                // parent object inside nested collection contexts.
                case OperandProperty p: return p.PropertyName == "This" || p.PropertyName == "^" ? src : _descriptor.GetPropertyValue(src, new EvaluatorProperty(p.PropertyName));
                case OperandParameter named when named.Value == null && !string.IsNullOrEmpty(named.ParameterName): return _descriptor.GetPropertyValue(src, new EvaluatorProperty("?" + named.ParameterName));
                case OperandValue v: return v.Value;
                case GroupOperator g:
                    if (g.OperatorType == GroupOperatorType.And) { foreach (var o in g.Operands) if (!ToBool(Eval(o, src))) return false; return true; }
                    foreach (var o in g.Operands) if (ToBool(Eval(o, src))) return true;
                    return false;
                case UnaryOperator u:
                    object x = Eval(u.Operand, src);
                    switch (u.OperatorType)
                    {
                        case UnaryOperatorType.IsNull: return x == null;
                        case UnaryOperatorType.Not: return x == null ? (object)null : !ToBool(x);
                        case UnaryOperatorType.Minus: return x == null ? null : Arith(0, x, BinaryOperatorType.Minus);
                        case UnaryOperatorType.Plus: return x;
                        default: return x == null ? null : (object)~Convert.ToInt64(x);
                    }
                case BinaryOperator b: return EvalBinary(b, src);
                case InOperator i:
                    object left = Eval(i.LeftOperand, src);
                    return i.Operands.Any(o => AreEqual(left, Eval(o, src)));
                case BetweenOperator bt:
                    object t = Eval(bt.TestExpression, src), lo = Eval(bt.BeginExpression, src), hi = Eval(bt.EndExpression, src);
                    if (t == null || lo == null || hi == null) return false;
                    return Compare(t, lo) >= 0 && Compare(t, hi) <= 0;
                case FunctionOperator f: return EvalFunction(f, src);
                // Operators with no case above, such as DevExpress aggregate and join operands,
                // throw here, whereas the library evaluates them.
                default: throw new NotSupportedException("Unsupported criteria operator " + op.GetType().Name);
            }
        }

        private object EvalBinary(BinaryOperator b, object src)
        {
            object l = Eval(b.LeftOperand, src), r = Eval(b.RightOperand, src);
            switch (b.OperatorType)
            {
                case BinaryOperatorType.Equal: return AreEqual(l, r);
                case BinaryOperatorType.NotEqual: return !AreEqual(l, r);
                case BinaryOperatorType.Greater: return l != null && r != null && Compare(l, r) > 0;
                case BinaryOperatorType.Less: return l != null && r != null && Compare(l, r) < 0;
                case BinaryOperatorType.GreaterOrEqual: return l != null && r != null && Compare(l, r) >= 0;
                case BinaryOperatorType.LessOrEqual: return l != null && r != null && Compare(l, r) <= 0;
                case BinaryOperatorType.Like: return l != null && r != null && Like(Convert.ToString(l, CultureInfo.InvariantCulture), Convert.ToString(r, CultureInfo.InvariantCulture));
                default:
                    if (l == null || r == null) return null;
                    return Arith(l, r, b.OperatorType);
            }
        }

        private object Arith(object l, object r, BinaryOperatorType type)
        {
            if (type == BinaryOperatorType.Plus && (l is string || r is string || l is char || r is char)) return Convert.ToString(l, CultureInfo.InvariantCulture) + Convert.ToString(r, CultureInfo.InvariantCulture);
            if (l is DateTime dl && r is TimeSpan ts) return type == BinaryOperatorType.Minus ? dl - ts : dl + ts;
            if (l is DateTime d1 && r is DateTime d2 && type == BinaryOperatorType.Minus) return d1 - d2;
            l = NumberOf(l); r = NumberOf(r);
            if (l is double || r is double || l is float || r is float)
            {
                double a = Convert.ToDouble(l, CultureInfo.InvariantCulture), c = Convert.ToDouble(r, CultureInfo.InvariantCulture);
                switch (type)
                {
                    case BinaryOperatorType.Plus: return a + c;
                    case BinaryOperatorType.Minus: return a - c;
                    case BinaryOperatorType.Multiply: return a * c;
                    case BinaryOperatorType.Divide: return a / c;
                    case BinaryOperatorType.Modulo: return a % c;
                    default: throw new InvalidOperationException("Bitwise operation on a floating point value");
                }
            }
            if (l is decimal || r is decimal)
            {
                decimal a = Convert.ToDecimal(l, CultureInfo.InvariantCulture), c = Convert.ToDecimal(r, CultureInfo.InvariantCulture);
                switch (type)
                {
                    case BinaryOperatorType.Plus: return a + c;
                    case BinaryOperatorType.Minus: return a - c;
                    case BinaryOperatorType.Multiply: return a * c;
                    case BinaryOperatorType.Divide: return a / c;
                    case BinaryOperatorType.Modulo: return a % c;
                    default: throw new InvalidOperationException("Bitwise operation on a decimal value");
                }
            }
            long x = Convert.ToInt64(l, CultureInfo.InvariantCulture), y = Convert.ToInt64(r, CultureInfo.InvariantCulture);
            long res;
            switch (type)
            {
                case BinaryOperatorType.Plus: res = x + y; break;
                case BinaryOperatorType.Minus: res = x - y; break;
                case BinaryOperatorType.Multiply: res = x * y; break;
                case BinaryOperatorType.Divide: res = x / y; break;
                case BinaryOperatorType.Modulo: res = x % y; break;
                case BinaryOperatorType.BitwiseAnd: res = x & y; break;
                case BinaryOperatorType.BitwiseOr: res = x | y; break;
                default: res = x ^ y; break;
            }
            if (l is long || r is long || res > int.MaxValue || res < int.MinValue) return res;
            return (int)res;
        }

        /// <summary>A value as a number: numeric text becomes double, booleans 0/1, enums their value.</summary>
        private static object NumberOf(object v)
        {
            switch (v)
            {
                case string s: return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : throw new InvalidCastException("'" + s + "' is not a number");
                case bool b: return b ? 1 : 0;
                case Enum e: return Convert.ToInt64(e, CultureInfo.InvariantCulture);
                case char c: return (int)c;
                case byte _: case sbyte _: case short _: case ushort _: return Convert.ToInt32(v, CultureInfo.InvariantCulture);
                case uint u: return (long)u;
                case ulong ul: return (decimal)ul;
                default: return v;
            }
        }

        private static bool IsNumeric(object v) => v is int || v is long || v is double || v is decimal || v is float || v is short || v is byte || v is sbyte || v is ushort || v is uint || v is ulong;

        private bool AreEqual(object l, object r)
        {
            if (l == null || r == null) return l == null && r == null;
            if (l is string ls && r is string rs) return string.Equals(ls, rs, _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            try { return Compare(l, r) == 0; }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is ArgumentException) { return Equals(l, r); }
        }

        /// <summary>Orders two non-null values, converting between numbers, text, dates and enums as needed.</summary>
        public int Compare(object l, object r)
        {
            if (IsNumeric(l) || IsNumeric(r) || l is Enum || r is Enum || l is bool && !(r is bool) || r is bool && !(l is bool))
            {
                if (l is Enum && r is string rs2) return string.Compare(l.ToString(), rs2, _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                if (r is Enum && l is string ls2) return string.Compare(ls2, r.ToString(), _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                object a = NumberOf(l), b = NumberOf(r);
                if (a is double || b is double || a is float || b is float) return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
                return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
            }
            if (l is string s1 && r is string s2) return string.Compare(s1, s2, _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            if (l is DateTime && r is string sd) r = DateTime.Parse(sd, CultureInfo.InvariantCulture);
            if (r is DateTime && l is string sl) l = DateTime.Parse(sl, CultureInfo.InvariantCulture);
            if (l is Guid && r is string sg) r = Guid.Parse(sg);
            if (r is Guid && l is string sg2) l = Guid.Parse(sg2);
            if (l is IComparable c && l.GetType() == r.GetType()) return c.CompareTo(r);
            if (l is string || r is string) return string.Compare(Convert.ToString(l, CultureInfo.InvariantCulture), Convert.ToString(r, CultureInfo.InvariantCulture), _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            if (l is IComparable c2) return c2.CompareTo(Convert.ChangeType(r, l.GetType(), CultureInfo.InvariantCulture));
            throw new InvalidOperationException("Values of types " + l.GetType().Name + " and " + r.GetType().Name + " can't be compared");
        }

        private bool Like(string value, string pattern)
        {
            var sb = new System.Text.StringBuilder("^");
            foreach (char ch in pattern)
            {
                if (ch == '%') sb.Append(".*");
                else if (ch == '_') sb.Append('.');
                else sb.Append(System.Text.RegularExpressions.Regex.Escape(ch.ToString()));
            }
            sb.Append('$');
            return System.Text.RegularExpressions.Regex.IsMatch(value, sb.ToString(), (_caseSensitive ? System.Text.RegularExpressions.RegexOptions.None : System.Text.RegularExpressions.RegexOptions.IgnoreCase) | System.Text.RegularExpressions.RegexOptions.Singleline);
        }

        private static bool ToBool(object v)
        {
            switch (v)
            {
                case null: return false;
                case bool b: return b;
                case string s: return bool.TryParse(s, out var r) ? r : s.Length > 0;
                default: return IsNumeric(v) ? Convert.ToDecimal(v, CultureInfo.InvariantCulture) != 0 : true;
            }
        }

        private static string Str(object v) => v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
        private static int Int(object v) => Convert.ToInt32(NumberOf(v), CultureInfo.InvariantCulture);
        private static double Dbl(object v) => Convert.ToDouble(NumberOf(v), CultureInfo.InvariantCulture);

        private object EvalFunction(FunctionOperator f, object src)
        {
            if (f.OperatorType == FunctionOperatorType.Custom || f.OperatorType == FunctionOperatorType.CustomNonDeterministic)
            {
                string name = Str((f.Operands.FirstOrDefault() as OperandValue)?.Value);
                var fn = CriteriaOperator.GetCustomFunction(name);
                if (fn == null) throw new InvalidOperationException("Can't find the '" + name + "' function.");
                return fn.Evaluate(f.Operands.Skip(1).Select(o => Eval(o, src)).ToArray());
            }
            var ops = f.Operands;
            if (f.OperatorType == FunctionOperatorType.Iif)
            {
                if (ops.Count < 3 || ops.Count % 2 == 0) throw new ArgumentException("Iif needs an odd number of operands, three or more.");
                for (int i = 0; i + 1 < ops.Count; i += 2) if (ToBool(Eval(ops[i], src))) return Eval(ops[i + 1], src);
                return Eval(ops[ops.Count - 1], src);
            }
            if (f.OperatorType == FunctionOperatorType.IsNull)
            {
                object first = Eval(ops[0], src);
                if (ops.Count == 1) return first == null;
                return first ?? Eval(ops[1], src);
            }
            object[] a = ops.Select(o => Eval(o, src)).ToArray();
            object A(int i) => i < a.Length ? a[i] : throw new ArgumentException(f.OperatorType + ": too few operands.");
            switch (f.OperatorType)
            {
                case FunctionOperatorType.IsNullOrEmpty: return a[0] == null || Str(a[0]).Length == 0;
                case FunctionOperatorType.Trim: return Str(A(0))?.Trim();
                case FunctionOperatorType.Len: return A(0) == null ? null : (object)Str(a[0]).Length;
                case FunctionOperatorType.Substring: { string s = Str(A(0)); if (s == null) return null; return a.Length > 2 ? s.Substring(Int(a[1]), Int(a[2])) : s.Substring(Int(A(1))); }
                case FunctionOperatorType.Upper: return Str(A(0))?.ToUpper();
                case FunctionOperatorType.Lower: return Str(A(0))?.ToLower();
                case FunctionOperatorType.Concat: return string.Concat(a.Select(Str));
                case FunctionOperatorType.Ascii: { string s = Str(A(0)); return string.IsNullOrEmpty(s) ? null : (object)(int)s[0]; }
                case FunctionOperatorType.Char: return A(0) == null ? null : (object)(char)Int(a[0]);
                case FunctionOperatorType.ToStr: return Str(A(0));
                case FunctionOperatorType.Replace: return Str(A(0))?.Replace(Str(A(1)), Str(A(2)) ?? "");
                case FunctionOperatorType.Reverse: { string s = Str(A(0)); return s == null ? null : new string(s.Reverse().ToArray()); }
                case FunctionOperatorType.Insert: return Str(A(0))?.Insert(Int(A(1)), Str(A(2)));
                case FunctionOperatorType.CharIndex: { string needle = Str(A(0)), hay = Str(A(1)); if (needle == null || hay == null) return null; return a.Length > 3 ? hay.IndexOf(needle, Int(a[2]), Int(a[3]), StringComparison.Ordinal) : a.Length > 2 ? hay.IndexOf(needle, Int(a[2]), StringComparison.Ordinal) : hay.IndexOf(needle, StringComparison.Ordinal); }
                case FunctionOperatorType.Remove: { string s = Str(A(0)); if (s == null) return null; return a.Length > 2 ? s.Remove(Int(a[1]), Int(a[2])) : s.Remove(Int(A(1))); }
                case FunctionOperatorType.PadLeft: { string s = Str(A(0)); return s == null ? null : a.Length > 2 ? s.PadLeft(Int(a[1]), Str(a[2])[0]) : s.PadLeft(Int(A(1))); }
                case FunctionOperatorType.PadRight: { string s = Str(A(0)); return s == null ? null : a.Length > 2 ? s.PadRight(Int(a[1]), Str(a[2])[0]) : s.PadRight(Int(A(1))); }
                case FunctionOperatorType.StartsWith: return A(0) != null && A(1) != null && Str(a[0]).StartsWith(Str(a[1]), _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.EndsWith: return A(0) != null && A(1) != null && Str(a[0]).EndsWith(Str(a[1]), _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.Contains: return A(0) != null && A(1) != null && Str(a[0]).IndexOf(Str(a[1]), _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
                case FunctionOperatorType.Abs: return A(0) == null ? null : NumberOf(a[0]) is double d0 ? Math.Abs(d0) : (object)Math.Abs(Convert.ToDecimal(NumberOf(a[0]), CultureInfo.InvariantCulture));
                case FunctionOperatorType.Sqr: return A(0) == null ? null : (object)Math.Sqrt(Dbl(a[0]));
                case FunctionOperatorType.Cos: return A(0) == null ? null : (object)Math.Cos(Dbl(a[0]));
                case FunctionOperatorType.Sin: return A(0) == null ? null : (object)Math.Sin(Dbl(a[0]));
                case FunctionOperatorType.Tan: return A(0) == null ? null : (object)Math.Tan(Dbl(a[0]));
                case FunctionOperatorType.Atn: return A(0) == null ? null : (object)Math.Atan(Dbl(a[0]));
                case FunctionOperatorType.Atn2: return A(0) == null || A(1) == null ? null : (object)Math.Atan2(Dbl(a[0]), Dbl(a[1]));
                case FunctionOperatorType.Acos: return A(0) == null ? null : (object)Math.Acos(Dbl(a[0]));
                case FunctionOperatorType.Asin: return A(0) == null ? null : (object)Math.Asin(Dbl(a[0]));
                case FunctionOperatorType.Cosh: return A(0) == null ? null : (object)Math.Cosh(Dbl(a[0]));
                case FunctionOperatorType.Sinh: return A(0) == null ? null : (object)Math.Sinh(Dbl(a[0]));
                case FunctionOperatorType.Tanh: return A(0) == null ? null : (object)Math.Tanh(Dbl(a[0]));
                case FunctionOperatorType.Exp: return A(0) == null ? null : (object)Math.Exp(Dbl(a[0]));
                case FunctionOperatorType.Log: return A(0) == null ? null : a.Length > 1 ? Math.Log(Dbl(a[0]), Dbl(a[1])) : (object)Math.Log(Dbl(a[0]));
                case FunctionOperatorType.Log10: return A(0) == null ? null : (object)Math.Log10(Dbl(a[0]));
                case FunctionOperatorType.Rnd: return _random.NextDouble();
                case FunctionOperatorType.Power: return A(0) == null || A(1) == null ? null : (object)Math.Pow(Dbl(a[0]), Dbl(a[1]));
                case FunctionOperatorType.Sign: return A(0) == null ? null : (object)Math.Sign(Dbl(a[0]));
                case FunctionOperatorType.Round: { if (A(0) == null) return null; int digits = a.Length > 1 ? Int(a[1]) : 0; var n = NumberOf(a[0]); return n is double dd ? Math.Round(dd, digits, MidpointRounding.AwayFromZero) : n is float ff ? Math.Round((double)ff, digits, MidpointRounding.AwayFromZero) : (object)Math.Round(Convert.ToDecimal(n, CultureInfo.InvariantCulture), digits, MidpointRounding.AwayFromZero); }
                case FunctionOperatorType.Ceiling: return A(0) == null ? null : (object)Math.Ceiling(Dbl(a[0]));
                case FunctionOperatorType.Floor: return A(0) == null ? null : (object)Math.Floor(Dbl(a[0]));
                case FunctionOperatorType.Max: return A(0) == null ? A(1) : A(1) == null ? a[0] : Compare(a[0], a[1]) >= 0 ? a[0] : a[1];
                case FunctionOperatorType.Min: return A(0) == null ? A(1) : A(1) == null ? a[0] : Compare(a[0], a[1]) <= 0 ? a[0] : a[1];
                case FunctionOperatorType.ToInt: return A(0) == null ? null : (object)Convert.ToInt32(a[0] is string s1 ? (object)double.Parse(s1, CultureInfo.InvariantCulture) : NumberOf(a[0]), CultureInfo.InvariantCulture);
                case FunctionOperatorType.ToLong: return A(0) == null ? null : (object)Convert.ToInt64(a[0] is string s2 ? (object)double.Parse(s2, CultureInfo.InvariantCulture) : NumberOf(a[0]), CultureInfo.InvariantCulture);
                case FunctionOperatorType.ToFloat: return A(0) == null ? null : (object)(float)Dbl(a[0]);
                case FunctionOperatorType.ToDouble: return A(0) == null ? null : (object)Dbl(a[0]);
                case FunctionOperatorType.ToDecimal: return A(0) == null ? null : (object)Convert.ToDecimal(NumberOf(a[0]), CultureInfo.InvariantCulture);
                case FunctionOperatorType.Now: return DateTime.Now;
                case FunctionOperatorType.UtcNow: return DateTime.UtcNow;
                case FunctionOperatorType.Today: return DateTime.Today;
                case FunctionOperatorType.GetYear: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).Year;
                case FunctionOperatorType.GetMonth: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).Month;
                case FunctionOperatorType.GetDay: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).Day;
                case FunctionOperatorType.GetHour: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).Hour;
                case FunctionOperatorType.GetMinute: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).Minute;
                case FunctionOperatorType.GetSecond: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).Second;
                case FunctionOperatorType.GetDayOfWeek: return A(0) == null ? null : (object)(int)Convert.ToDateTime(a[0]).DayOfWeek;
                case FunctionOperatorType.GetDayOfYear: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).DayOfYear;
                case FunctionOperatorType.GetDate: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).Date;
                case FunctionOperatorType.GetTimeOfDay: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).TimeOfDay.Ticks;
                case FunctionOperatorType.AddDays: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).AddDays(Dbl(A(1)));
                case FunctionOperatorType.AddHours: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).AddHours(Dbl(A(1)));
                case FunctionOperatorType.AddMinutes: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).AddMinutes(Dbl(A(1)));
                case FunctionOperatorType.AddSeconds: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).AddSeconds(Dbl(A(1)));
                case FunctionOperatorType.AddMonths: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).AddMonths(Int(A(1)));
                case FunctionOperatorType.AddYears: return A(0) == null ? null : (object)Convert.ToDateTime(a[0]).AddYears(Int(A(1)));
                case FunctionOperatorType.DateDiffDay: return A(0) == null || A(1) == null ? null : (object)(int)(Convert.ToDateTime(a[1]).Date - Convert.ToDateTime(a[0]).Date).TotalDays;
                case FunctionOperatorType.DateDiffHour: return A(0) == null || A(1) == null ? null : (object)(int)(Convert.ToDateTime(a[1]) - Convert.ToDateTime(a[0])).TotalHours;
                case FunctionOperatorType.DateDiffMinute: return A(0) == null || A(1) == null ? null : (object)(int)(Convert.ToDateTime(a[1]) - Convert.ToDateTime(a[0])).TotalMinutes;
                case FunctionOperatorType.DateDiffSecond: return A(0) == null || A(1) == null ? null : (object)(int)(Convert.ToDateTime(a[1]) - Convert.ToDateTime(a[0])).TotalSeconds;
                case FunctionOperatorType.DateDiffMonth: return A(0) == null || A(1) == null ? null : (object)((Convert.ToDateTime(a[1]).Year - Convert.ToDateTime(a[0]).Year) * 12 + Convert.ToDateTime(a[1]).Month - Convert.ToDateTime(a[0]).Month);
                case FunctionOperatorType.DateDiffYear: return A(0) == null || A(1) == null ? null : (object)(Convert.ToDateTime(a[1]).Year - Convert.ToDateTime(a[0]).Year);
                default: throw new NotSupportedException("Function " + f.OperatorType + " is not supported.");
            }
        }
    }
}
