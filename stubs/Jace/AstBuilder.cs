// STAND-IN for the Jace formula library (see Tokenizer.cs): builds the tree of a formula.
using System;
using System.Collections.Generic;
using Jace.Execution;
using Jace.Operations;
using Jace.Tokenizer;

namespace Jace
{
    /// <summary>
    /// Recursive descent over the tokens: + and - bind loosest, then * and /, then unary minus,
    /// then ^ (right-associative); a name followed by '(' is a call of a registered function.
    /// </summary>
    public class AstBuilder
    {
        private readonly IFunctionRegistry _functionRegistry;
        private readonly bool _caseSensitive;
        private IList<Token> _tokens;
        private int _pos;

        public AstBuilder(IFunctionRegistry functionRegistry, bool caseSensitive)
        {
            _functionRegistry = functionRegistry;
            _caseSensitive = caseSensitive;
        }

        public Operation Build(IList<Token> tokens)
        {
            if (tokens == null || tokens.Count == 0)
                throw new ArgumentException("The formula is empty.");
            _tokens = tokens;
            _pos = 0;
            Operation result = ParseSum();
            if (_pos < _tokens.Count)
                throw Error("Unexpected token");
            return result;
        }

        private Operation ParseSum()
        {
            Operation left = ParseProduct();
            while (IsOperator('+') || IsOperator('-'))
            {
                bool plus = IsOperator('+');
                _pos++;
                Operation right = ParseProduct();
                left = plus ? (Operation)new Addition(left, right) : new Subtraction(left, right);
            }
            return left;
        }

        private Operation ParseProduct()
        {
            Operation left = ParseUnary();
            while (IsOperator('*') || IsOperator('/'))
            {
                bool times = IsOperator('*');
                _pos++;
                Operation right = ParseUnary();
                left = times ? (Operation)new Multiplication(left, right) : new Division(left, right);
            }
            return left;
        }

        private Operation ParseUnary()
        {
            if (IsOperator('-'))
            {
                _pos++;
                return new UnaryMinus(ParseUnary());
            }
            if (IsOperator('+'))
            {
                _pos++;
                return ParseUnary();
            }
            return ParsePower();
        }

        private Operation ParsePower()
        {
            Operation basis = ParsePrimary();
            if (IsOperator('^'))
            {
                _pos++;
                return new Exponentiation(basis, ParseUnary());
            }
            return basis;
        }

        private Operation ParsePrimary()
        {
            if (_pos >= _tokens.Count)
                throw new FormatException("The formula ends too early.");
            Token token = _tokens[_pos++];
            switch (token.TokenType)
            {
                case TokenType.Number:
                    return new Constant((double)token.Value);
                case TokenType.LeftBracket:
                    Operation inner = ParseSum();
                    Expect(TokenType.RightBracket);
                    return inner;
                case TokenType.Name:
                    string name = _caseSensitive ? (string)token.Value : ((string)token.Value).ToLowerInvariant();
                    if (_pos < _tokens.Count && _tokens[_pos].TokenType == TokenType.LeftBracket)
                    {
                        _pos++;
                        // Only the function's existence is checked here. Jace also rejects a call
                        // whose argument count differs from the registered function's.
                        if (_functionRegistry == null || _functionRegistry.GetFunction(name) == null)
                            throw new FormatException("Unknown function \"" + name + "\".");
                        var arguments = new List<Operation>();
                        if (_pos < _tokens.Count && _tokens[_pos].TokenType == TokenType.RightBracket)
                        {
                            _pos++;
                            return new Function(name, arguments);
                        }
                        arguments.Add(ParseSum());
                        while (_pos < _tokens.Count && _tokens[_pos].TokenType == TokenType.Comma)
                        {
                            _pos++;
                            arguments.Add(ParseSum());
                        }
                        Expect(TokenType.RightBracket);
                        return new Function(name, arguments);
                    }
                    return new Variable(name);
                default:
                    _pos--;
                    throw Error("Unexpected token");
            }
        }

        private bool IsOperator(char op)
        {
            return _pos < _tokens.Count && _tokens[_pos].TokenType == TokenType.Operator && (char)_tokens[_pos].Value == op;
        }

        private void Expect(TokenType type)
        {
            if (_pos >= _tokens.Count || _tokens[_pos].TokenType != type)
                throw Error("Expected " + type);
            _pos++;
        }

        private Exception Error(string what)
        {
            return _pos < _tokens.Count
                ? new FormatException(what + " \"" + _tokens[_pos].Value + "\" at position " + _tokens[_pos].StartPosition + ".")
                : new FormatException(what + " at the end of the formula.");
        }
    }
}
