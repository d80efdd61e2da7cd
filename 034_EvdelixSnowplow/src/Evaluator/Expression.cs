using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Evdelix.Evaluator
{
    /// <summary>
    /// Evaluates an installer condition over the install properties, for example
    /// <c>NOT Installed AND (REMOVE = "ALL" OR VersionNT &gt;= 600)</c>.
    /// Operands are property names, "strings" and integers; operators, from loosest to tightest:
    /// OR, AND, NOT, and the comparisons = &lt;&gt; &lt; &gt; &lt;= &gt;= (~= compares text ignoring case).
    /// A property alone is true when it is set and is not false, empty or 0. Names and keywords
    /// are matched as written (keywords also in lower case).
    /// </summary>
    public class Expression
    {
        private List<string> _tokens;
        private int _pos;

        public IDictionary<string, object> Properties { get; set; }

        public bool Evaluate(string condition)
        {
            _tokens = Tokenize(condition);
            _pos = 0;
            object value = ParseOr();
            if (_pos != _tokens.Count)
            {
                throw new FormatException("Unexpected '" + _tokens[_pos] + "' in condition: " + condition);
            }
            return IsTrue(value);
        }

        private object ParseOr()
        {
            object left = ParseAnd();
            while (Accept("OR"))
            {
                bool right = IsTrue(ParseAnd());
                left = IsTrue(left) || right;
            }
            return left;
        }

        private object ParseAnd()
        {
            object left = ParseNot();
            while (Accept("AND"))
            {
                bool right = IsTrue(ParseNot());
                left = IsTrue(left) && right;
            }
            return left;
        }

        private object ParseNot()
        {
            if (Accept("NOT"))
            {
                return !IsTrue(ParseNot());
            }
            return ParseComparison();
        }

        private object ParseComparison()
        {
            object left = ParseOperand();
            string[] operators = { "=", "<>", "<=", ">=", "<", ">", "~=" };
            foreach (string op in operators)
            {
                if (Accept(op))
                {
                    return Compare(left, ParseOperand(), op);
                }
            }
            return left;
        }

        private object ParseOperand()
        {
            if (_pos >= _tokens.Count)
            {
                throw new FormatException("Condition ends too early.");
            }
            string token = _tokens[_pos++];
            if (token == "(")
            {
                object value = ParseOr();
                if (!Accept(")"))
                {
                    throw new FormatException("Missing ')' in condition.");
                }
                return value;
            }
            if (token.StartsWith("\""))
            {
                return token.Substring(1, token.Length - 2);
            }
            int number;
            if (int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            object property;
            return Properties != null && Properties.TryGetValue(token, out property) ? property : null;
        }

        private static bool Compare(object left, object right, string op)
        {
            string leftText = left == null ? string.Empty : Convert.ToString(left, CultureInfo.InvariantCulture);
            string rightText = right == null ? string.Empty : Convert.ToString(right, CultureInfo.InvariantCulture);
            int result;
            long leftNumber, rightNumber;
            if (op == "~=")
            {
                return string.Equals(leftText, rightText, StringComparison.OrdinalIgnoreCase);
            }
            if (long.TryParse(leftText, out leftNumber) && long.TryParse(rightText, out rightNumber))
            {
                result = leftNumber.CompareTo(rightNumber);
            }
            else
            {
                result = string.CompareOrdinal(leftText, rightText);
            }
            switch (op)
            {
                case "=": return result == 0;
                case "<>": return result != 0;
                case "<": return result < 0;
                case ">": return result > 0;
                case "<=": return result <= 0;
                default: return result >= 0;
            }
        }

        private static bool IsTrue(object value)
        {
            if (value == null) return false;
            if (value is bool) return (bool)value;
            if (value is int) return (int)value != 0;
            string text = value.ToString();
            return text.Length != 0 && text != "0" && !text.Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        private bool Accept(string token)
        {
            if (_pos < _tokens.Count && (_tokens[_pos] == token || _tokens[_pos] == token.ToLowerInvariant()))
            {
                _pos++;
                return true;
            }
            return false;
        }

        private static List<string> Tokenize(string text)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '"')
                {
                    int end = text.IndexOf('"', i + 1);
                    if (end < 0) throw new FormatException("Unclosed string in condition: " + text);
                    tokens.Add(text.Substring(i, end - i + 1));
                    i = end + 1;
                }
                else if (c == '(' || c == ')')
                {
                    tokens.Add(c.ToString());
                    i++;
                }
                else if ("=<>~".IndexOf(c) >= 0)
                {
                    string two = i + 1 < text.Length ? text.Substring(i, 2) : null;
                    if (two == "<>" || two == "<=" || two == ">=" || two == "~=")
                    {
                        tokens.Add(two);
                        i += 2;
                    }
                    else
                    {
                        tokens.Add(c.ToString());
                        i++;
                    }
                }
                else
                {
                    StringBuilder word = new StringBuilder();
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && "()\"=<>~".IndexOf(text[i]) < 0)
                    {
                        word.Append(text[i++]);
                    }
                    tokens.Add(word.ToString());
                }
            }
            return tokens;
        }
    }
}
