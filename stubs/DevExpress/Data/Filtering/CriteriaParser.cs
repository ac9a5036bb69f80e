// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace DevExpress.Data.Filtering
{
    /// <summary>Reads criteria text into operators.</summary>
    internal sealed class CriteriaParser
    {
        private readonly string _s;
        private readonly object[] _params;
        private int _pos, _paramIndex;

        /// <summary>The named parameters (?Name) met while parsing, in order.</summary>
        public List<OperandValue> NamedParameters { get; } = new List<OperandValue>();

        public CriteriaParser(string text, object[] parameters) { _s = text ?? ""; _params = parameters ?? new object[0]; }

        public CriteriaOperator ParseAll()
        {
            SkipWs();
            if (_pos >= _s.Length) return null;
            var result = ParseOr();
            SkipWs();
            if (_pos < _s.Length) Fail("Unexpected '" + _s[_pos] + "'");
            return result;
        }

        private void Fail(string message)
        {
            int line = 1, col = 1;
            for (int i = 0; i < _pos && i < _s.Length; i++) { if (_s[i] == '\n') { line++; col = 1; } else col++; }
            throw new CriteriaParserException(message + " at line " + line + ", character " + col + ".", line, col);
        }

        private void SkipWs()
        {
            while (_pos < _s.Length)
            {
                if (char.IsWhiteSpace(_s[_pos])) { _pos++; continue; }
                if (_s[_pos] == '/' && _pos + 1 < _s.Length && _s[_pos + 1] == '*')
                {
                    int end = _s.IndexOf("*/", _pos + 2, StringComparison.Ordinal);
                    if (end < 0) Fail("Unterminated comment");
                    _pos = end + 2; continue;
                }
                break;
            }
        }

        private bool TrySymbol(string sym)
        {
            SkipWs();
            if (string.CompareOrdinal(_s, _pos, sym, 0, sym.Length) != 0) return false;
            // "<" must not take "<=" or "<>"; "=" must not take "==" etc.
            if (sym.Length == 1 && _pos + 1 < _s.Length)
            {
                char n = _s[_pos + 1];
                if ((sym == "<" && (n == '=' || n == '>')) || (sym == ">" && n == '=') || (sym == "=" && n == '=') || (sym == "!" && n == '=') || (sym == "&" && n == '&') || (sym == "|" && n == '|')) return false;
            }
            _pos += sym.Length;
            return true;
        }

        private bool TryKeyword(string word)
        {
            SkipWs();
            if (_pos + word.Length > _s.Length || string.Compare(_s, _pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            int after = _pos + word.Length;
            if (after < _s.Length && (char.IsLetterOrDigit(_s[after]) || _s[after] == '_')) return false;
            _pos = after;
            return true;
        }

        private void Expect(string sym) { if (!TrySymbol(sym)) Fail("'" + sym + "' expected"); }

        private CriteriaOperator ParseOr()
        {
            var left = ParseAnd();
            var ops = new List<CriteriaOperator> { left };
            while (TryKeyword("Or") || TrySymbol("||")) ops.Add(ParseAnd());
            return ops.Count == 1 ? left : new GroupOperator(GroupOperatorType.Or, ops);
        }

        private CriteriaOperator ParseAnd()
        {
            var left = ParseNot();
            var ops = new List<CriteriaOperator> { left };
            while (TryKeyword("And") || TrySymbol("&&")) ops.Add(ParseNot());
            return ops.Count == 1 ? left : new GroupOperator(GroupOperatorType.And, ops);
        }

        private CriteriaOperator ParseNot()
        {
            if (TryKeyword("Not") || TrySymbol("!")) return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            return ParseComparison();
        }

        private CriteriaOperator ParseComparison()
        {
            var left = ParseBitwise();
            int save = _pos;
            if (TryKeyword("Is"))
            {
                bool not = TryKeyword("Not");
                if (!TryKeyword("Null")) Fail("'Null' expected");
                var isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : (CriteriaOperator)isNull;
            }
            bool negate = false;
            if (TryKeyword("Not")) { negate = true; }
            if (TryKeyword("In"))
            {
                Expect("(");
                var items = new List<CriteriaOperator>();
                if (!TrySymbol(")")) { do items.Add(ParseOr()); while (TrySymbol(",")); Expect(")"); }
                var op = new InOperator(left, items);
                return negate ? new UnaryOperator(UnaryOperatorType.Not, op) : (CriteriaOperator)op;
            }
            if (TryKeyword("Between"))
            {
                Expect("(");
                var a = ParseOr(); Expect(","); var b = ParseOr(); Expect(")");
                var op = new BetweenOperator(left, a, b);
                return negate ? new UnaryOperator(UnaryOperatorType.Not, op) : (CriteriaOperator)op;
            }
            if (TryKeyword("Like"))
            {
                var op = new BinaryOperator(left, ParseBitwise(), BinaryOperatorType.Like);
                return negate ? new UnaryOperator(UnaryOperatorType.Not, op) : (CriteriaOperator)op;
            }
            if (negate) { _pos = save; return left; }
            BinaryOperatorType? type = null;
            if (TrySymbol("==") || TrySymbol("=")) type = BinaryOperatorType.Equal;
            else if (TrySymbol("<>") || TrySymbol("!=")) type = BinaryOperatorType.NotEqual;
            else if (TrySymbol("<=")) type = BinaryOperatorType.LessOrEqual;
            else if (TrySymbol(">=")) type = BinaryOperatorType.GreaterOrEqual;
            else if (TrySymbol("<")) type = BinaryOperatorType.Less;
            else if (TrySymbol(">")) type = BinaryOperatorType.Greater;
            if (type == null) return left;
            return new BinaryOperator(left, ParseBitwise(), type.Value);
        }

        private CriteriaOperator ParseBitwise()
        {
            var left = ParseAdditive();
            while (true)
            {
                if (TrySymbol("&")) left = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.BitwiseAnd);
                else if (TrySymbol("|")) left = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.BitwiseOr);
                else if (TrySymbol("^")) left = new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.BitwiseXor);
                else return left;
            }
        }

        private CriteriaOperator ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (true)
            {
                if (TrySymbol("+")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Plus);
                else if (TrySymbol("-")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Minus);
                else return left;
            }
        }

        private CriteriaOperator ParseMultiplicative()
        {
            var left = ParseUnary();
            while (true)
            {
                if (TrySymbol("*")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                else if (TrySymbol("/")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                else if (TrySymbol("%")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                else return left;
            }
        }

        private CriteriaOperator ParseUnary()
        {
            if (TrySymbol("-"))
            {
                var operand = ParseUnary();
                if (operand is OperandValue v && !(v is OperandParameter) && v.Value != null && IsNumber(v.Value)) return new OperandValue(Negate(v.Value));
                return new UnaryOperator(UnaryOperatorType.Minus, operand);
            }
            if (TrySymbol("+")) return new UnaryOperator(UnaryOperatorType.Plus, ParseUnary());
            if (TrySymbol("~")) return new UnaryOperator(UnaryOperatorType.BitwiseNot, ParseUnary());
            return ParsePrimary();
        }

        private static bool IsNumber(object v) => v is int || v is long || v is double || v is decimal || v is float;
        private static object Negate(object v) { switch (v) { case int i: return -i; case long l: return -l; case double d: return -d; case float f: return -f; default: return -(decimal)v; } }

        private CriteriaOperator ParsePrimary()
        {
            SkipWs();
            if (_pos >= _s.Length) Fail("Unexpected end of expression");
            char c = _s[_pos];
            if (c == '(') { _pos++; var inner = ParseOr(); Expect(")"); return inner; }
            // A bracketed name always becomes a plain property here. Collection syntax that
            // DevExpress reads into an aggregate operand, such as [Orders][[Qty] > 5].Count() or
            // [Orders].Exists(), therefore fails as unexpected text after the closing bracket.
            if (c == '[')
            {
                int end = FindClosingBracket(_pos);
                string name = _s.Substring(_pos + 1, end - _pos - 1);
                _pos = end + 1;
                return new OperandProperty(name);
            }
            if (c == '\'') return new OperandValue(ReadString());
            if (c == '#')
            {
                int end = _s.IndexOf('#', _pos + 1);
                if (end < 0) Fail("Unterminated date");
                string text = _s.Substring(_pos + 1, end - _pos - 1);
                _pos = end + 1;
                if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) Fail("Invalid date '" + text + "'");
                return new OperandValue(d);
            }
            if (c == '{')
            {
                int end = _s.IndexOf('}', _pos + 1);
                if (end < 0) Fail("Unterminated guid");
                string text = _s.Substring(_pos + 1, end - _pos - 1);
                _pos = end + 1;
                if (!Guid.TryParse(text, out var g)) Fail("Invalid guid");
                return new OperandValue(g);
            }
            if (c == '?')
            {
                _pos++;
                if (_pos < _s.Length && (char.IsLetter(_s[_pos]) || _s[_pos] == '_'))
                {
                    int start = _pos;
                    while (_pos < _s.Length && (char.IsLetterOrDigit(_s[_pos]) || _s[_pos] == '_' || _s[_pos] == '.')) _pos++;
                    var named = new OperandParameter(_s.Substring(start, _pos - start));
                    NamedParameters.Add(named);
                    return named;
                }
                if (_paramIndex >= _params.Length) Fail("Missing parameter value");
                object p = _params[_paramIndex++];
                return p as CriteriaOperator ?? new OperandValue(p);
            }
            if (char.IsDigit(c) || (c == '.' && _pos + 1 < _s.Length && char.IsDigit(_s[_pos + 1]))) return new OperandValue(ReadNumber());
            if (char.IsLetter(c) || c == '_' || c == '@' || c == '^')
            {
                int start = _pos;
                while (_pos < _s.Length && (char.IsLetterOrDigit(_s[_pos]) || _s[_pos] == '_' || _s[_pos] == '.' || _s[_pos] == '@' || _s[_pos] == '^')) _pos++;
                string word = _s.Substring(start, _pos - start);
                if (word.Equals("True", StringComparison.OrdinalIgnoreCase)) return new OperandValue(true);
                if (word.Equals("False", StringComparison.OrdinalIgnoreCase)) return new OperandValue(false);
                if (word.Equals("Null", StringComparison.OrdinalIgnoreCase)) return new OperandValue(null);
                SkipWs();
                if (_pos < _s.Length && _s[_pos] == '(')
                {
                    _pos++;
                    var args = new List<CriteriaOperator>();
                    if (!TrySymbol(")")) { do args.Add(ParseOr()); while (TrySymbol(",")); Expect(")"); }
                    return MakeFunction(word, args);
                }
                if (IsReserved(word)) { _pos = start; Fail("Unexpected '" + word + "'"); }
                return new OperandProperty(word);
            }
            Fail("Unexpected '" + c + "'");
            return null;
        }

        private static bool IsReserved(string w) => new[] { "And", "Or", "Not", "Is", "In", "Between", "Like" }.Any(k => k.Equals(w, StringComparison.OrdinalIgnoreCase));

        private CriteriaOperator MakeFunction(string name, List<CriteriaOperator> args)
        {
            if (Enum.TryParse(name, true, out FunctionOperatorType type) && type != FunctionOperatorType.None && type != FunctionOperatorType.Custom && type != FunctionOperatorType.CustomNonDeterministic && !char.IsDigit(name[0]))
                return new FunctionOperator(type, args);
            return new FunctionOperator(name, args);
        }

        private int FindClosingBracket(int open)
        {
            int depth = 0;
            for (int i = open; i < _s.Length; i++)
            {
                if (_s[i] == '[') depth++;
                else if (_s[i] == ']' && --depth == 0) return i;
            }
            Fail("']' expected");
            return -1;
        }

        private object ReadString()
        {
            var sb = new System.Text.StringBuilder();
            _pos++;
            while (true)
            {
                if (_pos >= _s.Length) Fail("Unterminated string");
                char ch = _s[_pos++];
                if (ch == '\'')
                {
                    if (_pos < _s.Length && _s[_pos] == '\'') { sb.Append('\''); _pos++; continue; }
                    break;
                }
                sb.Append(ch);
            }
            if (_pos < _s.Length && _s[_pos] == 'c' && sb.Length == 1 && (_pos + 1 >= _s.Length || !char.IsLetterOrDigit(_s[_pos + 1]))) { _pos++; return sb[0]; }
            return sb.ToString();
        }

        private object ReadNumber()
        {
            int start = _pos;
            while (_pos < _s.Length && char.IsDigit(_s[_pos])) _pos++;
            bool isReal = false;
            if (_pos < _s.Length && _s[_pos] == '.' && _pos + 1 < _s.Length && char.IsDigit(_s[_pos + 1])) { isReal = true; _pos++; while (_pos < _s.Length && char.IsDigit(_s[_pos])) _pos++; }
            if (_pos < _s.Length && (_s[_pos] == 'e' || _s[_pos] == 'E') && _pos + 1 < _s.Length && (char.IsDigit(_s[_pos + 1]) || _s[_pos + 1] == '-' || _s[_pos + 1] == '+'))
            { isReal = true; _pos += 2; while (_pos < _s.Length && char.IsDigit(_s[_pos])) _pos++; }
            string text = _s.Substring(start, _pos - start);
            char suffix = _pos < _s.Length ? char.ToLowerInvariant(_s[_pos]) : '\0';
            bool suffixEnds = _pos + 1 >= _s.Length || !char.IsLetterOrDigit(_s[_pos + 1]);
            var inv = CultureInfo.InvariantCulture;
            if (suffixEnds)
            {
                if (suffix == 'm') { _pos++; return decimal.Parse(text, NumberStyles.Float, inv); }
                if (suffix == 'f') { _pos++; return float.Parse(text, NumberStyles.Float, inv); }
                if (suffix == 'd') { _pos++; return double.Parse(text, NumberStyles.Float, inv); }
                if (suffix == 'l') { _pos++; return long.Parse(text, inv); }
            }
            if (isReal) return double.Parse(text, NumberStyles.Float, inv);
            if (int.TryParse(text, NumberStyles.Integer, inv, out int i)) return i;
            if (long.TryParse(text, NumberStyles.Integer, inv, out long l)) return l;
            return decimal.Parse(text, inv);
        }
    }
}
