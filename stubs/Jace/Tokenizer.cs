// STAND-IN for the Jace formula library, which no registry here serves: just the members that
// ObleRo's FormulaHelper calls, written from those calls. It reads numbers, names, + - * / ^,
// parentheses and commas, builds a tree with the usual precedence and evaluates it for real.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Jace.Tokenizer
{
    public enum TokenType
    {
        Number,
        Name,
        Operator,
        LeftBracket,
        RightBracket,
        Comma,
    }

    public class Token
    {
        public TokenType TokenType { get; set; }
        public object Value { get; set; }
        public int StartPosition { get; set; }
    }

    /// <summary>
    /// Splits a formula into tokens; numbers are read with the given culture's decimal separator.
    /// </summary>
    public class TokenReader
    {
        private readonly CultureInfo _culture;

        public TokenReader(CultureInfo culture)
        {
            _culture = culture;
        }

        public List<Token> Read(string formula)
        {
            if (string.IsNullOrEmpty(formula))
                throw new ArgumentNullException(nameof(formula));

            string separator = _culture.NumberFormat.NumberDecimalSeparator;
            var tokens = new List<Token>();
            int i = 0;
            while (i < formula.Length)
            {
                char c = formula[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (char.IsDigit(c) || formula.Substring(i).StartsWith(separator))
                {
                    while (i < formula.Length && (char.IsDigit(formula[i]) || formula.Substring(i).StartsWith(separator)))
                        i += char.IsDigit(formula[i]) ? 1 : separator.Length;
                    if (i < formula.Length && (formula[i] == 'e' || formula[i] == 'E') && i + 1 < formula.Length
                        && (char.IsDigit(formula[i + 1]) || ((formula[i + 1] == '-' || formula[i + 1] == '+') && i + 2 < formula.Length && char.IsDigit(formula[i + 2]))))
                    {
                        i += 2;
                        while (i < formula.Length && char.IsDigit(formula[i]))
                            i++;
                    }
                    string text = formula.Substring(start, i - start);
                    double value;
                    if (!double.TryParse(text, NumberStyles.Float, _culture, out value))
                        throw new FormatException("Invalid number \"" + text + "\" at position " + start + ".");
                    tokens.Add(new Token { TokenType = TokenType.Number, Value = value, StartPosition = start });
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < formula.Length && (char.IsLetterOrDigit(formula[i]) || formula[i] == '_'))
                        i++;
                    tokens.Add(new Token { TokenType = TokenType.Name, Value = formula.Substring(start, i - start), StartPosition = start });
                }
                else
                {
                    TokenType type;
                    switch (c)
                    {
                        case '+': case '-': case '*': case '/': case '^':
                            type = TokenType.Operator; break;
                        case '(':
                            type = TokenType.LeftBracket; break;
                        case ')':
                            type = TokenType.RightBracket; break;
                        case ',':
                            type = TokenType.Comma; break;
                        default:
                            // Only + - * / ^ count as operators in this stub. The modulo,
                            // comparison and logical operators that Jace reads, such as %, < and
                            // &&, are rejected here as invalid characters.
                            throw new FormatException("Invalid character '" + c + "' at position " + i + ".");
                    }
                    tokens.Add(new Token { TokenType = type, Value = c, StartPosition = start });
                    i++;
                }
            }
            return tokens;
        }
    }
}
