// STAND-IN for the Jace formula library (see Tokenizer.cs): function and constant registries
// and the interpreter that evaluates a built tree.
using System;
using System.Collections.Generic;
using System.Linq;
using Jace.Operations;

namespace Jace.Execution
{
    public interface IFunctionRegistry
    {
        /// <summary>
        /// The function of that name, or null.
        /// </summary>
        Func<double[], double> GetFunction(string name);
    }

    public interface IConstantRegistry
    {
        bool TryGetConstant(string name, out double value);
    }

    public class FunctionRegistry : IFunctionRegistry
    {
        private readonly Dictionary<string, Func<double[], double>> _functions = new Dictionary<string, Func<double[], double>>();

        /// <param name="withBuiltInFunctions">false: no function is registered.</param>
        public FunctionRegistry(bool withBuiltInFunctions)
        {
            if (withBuiltInFunctions)
            {
                _functions["abs"] = a => Math.Abs(a[0]);
                _functions["sqrt"] = a => Math.Sqrt(a[0]);
                _functions["exp"] = a => Math.Exp(a[0]);
                _functions["ln"] = a => Math.Log(a[0]);
                _functions["max"] = a => a.Max();
                _functions["min"] = a => a.Min();
            }
        }

        public Func<double[], double> GetFunction(string name)
        {
            Func<double[], double> function;
            return _functions.TryGetValue(name, out function) ? function : null;
        }
    }

    public interface IExecutor
    {
        double Execute(Operation operation, IFunctionRegistry functionRegistry, IConstantRegistry constantRegistry, IDictionary<string, double> variables);
    }

    /// <summary>
    /// Walks the tree; a variable is taken from the dictionary, then from the constants, and is an
    /// error when neither has it.
    /// </summary>
    public class Interpreter : IExecutor
    {
        public double Execute(Operation operation, IFunctionRegistry functionRegistry, IConstantRegistry constantRegistry, IDictionary<string, double> variables)
        {
            if (operation is Constant)
                return ((Constant)operation).Value;
            if (operation is Variable)
            {
                string name = ((Variable)operation).Name;
                double value;
                if (variables != null && variables.TryGetValue(name, out value))
                    return value;
                if (constantRegistry != null && constantRegistry.TryGetConstant(name, out value))
                    return value;
                // A variable with no value gives a KeyNotFoundException in this stub, whereas
                // Jace's interpreter throws its VariableNotDefinedException.
                throw new KeyNotFoundException("The variable \"" + name + "\" has no value.");
            }
            Func<Operation, double> eval = o => Execute(o, functionRegistry, constantRegistry, variables);
            if (operation is UnaryMinus)
                return -eval(((UnaryMinus)operation).Argument);
            if (operation is Addition)
                return eval(((Addition)operation).Argument1) + eval(((Addition)operation).Argument2);
            if (operation is Subtraction)
                return eval(((Subtraction)operation).Argument1) - eval(((Subtraction)operation).Argument2);
            if (operation is Multiplication)
                return eval(((Multiplication)operation).Argument1) * eval(((Multiplication)operation).Argument2);
            if (operation is Division)
                return eval(((Division)operation).Dividend) / eval(((Division)operation).Divisor);
            if (operation is Exponentiation)
                return Math.Pow(eval(((Exponentiation)operation).Base), eval(((Exponentiation)operation).Exponent));
            if (operation is Function)
            {
                var function = (Function)operation;
                Func<double[], double> body = functionRegistry == null ? null : functionRegistry.GetFunction(function.Name);
                if (body == null)
                    throw new InvalidOperationException("The function \"" + function.Name + "\" is not registered.");
                return body(function.Arguments.Select(eval).ToArray());
            }
            throw new ArgumentException("Unknown operation " + operation.GetType().Name + ".");
        }
    }
}
